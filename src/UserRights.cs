/*
 * Replaces a user's stored rights in one database transaction. Callers fill objUserRightChild with
 * the new entries, then call UpdateUserRights with the user id. It deletes that user's UserRights
 * rows, then runs RXP_UpdateUserRights once per entry on the same connection and transaction. It
 * commits and returns true only if every statement succeeds; any exception rolls all of them back
 * and returns false.
 */
namespace DrateFen.BLL
{
    #region

    using System;
    using System.Collections;
    using System.Data;
    using System.Data.SqlClient;
    using DrateFen.DAL;

    #endregion

    public class UserRights
    {
        #region Declarations

        //Private Declarations
        public ArrayList objUserRightChild;
        private readonly Validate objvalidate = new Validate();
        private string _ApplicationId;
        private DateTime _CreatedDate = ClsGeneral.CurrentDateTime;
        private int _FullAccess;
        private string _Func;
        private string _GroupModule;
        private DateTime _ModifiedDate = ClsGeneral.CurrentDateTime;
        private string _ModuleName;
        private string _Proc;
        private long _RecordID;
        private int _ReadOnly;
        private string _UserId;

        #endregion

        #region "Properties"

        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        public string ApplicationId
        {
            get { return _ApplicationId; }
            set { _ApplicationId = value; }
        }

        public string ModuleName
        {
            get { return _ModuleName; }
            set { _ModuleName = value; }
        }

        public string GroupModule
        {
            get { return _GroupModule; }
            set { _GroupModule = value; }
        }

        public int FullAccess
        {
            get { return _FullAccess; }
            set { _FullAccess = value; }
        }

        public int ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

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

        public long RecordId
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }

        #endregion

        #region "Methods"

        //For Inserting Records
        public bool UpdateUserRights(string UserId)
        {
            // The connection is opened and the transaction begun outside the try, so a failure
            // here reaches the caller as an exception rather than a false result.
            var cmd = new SqlCommand();
            SqlTransaction Trans = null;
            var cManager = new ConnManager();
            cmd.Connection = cManager.OpenDBConnection;
            Trans = cmd.Connection.BeginTransaction();
            cmd.Transaction = Trans;

            // Runs as a text command. A null id is sent as DBNull, which under default SQL null
            // comparison matches no rows.
            cmd.CommandText = "delete from UserRights where UserId = @UserId";
            cmd.Parameters.Add("@UserId", SqlDbType.VarChar).Value = (object)UserId ?? DBNull.Value;

            try
            {
                cmd.ExecuteNonQuery();
                foreach (UserRightsChild obj in objUserRightChild)
                {
                    // Clearing removes the delete's @UserId parameter so it is not also passed to
                    // the procedure.
                    cmd.Parameters.Clear();
                    cmd.CommandText = "[RXP_UpdateUserRights]";
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Values come from each entry rather than the method argument.
                    cmd.Parameters.Add("@RecordId", SqlDbType.VarChar).Value = obj.RecordId;
                    cmd.Parameters.Add("@AppId", SqlDbType.VarChar).Value = obj.ApplicationId;
                    cmd.Parameters.Add("@UserId", SqlDbType.VarChar).Value = obj.UserId;
                    cmd.Parameters.Add("@FullAccess", SqlDbType.Int).Value = obj.FullAccess;
                    cmd.Parameters.Add("@ReadOnly", SqlDbType.Int).Value = obj.ReadOnly;
                    cmd.ExecuteNonQuery();
                }

                // For example, three entries mean one delete and three procedure calls, committed
                // together here.
                Trans.Commit();
                return (true);
            }
            catch (Exception)
            {
                Trans.Rollback();
                return (false);
            }
            finally
            {
                // Runs after the commit or the rollback, on both return paths.
                cmd.Connection.Close();
            }
        }

        #endregion
    }
}
