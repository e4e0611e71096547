/*
 * Records a HIPAA signature for a record by passing its fields to a stored procedure. A caller
 * fills the properties, then calls HipaaSignature, which stamps the procedure name and function
 * tag onto the given object and hands it to Process. Process builds the parameterised command and
 * returns the string from DB.Process. Both methods act on the object passed in rather than on the
 * instance they are called on.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DrateFen.DAL;

namespace DrateFen.BLL
{
	/// <summary>Business logic layer class for HIPAA signatures</summary>
	public class AddHipaaSignature
	{
        /// <summary>
        /// Both timestamps default to the current time when the object is constructed, so a caller
        /// that never sets them sends the creation time, not the time of the call.
        /// </summary>
        private DateTime _DateSigned = ClsGeneral.CurrentDateTime;
        private DateTime _ModifiedDate = ClsGeneral.CurrentDateTime;
		#region Properties

        private string _Proc;

        private string _Func;

        private long _RecordID;
        private string _Signature;
        private string _EKey;
        private Byte[] _HipaaSigImage;
        private string _HipaaSignature;

        public string Procedure
        {
            get { return _Proc; }
            set { _Proc = value; }
        }

       
        public Byte[] HipaaSigImage
        {
            get { return _HipaaSigImage; }
            set { _HipaaSigImage = value; }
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

        public string HipaaRemark
        {
            // HipaaRemark reads and writes _HipaaSignature, not _Signature; Signature is a
            // separate value sent as @Signature.
            get { return _HipaaSignature; }
            set { _HipaaSignature = value; }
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

        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set { _ModifiedDate = value; }
        }

    

		#endregion //Properties

		#region Process

		public string Process(AddHipaaSignature _HipaaSignature)
		{
			try
			{
				SqlCommand command = DBAccess.GetCommand(_HipaaSignature.Procedure);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _HipaaSignature.RecordId;
				command.Parameters.Add("@Signature", SqlDbType.VarChar).Value = _HipaaSignature.Signature;
                command.Parameters.Add("@HipaaSigImage", SqlDbType.Image).Value = _HipaaSignature.HipaaSigImage;
                command.Parameters.Add("@EKey", SqlDbType.VarChar).Value = _HipaaSignature.EKey;
                command.Parameters.Add("@HipaaRemark", SqlDbType.VarChar).Value = _HipaaSignature.HipaaRemark;
				command.Parameters.Add("@DateSigned", SqlDbType.DateTime).Value = _HipaaSignature.DateSigned;
                command.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _HipaaSignature.ModifiedDate;
				command.Parameters.Add("@func", SqlDbType.VarChar).Value = _HipaaSignature.Function;
				command.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                command.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;

				return DB.Process(command);
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}

		#endregion

		#region AddHipaaSign

		public string HipaaSignature(AddHipaaSignature _HipaaSignature)
		{
			try
			{
                // Overwrites any Procedure and Function already on the object, so callers of this
                // method need not set those two properties.
                _HipaaSignature.Procedure = "RXP_AddHipaaSignature";
				_HipaaSignature.Function = "Process.AddHipaaSignature";
				return _HipaaSignature.Process(_HipaaSignature);
							
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}

		#endregion //AddHipaaSignature
	}
}
