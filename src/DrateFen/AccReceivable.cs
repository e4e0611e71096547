/*
 * Wraps the charge-account (receivable) database calls for a single mutable record object. Some
 * methods send an AccReceivable's fields straight to a stored procedure as typed SqlCommand
 * parameters. Others set a procedure name, a function name and positional arguments on a DB object
 * and then call one of its Process variants. Add only stamps the procedure and function names onto
 * the record before handing it to Process, which builds its command from that procedure name.
 * ChargeAccViewStatement reads this instance's fromDate and toDate, so they must be set before the
 * call. Every method catches any exception and throws it again to its caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DrateFen.DAL;
using DrateFen.BLL;

namespace DrateFen
{   /// <summary>
    /// Get information from master table AccountReceivable
    /// </summary>
    public class AccReceivable
    {
        #region members
        /// <summary>
        /// Names the stored procedure. Process passes this to DBAccess.GetCommand, so it must be
        /// set before Process runs.
        /// </summary>
        private string _Proc;
        private string _Func;
        private long _RecordID;
        private string _FamilyID;
        private string _Perticular;
        
        private string _FamilyName;
        private string _Address;        
        private string _CurrentBalance;
        private string _TransactionAmount;
        private string _TransactionCode;
        private string _Remark;
        private string _Status;
        private string _AmCr;
        private string _Pid;
        /// <summary>
        /// Backs AmtDebited. Only ChargeAccOpeningBal sends it.
        /// </summary>
        private string _AmtDebited;
        private string _Paymode;
        private string _PayRemark;
        /// <summary>
        /// Kept as a string and converted only in PatientEditPayment. Patientpayment hands the
        /// string itself to a DateTime parameter.
        /// </summary>
        private string _PayDate;

        private string _fromDate;
        private string _toDate;
        /// <summary>
        /// Only ChargeAccViewStatement reads this instance-level range. Methods that take their own
        /// date arguments ignore it.
        /// </summary>
        public string fromDate
        {
            get { return _fromDate; }
            set { _fromDate = value; }
        }
        public string toDate
        {
            get { return _toDate; }
            set { _toDate = value; }
        }
        /// <summary>
        /// The public fields from here on are read by Patientpayment and PatientEditPayment, not by
        /// Process.
        /// </summary>
        public string BillingID;
        public string BeforeAdustment;
        public string OldRxIDsAdjusted;
        /// <summary>
        /// Both payment methods call Trim on this field, so it must be non-null there or a
        /// NullReferenceException is thrown. A blank or whitespace-only value is sent as "0".
        /// </summary>
        public string RxID_Adjusted;
        public string AmountUnAdjusted;
        public string RxIDsTotalAdustedAmt;
        public string CreditCardTransInfo;
        public string CreatedBy = "";
        public string CCRouteID;
        /// <summary>
        /// These three timestamps are filled in when the object is built. If they are never
        /// overwritten, Process sends the moment of construction, truncated to seconds, rather than
        /// the moment of the save.
        /// </summary>
        private DateTime _TransactionDate = ClsGeneral.CurrentDateTime;
        private DateTime _CreatedDate = ClsGeneral.CurrentDateTime;
        private DateTime _ModifiedDate = ClsGeneral.CurrentDateTime;
        #endregion

        #region properties
        public string PayRemark
        {
            get { return _PayRemark; }
            set { _PayRemark = value; }
        }

        public string PayDate
        {
            get { return _PayDate; }
            set { _PayDate = value; }
        }

        public string Paymode
        {
            get { return _Paymode; }
            set { _Paymode = value; }
        }

        public string AmountCredited
        {
            get { return _AmCr; }
            set { _AmCr = value; }
        }

        public string AmtDebited
        {
            get { return _AmtDebited; }
            set { _AmtDebited = value; }
        }

        public string PatientId
        {
            get { return _Pid; }
            set { _Pid = value; }
        }

        /// <summary>
        /// Overwritten by Add, so a caller that reuses the object keeps the last procedure name
        /// that was set.
        /// </summary>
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

        public string FamilyID
        {
            get { return _FamilyID; }
            set { _FamilyID = value; }
        }
        public string Perticular
        {
            get { return _Perticular; }
            set { _Perticular = value; }
        }
        public string FamilyName
        {
            get { return _FamilyName; }
            set { _FamilyName = value; }
        }
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }
        public string CurrentBalance
        {
            get { return _CurrentBalance; }
            set { _CurrentBalance = value; }
        }
        /// <summary>
        /// Sent as a DateTime parameter by Process. TransactionCode, AmtDebited and Paymode are not
        /// among the parameters Process sends.
        /// </summary>
        public DateTime TransactionDate
        {
            get { return _TransactionDate; }
            set { _TransactionDate = value; }
        }
        public string TransactionAmount
        {
            get { return _TransactionAmount; }
            set { _TransactionAmount = value; }
        }
        public string TransactionCode
        {
            get { return _TransactionCode; }
            set { _TransactionCode = value; }
        }
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
        public DateTime CreatedDate
        {
            get { return _CreatedDate; }
            set { _CreatedDate = value; }
        }
        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set { _ModifiedDate = value; }
        }
        #endregion


        /// <summary>
        /// runs the account receivable procedure with this record
        /// </summary>
        /// <param name="_AccReceivable"></param>
        /// <returns></returns>
        public string Process(AccReceivable _AccReceivable)
        {
            try
            {
                // A null or empty Procedure leaves the command without a procedure to run, so
                // callers go through Add or set Procedure first.
                SqlCommand cmd = DBAccess.GetCommand(_AccReceivable.Procedure);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _AccReceivable.RecordID;
                cmd.Parameters.Add("@FamilyID", SqlDbType.VarChar).Value = _AccReceivable.FamilyID;
                cmd.Parameters.Add("@Perticular", SqlDbType.VarChar).Value = _AccReceivable.Perticular;
                cmd.Parameters.Add("@FamilyName", SqlDbType.VarChar).Value = _AccReceivable.FamilyName;
                cmd.Parameters.Add("@Address", SqlDbType.VarChar).Value = _AccReceivable.Address;
                cmd.Parameters.Add("@CurrentBalance", SqlDbType.VarChar).Value = _AccReceivable.CurrentBalance;
                cmd.Parameters.Add("@TransactionDate", SqlDbType.DateTime).Value = _AccReceivable.TransactionDate;
                cmd.Parameters.Add("@TransactionAmount", SqlDbType.VarChar).Value = _AccReceivable.TransactionAmount;
                cmd.Parameters.Add("@Remark", SqlDbType.VarChar).Value = _AccReceivable.Remark;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _AccReceivable.Status;
                cmd.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _AccReceivable.CreatedDate;
                cmd.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _AccReceivable.ModifiedDate;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _AccReceivable.Function;
                // @ErrorCode starts at 0 and is marked as an output, so the procedure can write a
                // status code back into it.
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;

                // The string result comes from DB.Process and is passed back to the caller
                // unchanged.
                return DB.Process(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// add a charge account transaction
        /// </summary>
        /// <param name="_AccReceivable"></param>
        /// <returns></returns>
        public string Add(AccReceivable _AccReceivable)
        {
            try
            {
                _AccReceivable.Procedure = "RXP_ChargeAccTransaction";
                _AccReceivable.Function = "ChargeAccTransaction.Add";

                return Process(_AccReceivable);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// get charge account statement
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        public DataSet ChargeAccountStatement(string pid, string LTCName, string ptype, string fromDate, string toDate, int creditcardonfile)
        {
            try
            {
                DB obj = new DB();
                obj.Procedure = "RXP_AccountReceivable";
                obj.Function = "AccountReceivable.ChargeAccountStatement";
                obj.argument1 = pid;
                obj.argument2 = LTCName;
                obj.argument3 = ptype;
                obj.argument4 = fromDate;
                obj.argument5 = toDate;
                obj.argument6 = creditcardonfile;
                return obj.ProcessChargeAccountStatement();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //function for save patient payment mode(cash, creditcard)
        public DataTable Patientpayment(AccReceivable objAcc, string CardNo, string rphid)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "RXP_AccountUpdate";
                cmd.Parameters.Add("@AmtCredited", SqlDbType.VarChar).Value = objAcc.AmountCredited;
                cmd.Parameters.Add("@Perticular", SqlDbType.VarChar).Value = objAcc.Perticular;
                cmd.Parameters.Add("@PatientID", SqlDbType.VarChar).Value = objAcc.PatientId;
                cmd.Parameters.Add("@BillingID", SqlDbType.VarChar).Value = objAcc.BillingID;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar).Value = objAcc.CreatedBy;
                // rphid is a string placed in a BigInt parameter. The conversion happens when the
                // command runs, so a non-numeric value fails at execution and not here.
                cmd.Parameters.Add("@rphid", SqlDbType.BigInt).Value = rphid;
                cmd.Parameters.Add("@PayMode", SqlDbType.VarChar).Value = objAcc.Paymode;
                cmd.Parameters.Add("@PaymentRemark", SqlDbType.VarChar).Value = objAcc.PayRemark;
                // Blank RxID_Adjusted becomes "0". A non-blank value is sent as given, without
                // trimming, so " 12" keeps its leading space.
                cmd.Parameters.Add("@RxID_Adjusted", SqlDbType.VarChar).Value = (objAcc.RxID_Adjusted.Trim() == "" ? "0" : objAcc.RxID_Adjusted);
                cmd.Parameters.Add("@AmountUnAdjusted", SqlDbType.VarChar).Value = objAcc.AmountUnAdjusted;
                cmd.Parameters.Add("@RxIDsTotalAdustedAmt", SqlDbType.VarChar).Value = objAcc.RxIDsTotalAdustedAmt;
                cmd.Parameters.Add("@CreditCardTransInfo", SqlDbType.VarChar).Value = objAcc.CreditCardTransInfo;

                cmd.Parameters.Add("@CCRouteID", SqlDbType.VarChar).Value = objAcc.CCRouteID;

                // PayDate is a string in a DateTime parameter, so it is converted when the command
                // executes.
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = objAcc.PayDate;
                cmd.Parameters.Add("@CardNo", SqlDbType.VarChar).Value = CardNo;
                return DB.ProcessDatatable(cmd).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //function for setting the adjust screen data on save button
        public bool PatientEditPaymentSetting(string BeforeAdustment, string OldRxIDsAdjusted, string BillingID, string TransactionType, string ChargeAccID, string UserID, DateTime Currentdate, string TroutID, string ChargeCardNo, string Amount, string Paymode, string PatientID)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "RXP_AccountSetting";

                cmd.Parameters.Add("@BeforeAdustment", SqlDbType.VarChar).Value = BeforeAdustment;
                // Same blank-to-"0" rule as RxID_Adjusted. A null OldRxIDsAdjusted throws here
                // before anything is sent.
                cmd.Parameters.Add("@OldRxIDsAdjusted", SqlDbType.VarChar).Value = (OldRxIDsAdjusted.Trim() == "" ? "0" : OldRxIDsAdjusted);
                cmd.Parameters.Add("@BillingID", SqlDbType.VarChar).Value = BillingID;
                cmd.Parameters.Add("@TransactionType", SqlDbType.VarChar).Value = TransactionType;
                cmd.Parameters.Add("@ChargeAccID", SqlDbType.VarChar).Value = ChargeAccID;
                cmd.Parameters.Add("@UserID", SqlDbType.VarChar).Value = UserID;
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = Currentdate;
                cmd.Parameters.Add("@TroutID", SqlDbType.VarChar).Value = TroutID;
                cmd.Parameters.Add("@ChargeCardNo", SqlDbType.VarChar).Value = ChargeCardNo;
                cmd.Parameters.Add("@Amount", SqlDbType.VarChar).Value = Amount;
                cmd.Parameters.Add("@paymentMode", SqlDbType.VarChar).Value = Paymode;
                // PatientID arrives as a string but goes into a BigInt parameter, so it has to be
                // numeric text when the command executes.
                cmd.Parameters.Add("@PatientID", SqlDbType.BigInt).Value = PatientID;
                DB.SetData(cmd);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //function for update the charge account payment detail
        public string PatientEditPayment(AccReceivable objAcc)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "RXP_AccountEdit";
                // The long RecordID is sent in a VarChar parameter, so it reaches the procedure as
                // text.
                cmd.Parameters.Add("@RecordID", SqlDbType.VarChar).Value = objAcc.RecordID;
                cmd.Parameters.Add("@AmtCredited", SqlDbType.VarChar).Value = objAcc.AmountCredited;
                cmd.Parameters.Add("@Perticular", SqlDbType.VarChar).Value = objAcc.Perticular;
                cmd.Parameters.Add("@PatientID", SqlDbType.VarChar).Value = objAcc.PatientId;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar).Value = objAcc.CreatedBy;
                cmd.Parameters.Add("@BillingID", SqlDbType.VarChar).Value = objAcc.BillingID;
                cmd.Parameters.Add("@PaymentMode", SqlDbType.VarChar).Value = objAcc.Paymode;
                cmd.Parameters.Add("@PaymentRemark", SqlDbType.VarChar).Value = objAcc.PayRemark;

                cmd.Parameters.Add("@RxID_Adjusted", SqlDbType.VarChar).Value = (objAcc.RxID_Adjusted.Trim() == "" ? "0" : objAcc.RxID_Adjusted);
                cmd.Parameters.Add("@AmountUnAdjusted", SqlDbType.VarChar).Value = objAcc.AmountUnAdjusted;
                cmd.Parameters.Add("@RxIDsTotalAdustedAmt", SqlDbType.VarChar).Value = objAcc.RxIDsTotalAdustedAmt;

                // A null PayDate falls back to the current clock. Any other value goes through
                // Convert.ToDateTime, which parses with the current culture, so an empty string or
                // unparsable text throws FormatException.
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = (objAcc.PayDate == null ? ClsGeneral.CurrentDateTime : Convert.ToDateTime(objAcc.PayDate));
                return DB.SetData(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //function for update the patient opening balence
        public string ChargeAccOpeningBal(AccReceivable objAcc)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "RXP_CharAccOpeningBalence";
                cmd.Parameters.Add("@RecordID", SqlDbType.VarChar).Value = objAcc.RecordID;
                cmd.Parameters.Add("@AmtCredited", SqlDbType.VarChar).Value = objAcc.AmountCredited;
                cmd.Parameters.Add("@AmtDebited", SqlDbType.VarChar).Value = objAcc.AmtDebited;
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                return DB.SetData(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary> 
        /// get charge account statement between fromDate and toDate
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        public DataSet ChargeAccViewStatement(string pid)
        {
            try
            {
                DB obj = new DB();
                obj.Procedure = "RXP_AccountReceivable";
                obj.Function = "AccountReceivable.ChargeAccViewStatement";
                obj.argument1 = pid;
                obj.argument2 = fromDate;
                obj.argument3 = toDate;
                return obj.ProcessValue1();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //get account charge record from group payment
        public DataTable ChargeAccountGroupStatementForPayment(string toDate, string Group)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "RXP_AccountReceivableGroupPayment";
                cmd.Parameters.Add("@GroupID", SqlDbType.BigInt).Value = Group;
                cmd.Parameters.Add("@ToDate", SqlDbType.VarChar).Value = toDate;
                return DB.ProcessDatatable(cmd).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        //get account charge record from patient
        public DataSet ChargeAccViewStatementDetail(string pid)
        {
            try
            {
                DB obj = new DB();
                obj.Procedure = "RXP_AccountReceivable";
                obj.Function = "AccountReceivable.ChargeAccViewStatement";
                obj.argument1 = pid;
                obj.argument2 = "01/01/1900";//any min date can take here
                // In .NET format strings the slash is replaced by the current culture's date
                // separator, so the output follows that culture. From a February 29, AddYears(1)
                // lands on February 28.
                obj.argument3 = ClsGeneral.ServerDate().Date.AddYears(1).Date.ToString("MM/dd/yyyy");
                return obj.ProcessValue1();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        //get account balance record
        public DataSet AccBalanceReport(string PatientId, DateTime FromDate, DateTime ToDate, DateTime Befoer1Month, DateTime Befoer2Month, DateTime Befoer3Month, DateTime Befoer4Month)
        {
            try
            {
                DB obj = new DB();
                obj.Procedure = "RXP_AccountReceivable";
                obj.Function = "AccountReceivable.ChargeAccBalance";
                obj.argument1 = PatientId;
                obj.argument2 = FromDate.ToString("MM/dd/yyyy");
                obj.argument3 = Befoer1Month.ToString("MM/dd/yyyy");
                obj.argument4 = Befoer2Month.ToString("MM/dd/yyyy");
                obj.argument5 = Befoer3Month.ToString("MM/dd/yyyy");
                obj.argument6 = Befoer4Month.ToString("MM/dd/yyyy");
                obj.argument7 = ToDate.ToString("MM/dd/yyyy");
                return obj.ProcessValue23();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //the this function only for checking if any balance record is found then show the edit button to edit the record
        public DataTable ChargeAccReport(string pid, DateTime FromDate, DateTime ToDate)
        {
            try
            {
                DB obj = new DB();
                obj.Procedure = "RXP_AccountReceivable";
                obj.Function = "AccountReceivable.ChargeAccReport";
                obj.argument1 = pid;
                obj.argument2 = FromDate;
                obj.argument3 = ToDate;
                return obj.ProcessValue22().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //this functio is using for check ledger blank record or not
        //(this function id created for a situation that is patient has been paid but the the record is not have any rxid so in this case the program
        //should be show a messsage that the query has been taken some time plz wait then open the ledger again
        public DataTable ChargeAccReportBlank(string pid, DateTime FromDate, DateTime ToDate)
        {
            try
            {
                DB obj = new DB();
                obj.Procedure = "RXP_AccountReceivable";
                obj.Function = "AccountReceivable.BlankReport";
                obj.argument1 = pid;
                obj.argument2 = FromDate;
                obj.argument3 = ToDate;
                return obj.ProcessValue22().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
