/*
 * Runs stored procedures in two styles. The instance readers take the procedure name, the @func
 * value and up to seven arguments from fields that the caller sets beforehand, and hand them to
 * GetValues, which builds a command on a fresh open connection through DBAccess. The static
 * executors run a command the caller has already built through DBAccess.GetDataset, and some of
 * them then read an output parameter that the run has filled. Each run closes its connection
 * unless the command carries a transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DrateFen.DAL
{
    /// <summary>
    /// Runs the library's stored procedures. The readers send @func when Function is set and
    /// @argument1 to @argument7 for each argument that is set, whatever the number in their name;
    /// the executors run a prepared command and give back its @ErrorCode as text.
    /// </summary>
    public class DB
    {
        #region members
        /// <summary>
        /// Becomes the command text of every reader call, and it must name a stored procedure
        /// because GetValues sets CommandType to StoredProcedure.
        /// </summary>
        private string _Proc;
        private string _Func;
        /// <summary>
        /// An argument field left null is skipped rather than sent as NULL, so the procedure gets
        /// no value for it at all.
        /// </summary>
        private object _argument1;
        private object _argument2;
        private object _argument3;
        private object _argument4;
        private object _argument5;
        private object _argument6;
        private object _argument7;
        #endregion

        #region properties
        public string Procedure
        {
            get { return _Proc; }
            set { _Proc = value; }
        }
        public string Function
        {
            get { return _Func; }
            set { _Func = value; }
        }
        public object argument1
        {
            get { return _argument1; }
            set { _argument1 = value; }
        }
        public object argument2
        {
            get { return _argument2; }
            set { _argument2 = value; }
        }
        public object argument3
        {
            get { return _argument3; }
            set { _argument3 = value; }
        }
        public object argument4
        {
            get { return _argument4; }
            set { _argument4 = value; }
        }
        public object argument5
        {
            get { return _argument5; }
            set { _argument5 = value; }
        }
        public object argument6
        {
            get { return _argument6; }
            set { _argument6 = value; }
        }
        public object argument7
        {
            get { return _argument7; }
            set { _argument7 = value; }
        }
        #endregion

        #region readers
        /// <summary>
        /// Every reader below runs the same GetValues, so the result depends only on the fields set
        /// beforehand. The fields keep their values between calls, so a reused instance sends the
        /// earlier arguments unless they are cleared.
        /// </summary>
        public DataSet ProcessValue0() { return GetValues(); }
        public DataSet ProcessValue1() { return GetValues(); }
        public DataSet ProcessValue2() { return GetValues(); }
        public DataSet ProcessValue3() { return GetValues(); }
        public DataSet ProcessValue4() { return GetValues(); }
        public DataSet ProcessValue5() { return GetValues(); }
        public DataSet ProcessValue6() { return GetValues(); }
        public DataSet ProcessValue11() { return GetValues(); }
        public DataSet ProcessValue22() { return GetValues(); }
        public DataSet ProcessValue23() { return GetValues(); }
        public DataSet ProcessHistory() { return GetValues(); }
        public DataSet ProcessPaymentStatus() { return GetValues(); }
        public DataSet ProcessChargeAccountStatement() { return GetValues(); }
        public DataSet ProcessDrugDispenseReport() { return GetValues(); }
        public DataSet ProcessNarcotic() { return GetValues(); }
        /// <summary>
        /// These three ignore this instance's fields and run the settings of the DB passed in, so a
        /// null objDB throws NullReferenceException.
        /// </summary>
        public DataSet ProcessReprint(DB objDB) { return objDB.GetValues(); }
        public DataSet ProcessBatch(DB objDB) { return objDB.GetValues(); }
        public DataSet ProcessEOD(DB objDB) { return objDB.GetValues(); }

        /// <summary>
        /// The signed-in user's row, found by user name and the encrypted password.
        /// </summary>
        public DataSet GetUserData(string userName, string password)
        {
            SqlCommand cmd = DBAccess.GetCommand("RXP_GetUserData");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@Username", SqlDbType.VarChar).Value = userName;
            cmd.Parameters.Add("@Pass", SqlDbType.VarChar).Value = password;
            return DBAccess.GetDataset(cmd);
        }

        private DataSet GetValues()
        {
            SqlCommand cmd = DBAccess.GetCommand(_Proc);
            cmd.CommandType = CommandType.StoredProcedure;
            if (_Func != null)
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Func;
            // Example: with argument1 = "A", argument3 = 5 and the others null, only @argument1
            // and @argument3 are sent. The gap at 2 stays, so each parameter name always matches
            // its field number.
            object[] arguments = { _argument1, _argument2, _argument3, _argument4, _argument5, _argument6, _argument7 };
            for (int i = 0; i < arguments.Length; i++)
            {
                if (arguments[i] != null)
                    cmd.Parameters.AddWithValue("@argument" + (i + 1), arguments[i]);
            }
            return DBAccess.GetDataset(cmd);
        }
        #endregion

        #region executors
        public static string Process(SqlCommand cmd)
        {
            // Runs the command only for its side effects and discards any rows it returns. The
            // caller must have added @ErrorCode as an output parameter, or the code comes back as
            // empty text.
            DBAccess.GetDataset(cmd);
            return ErrorCode(cmd);
        }

        /// <summary>
        /// The transfer-pharmacy add runs through here; it executes as Process does.
        /// </summary>
        public static string ProcessTF(SqlCommand cmd)
        {
            return Process(cmd);
        }

        public static string SetData(SqlCommand cmd)
        {
            return Process(cmd);
        }

        /// <summary>
        /// The first result set, or an empty table when the procedure returns none.
        /// </summary>
        public static DataTable GetData(SqlCommand cmd)
        {
            DataSet ds = DBAccess.GetDataset(cmd);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        public static DataSet ProcessDatatable(SqlCommand cmd)
        {
            return DBAccess.GetDataset(cmd);
        }

        /// <summary>
        /// True when the procedure gave back the id of the row it wrote in @RefID.
        /// </summary>
        public static bool Insert_OpeningBalance(SqlCommand cmd)
        {
            // @RefID must already be on the command as an output parameter, because the collection
            // indexer below throws on a name it does not hold.
            DBAccess.GetDataset(cmd);
            object refId = cmd.Parameters["@RefID"].Value;
            // Example: an @RefID of 42 gives true, while 0, -1, DBNull or null give false. A value
            // that Convert.ToInt64 cannot read throws instead of giving false.
            return refId != null && refId != DBNull.Value && Convert.ToInt64(refId) > 0;
        }

        private static string ErrorCode(SqlCommand cmd)
        {
            // A DBNull code turns into empty text, the same result as a command that has no
            // @ErrorCode.
            return cmd.Parameters.Contains("@ErrorCode") ? cmd.Parameters["@ErrorCode"].Value.ToString() : "";
        }
        #endregion
    }
}
