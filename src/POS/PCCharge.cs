/*
 * Carries one user's cashier, processor, network and certificate settings as string properties and
 * moves them to and from SQL Server stored procedures. AddUser and UpdateUser stamp a procedure
 * name and a function tag on the passed object and hand it to Process, which binds every setting
 * plus an output @ErrorCode. List and GetUserRecord stamp the read procedure, set PCID, and take
 * the first table from ProcessValue, which sends only PCID and the tag. Each public method
 * overwrites Procedure, Function and often PCID on the object it receives, so those values persist
 * after the call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DrateFen.DAL;

namespace DrateFen.BLL.POS
{
    public class PCCharge
    {
        #region Properties
        private string _UserName;
        private long _PCID;
        private string _CashierName;
        private string _CashierPassword;
        private string _CreditCardProcessorID;
        private string _CCMerchantAccountNo;
        private string _DebitCardProcessorID;
        private string _DCMerchantAccountNo;
        private string _IP;
        private string _IPAddress;
        private string _Port;
        private string _EnableSSL;
        private string _SSLPort;
        private string _Certificate;
        private string _Location;
        private string _Issuer;
        private string _SerialNumber;
        private string _IsFileTransfer;
        private string _PathToPCcharge;
        private string _TimeOutAuth;
        private string _TimeOutSettlement;
        private string _LastValidDate;
        private string _Proc;
        private string _Function;
        public string PcChargeVersion;

        public long PCID
        {
            get
            {
                return _PCID;
            }
            set
            {
                _PCID = value;
            }
        }

        public string Procedure
        {
            get
            {
                return _Proc;
            }
            set
            {
                _Proc = value;
            }
        }

        public string Function
        {
            get
            {
                return _Function;
            }
            set
            {
                _Function = value;
            }
        }

        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                _UserName = value;
            }
        }
        public string CashierName
        {
            get
            {
                return _CashierName;
            }
            set
            {
                _CashierName = value;
            }
        }
        public string CashierPassword
        {
            get
            {
                return _CashierPassword;
            }
            set
            {
                _CashierPassword = value;
            }
        }
        public string CreditCardProcessorID
        {
            get
            {
                return _CreditCardProcessorID;
            }
            set
            {
                _CreditCardProcessorID = value;
            }
        }
        public string CCMerchantAccountNo
        {
            get
            {
                return _CCMerchantAccountNo;
            }
            set
            {
                _CCMerchantAccountNo = value;
            }
        }
        public string DebitCardProcessorID
        {
            get
            {
                return _DebitCardProcessorID;
            }
            set
            {
                _DebitCardProcessorID = value;
            }
        }
        public string DCMerchantAccountNo
        {
            get
            {
                return _DCMerchantAccountNo;
            }
            set
            {
                _DCMerchantAccountNo = value;
            }
        }
        public string IP
        {
            get
            {
                return _IP;
            }
            set
            {
                _IP = value;
            }
        }
        public string IPAddress
        {
            get
            {
                return _IPAddress;
            }
            set
            {
                _IPAddress = value;
            }
        }
        public string Port
        {
            get
            {
                return _Port;
            }
            set
            {
                _Port = value;
            }
        }
        public string EnableSSL
        {
            get
            {
                return _EnableSSL;
            }
            set
            {
                _EnableSSL = value;
            }
        }
        public string SSLPort
        {
            get
            {
                return _SSLPort;
            }
            set
            {
                _SSLPort = value;
            }
        }
        public string Certificate
        {
            get
            {
                return _Certificate;
            }
            set
            {
                _Certificate = value;
            }
        }
        public string Location
        {
            get
            {
                return _Location;
            }
            set
            {
                _Location = value;
            }
        }
        public string Issuer
        {
            get
            {
                return _Issuer;
            }
            set
            {
                _Issuer = value;
            }
        }
        public string SerialNumber
        {
            get
            {
                return _SerialNumber;
            }
            set
            {
                _SerialNumber = value;
            }
        }
        public string IsFileTransfer
        {
            get
            {
                return _IsFileTransfer;
            }
            set
            {
                _IsFileTransfer = value;
            }
        }
        public string PathToPCcharge
        {
            get
            {
                return _PathToPCcharge;
            }
            set
            {
                _PathToPCcharge = value;
            }
        }
        public string TimeOutAuth
        {
            get
            {
                return _TimeOutAuth;
            }
            set
            {
                _TimeOutAuth = value;
            }
        }
        public string TimeOutSettlement
        {
            get
            {
                return _TimeOutSettlement;
            }
            set
            {
                _TimeOutSettlement = value;
            }
        }
        public string LastValidDate
        {
            get
            {
                return _LastValidDate;
            }
            set
            {
                _LastValidDate = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds and runs the write command from the settings on objPCCharge, not on this
        /// instance, which is why AddUser and UpdateUser pass the same object as both target and
        /// argument. Its string result comes straight from DB.SetData and is returned unchanged to
        /// those callers.
        /// </summary>
        public string Process(PCCharge objPCCharge)
        {
            try
            {
                // The command text is whatever Procedure holds, so a caller that skips setting it
                // passes null or the name left behind by an earlier call on the same object.
                SqlCommand cmd = DBAccess.GetCommand(objPCCharge.Procedure);
                cmd.CommandType = CommandType.StoredProcedure;
                // AddUser sends the object's current PCID as is, which is 0 on a fresh instance.
                cmd.Parameters.Add("@PCID", SqlDbType.BigInt).Value = objPCCharge.PCID;
                // String properties are assigned directly, so a null property gives its parameter
                // a null Value rather than DBNull.Value.
                cmd.Parameters.Add("@UserName", SqlDbType.VarChar).Value = objPCCharge.UserName;
                cmd.Parameters.Add("@CashierName", SqlDbType.VarChar).Value = objPCCharge.CashierName;
                cmd.Parameters.Add("@CashierPassword", SqlDbType.VarChar).Value = objPCCharge.CashierPassword;
                cmd.Parameters.Add("@CreditCardProcessorID", SqlDbType.VarChar).Value = objPCCharge.CreditCardProcessorID;
                cmd.Parameters.Add("@CCMerchantAccountNo", SqlDbType.VarChar).Value = objPCCharge.CCMerchantAccountNo;
                cmd.Parameters.Add("@DebitCardProcessorID", SqlDbType.VarChar).Value = objPCCharge.DebitCardProcessorID;
                cmd.Parameters.Add("@DCMerchantAccountNo", SqlDbType.VarChar).Value = objPCCharge.DCMerchantAccountNo;
                cmd.Parameters.Add("@IP", SqlDbType.VarChar).Value = objPCCharge.IP;
                cmd.Parameters.Add("@IPAddress", SqlDbType.VarChar).Value = objPCCharge.IPAddress;
                cmd.Parameters.Add("@Port", SqlDbType.VarChar).Value = objPCCharge.Port;
                cmd.Parameters.Add("@EnableSSL", SqlDbType.VarChar).Value = objPCCharge.EnableSSL;
                cmd.Parameters.Add("@SSLPort", SqlDbType.VarChar).Value = objPCCharge.SSLPort;
                cmd.Parameters.Add("@Certificate", SqlDbType.VarChar).Value = objPCCharge.Certificate;
                cmd.Parameters.Add("@Location", SqlDbType.VarChar).Value = objPCCharge.Location;
                cmd.Parameters.Add("@Issuer", SqlDbType.VarChar).Value = objPCCharge.Issuer;
                cmd.Parameters.Add("@SerialNumber", SqlDbType.VarChar).Value = objPCCharge.SerialNumber;
                cmd.Parameters.Add("@IsFileTransfer", SqlDbType.VarChar).Value = objPCCharge.IsFileTransfer;
                cmd.Parameters.Add("@PathToPCcharge", SqlDbType.VarChar).Value = objPCCharge.PathToPCcharge;
                cmd.Parameters.Add("@TimeOutAuth", SqlDbType.VarChar).Value = objPCCharge.TimeOutAuth;
                cmd.Parameters.Add("@TimeOutSettlement", SqlDbType.VarChar).Value = objPCCharge.TimeOutSettlement;
                cmd.Parameters.Add("@LastValidDate", SqlDbType.VarChar).Value = objPCCharge.LastValidDate;
                cmd.Parameters.Add("@PCChargeVersion", SqlDbType.VarChar).Value = objPCCharge.PcChargeVersion;
                // Together with PCID, this tag is what tells an update from an add, since AddUser
                // and UpdateUser both run POS_AddUser.
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = objPCCharge.Function;
                // @ErrorCode is seeded with 0 and marked Output so the procedure can write back to
                // it; this method does not read it back itself.
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;

                return DB.SetData(cmd);
            }
            catch (Exception ex)
            {
                // The catch only rethrows, so the exception still reaches the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Adds a record by stamping POS_AddUser and the PCCharge.ADDUser tag on objPCCharge and
        /// running Process on that object; PCID is left as the caller set it.
        /// </summary>
        public string AddUser(PCCharge objPCCharge)
        {
            try
            {
                objPCCharge.Procedure = "POS_AddUser";
                objPCCharge.Function = "PCCharge.ADDUser";
                return objPCCharge.Process(objPCCharge);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Uses the same procedure as AddUser; the update is signalled by the PCCharge.UpdateUser
        /// tag and by copying id into PCID before Process binds it, so changing PCID afterwards has
        /// no effect on this call.
        /// </summary>
        public string UpdateUser(PCCharge objPCCharge, long id)
        {
            try
            {
                objPCCharge.Procedure = "POS_AddUser";
                objPCCharge.Function = "PCCharge.UpdateUser";
                objPCCharge.PCID = id;
                return objPCCharge.Process(objPCCharge);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads through ProcessValue with PCID forced to 0 and the PCCharge.GetList tag; any PCID
        /// the caller had set on objPCCharge is lost.
        /// </summary>
        public DataTable List(PCCharge objPCCharge)
        {
            try
            {
                objPCCharge.Procedure = "POS_GetUserList";
                objPCCharge.Function = "PCCharge.GetList";
                objPCCharge.PCID = 0;
                // Tables[0] throws IndexOutOfRangeException when the procedure returns no result
                // set, rather than yielding null or an empty table.
                return objPCCharge.ProcessValue(objPCCharge).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public DataTable GetUserRecord(PCCharge objPCCharge, long id)
        {
            try
            {
                objPCCharge.Procedure = "POS_GetUserList";
                objPCCharge.Function = "PCCharge.GetUserRecord";
                objPCCharge.PCID = id;
                return objPCCharge.ProcessValue(objPCCharge).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public DataSet ProcessValue(PCCharge objPCCharge)
        {
            try
            {
                SqlCommand cmd = DBAccess.GetCommand(objPCCharge.Procedure);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@PCID", SqlDbType.BigInt).Value = objPCCharge.PCID;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = objPCCharge.Function;
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                using (DataSet ds = DBAccess.GetDataset(cmd))
                {
                    return ds;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

    }
}
