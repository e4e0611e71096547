/*
 * Runs signature deletions and a dispense-status update against one stored procedure. Each of the
 * three public operations stamps that procedure name and its own Function string onto the given
 * object, then hands it to Process. Process sends only RecordID, the function string, ModifiedDate
 * and an @ErrorCode output. RxID, Signature, EKey, DateSigned and ModifiedBy are held on the
 * object but never sent.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DrateFen.DAL;

namespace DrateFen.BLL
{
    public class RxSignatureDelete
    {
        #region members
        private string _Proc;
        private string _Func;
        private long _RecordID;
        private string _RxID;
        private string _Signature;
        private string _EKey;
        private string _ModifiedBy;
        /// <summary>
        /// Both dates default to the moment the object is built, truncated to seconds. ModifiedDate
        /// is sent as that construction time unless it is reassigned.
        /// </summary>
        private DateTime _DateSigned = ClsGeneral.CurrentDateTime;
        private DateTime _ModifiedDate = ClsGeneral.CurrentDateTime;
        #endregion
        #region properties

        public string Procedure // Which procedure that you want to excute
        {
            get { return _Proc; }
            set { _Proc = value; }
        }

        public string Function // from which file the function included stored procedure is?
        {
            get { return _Func; }
            set { _Func = value; }
        }

        public long RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }

        public string RxID
        {
            get { return _RxID; }
            set { _RxID = value; }
        }

        public string Signature
        {
            get { return _Signature; }
            set { _Signature = value; }
        }

        public string EKey
        {
            get { return _EKey; }
            set { _EKey = value; }
        }

        public DateTime DateSigned
        {
            get { return _DateSigned; }
            set { _DateSigned = value; }
        }

        public string ModifiedBy
        {
            get { return _ModifiedBy; }
            set { _ModifiedBy = value; }
        }

        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set { _ModifiedDate = value; }
        }
        #endregion


        /// <summary>
        /// Procedure must already be set, because DBAccess.GetCommand builds the command from it.
        /// The wrappers below take care of that.
        /// </summary>
        public string Process(RxSignatureDelete _RxSignatureDelete)
        {
            try
            {
                SqlCommand cmd = DBAccess.GetCommand(_RxSignatureDelete.Procedure);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _RxSignatureDelete.RecordID;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _RxSignatureDelete.Function;
                // Sent as text in the sortable "s" pattern, yyyy-MM-ddTHH:mm:ss, which does not
                // depend on culture. The value is already truncated to whole seconds, so nothing
                // is lost.
                cmd.Parameters.Add("@ModifiedDate", SqlDbType.VarChar).Value = _RxSignatureDelete.ModifiedDate.ToString("s");
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;             
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                return DB.Process(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Overwrites Procedure and Function on the caller's object. RecordID is the only
        /// identifying value the procedure receives.
        /// </summary>
        public string DeleteRxSignature(RxSignatureDelete objRxSignatureDelete)
        {
            try
            {
                objRxSignatureDelete.Procedure = "RXP_eSignDeleteSignature";
                objRxSignatureDelete.Function = "eSign.DeleteRxSignature";
                return Process(objRxSignatureDelete);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string DeleteHipaaSignature(RxSignatureDelete objRxSignatureDelete)
        {
            try
            {
                objRxSignatureDelete.Procedure = "RXP_eSignDeleteSignature";
                objRxSignatureDelete.Function = "eSign.DeleteHipaaSignature";
                return Process(objRxSignatureDelete);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Uses the signature procedure with a different function string, so this status update
        /// goes through the same parameter set.
        /// </summary>
        public string DispenseStatusUpdate(RxSignatureDelete objRxSignatureDelete)
        {
            try
            {
                objRxSignatureDelete.Procedure = "RXP_eSignDeleteSignature";
                objRxSignatureDelete.Function = "Process.DispenseStatusUpdate";
                return Process(objRxSignatureDelete);
            }
            catch (Exception ex)
            {
                throw ex;
            }
          
        }
    }

   
}
