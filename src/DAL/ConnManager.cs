using System;
using System.Configuration;
using System.Data.SqlClient;

namespace DrateFen.DAL
{
    /// <summary>
    /// Hands out connections to the pharmacy database. The connection string is the setting
    /// "DrateFen" in the calling program's config file.
    /// </summary>
    public class ConnManager
    {
        public ConnManager() { }

        /// <summary>
        /// A new connection, already open, on every get. Callers that start a transaction on it
        /// own it; pooling gives the connection back when it is closed.
        /// </summary>
        public SqlConnection OpenDBConnection
        {
            get
            {
                SqlConnection objConn = new SqlConnection(ConfigurationManager.ConnectionStrings["DrateFen"].ConnectionString);
                objConn.Open();
                return objConn;
            }
        }
    }
}
