using System;
using System.Data;
using System.Data.SqlClient;

namespace DrateFen.DAL
{
    /// <summary>
    /// Builds commands on an open connection and reads whole result sets.
    /// </summary>
    public static class DBAccess
    {
        /// <summary>
        /// A command for the procedure, on a new open connection. Callers set CommandType and
        /// the parameters; the name may be null when the caller sets CommandText itself.
        /// </summary>
        public static SqlCommand GetCommand(string procedure)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = procedure;
            cmd.Connection = new ConnManager().OpenDBConnection;
            return cmd;
        }

        /// <summary>
        /// Runs the command to its end and gives every result set it returns; output
        /// parameters are filled when this returns.
        /// </summary>
        public static DataSet GetDataset(SqlCommand cmd)
        {
            DataSet ds = new DataSet();
            if (cmd.Connection == null)
                cmd.Connection = new ConnManager().OpenDBConnection;
            try
            {
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    da.Fill(ds);
            }
            finally
            {
                // A command inside the caller's transaction keeps its connection for the next step.
                if (cmd.Transaction == null)
                    cmd.Connection.Close();
            }
            return ds;
        }
    }
}
