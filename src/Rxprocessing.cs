/*
 * Rxprocessing is both the record for an Rx row and the gateway that saves and reads such rows
 * through stored procedures. Callers fill its properties and pass an instance to a write builder,
 * which copies those values into named command parameters for the procedure in Procedure and sends
 * Function as @func to choose the branch inside it. Wrappers such as AddRefill, TransferRx or
 * UpdaterDisStatus first write Procedure and Function onto the instance they are given and then
 * delegate to a shared builder, so the caller's object changes. Builders with a recid output read
 * the new id from the first cell of the returned table and turn the @ErrorCode output into a
 * result string. Read methods create a fresh DB object, set its Procedure, Function and argument
 * fields, and return either the first table or the whole DataSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.SqlClient;
using DrateFen.DAL;
using DrateFen.Utils;
using System.Data;
namespace DrateFen.BLL
{
    /// <summary>
    /// Holds every column of an Rx row, mostly as strings even for numbers and dates. Conversion is
    /// left to SqlClient when a BigInt, Int or DateTime parameter receives a string, so a value
    /// that can't convert fails at execution, not when the property is set. Among the instance
    /// methods, only UpdateFormTypes reads this object's own state. The others take the
    /// Rxprocessing to send as an argument, and that argument may be this same object.
    /// </summary>
    public class Rxprocessing
    {
     
        /// <summary>
        /// Holds the stored procedure name that DBAccess.GetCommand builds the command for. Every
        /// write builder reads it from its argument, so it must be set before the call; the
        /// wrappers do this.
        /// </summary>
        private string _Proc;
        private string _Func;
        private long _RecordID;
        private string _RxID;
        private string _Details;
        public string Details
        {
            get { return _Details; }
            set { _Details = value; }
        }
        private string _IsGenerateNewRx;
        public string IsGenerateNewRx
        {
            get { return _IsGenerateNewRx; }
            set { _IsGenerateNewRx = value; }
        }
        private string _PatientID;
        private string _InsurancePlanId;
        private string _PrescriberId;
        private string _RefPhysicianId;
        private string _DrugId;
        /// <summary>
        /// Quantities are text sent as VarChar, so no numeric check or rounding happens on this
        /// side. The procedure receives exactly the characters the caller stored.
        /// </summary>
        private string _Orderedqty;
        private string _QtyFilled;
        /// <summary>
        /// Cost, fee, copay, discount, tax and total are also kept as text and sent unchanged as
        /// VarChar. Any arithmetic among them is outside this class.
        /// </summary>
        private string _Cost;
        private string _Fee;
        private string _Copay;
        private string _Discount;
        private string _Tax;
        private string _total;
        private string _Basic_of_cost;
        private string _U_C_Charges;
        private string _Sig;

        private string _Lot;
        private string _Lot_Expdate;
        /// <summary>
        /// Like every date property here except CreatedDate and ModifiedDate, this is a string
        /// bound to a DateTime parameter. SqlClient parses it only when the command executes.
        /// </summary>
        private string _Refill_Exp_Date;
        private string _Refills;

        private string _Is_Print_on_MAR;
        private string _Prior_Auth_Type;
        private string _Prior_Auth;
        private string _Dispense_Status;
        private string _Delivery;
        private string _Delivery_Driver;
        private string _Other_cov_Code;
        private string _Ad;
        private string _Lbls;
        private string _Rx_Origin;
        private string _Rx_Override;
        private string _RxStatus;
        private string _Status;
        private string _LongRemark;
        /// <summary>
        /// Both stamps are read once from ClsGeneral.CurrentDateTime when the object is
        /// constructed. An instance reused for a later save still carries that first moment unless
        /// the caller assigns CreatedDate or ModifiedDate again.
        /// </summary>
        private DateTime _CreatedDate = ClsGeneral.CurrentDateTime;
        private DateTime _ModifiedDate = ClsGeneral.CurrentDateTime;
        private string _RefillRxId;
        private string _Tech;
        private Byte[] _ScanRxImage;
        private string _Rph;
        private string _Ref;
        private string _Days;
        private string _PRNDays;
        private string _ControlTriplicate;
        private string _PrintOnMAR;
        private string _IntermediateAuth;
        private string _IntermediateAuthTypeID;
        private string _IsWorkmen;
        /// <summary>
        /// Fill, written and due dates are text, but they are bound to DateTime parameters. A value
        /// that is not a parsable date makes the execute call throw.
        /// </summary>
        private string _Fill_Date;
        private string _Written_Date;
        private string _Due_Date;
        /// <summary>
        /// Both Process overloads read _IsPRN and _IsTreatment directly. An instance whose flags
        /// were never set therefore sends "NO" instead of leaving those parameters empty.
        /// </summary>
        private string _IsPRN = "NO";
        private string _IsOtherTime = "NO";
        private string _IsTreatment = "NO";
        private int _DAW;
        private string _Timings;
        private string _formType;
        private string _discontinueDate;
        private string _Signature;
        private string _EKey;

        public string PendingStatus;
        public string PartialFillReasonCode;

        public string PartialFillDaySupply;

        public string ContinueAsItGroupID;


        public string Timings_EzMar;
        private string _TransferId;
        private string _TransferredStatus;
        private string _CreatedBy;
        private string _UserID;
        private string _ModifiedBy;
        public int IsRefill = 0;
        public string ParentRxID = "";
        public string RxRefillID = "";
        public string IsChargeAccount = "0";
        public string HoldRxReason = "";
        public string EzmarUniqueID = "";
        public string SpecialPacking = "";
        public string SigInfo = "";
        public string Barcode;
        public string Rx_Override2;
        public string Rx_Override3;


        public string PRNType = "";
       
        public string AdditionalTime = "";
        public string Remarks = ""; 
        public string _value;

        public string IsWorkmen
        {
            get { return _IsWorkmen; }
            set { _IsWorkmen = value; }
        }

        public string IntermediateAuthTypeID
        {
            get { return _IntermediateAuthTypeID; }
            set { _IntermediateAuthTypeID = value; }
        }
        public string IntermediateAuth
        {
            get { return _IntermediateAuth; }
            set { _IntermediateAuth = value; }
        }
        public int DAW
        {
            get { return _DAW; }
            set { _DAW = value; }
        }
        public string Timings
        {
            get { return _Timings; }
            set { _Timings = value; }
        }

        /// <summary>
        /// Property to Get and Set Created By
        /// </summary>
        public string CreatedBy
        {
            get { return _CreatedBy; }
            set { _CreatedBy = value; }
        }
        /// <summary>
        /// Property to Get and Set User ID
        /// </summary>
        public string UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }
        /// <summary>
        /// Property to Get and Set Modified By
        /// </summary>
        public string ModifiedBy
        {
            get { return _ModifiedBy; }
            set { _ModifiedBy = value; }
        }

        public string Days
        {
            get { return _Days; }
            set { _Days = value; }
        }
        public string IsPRN
        {
            get { return _IsPRN; }
            set { _IsPRN = value; }
        }
        public string IsOtherTime
        {
            get { return _IsOtherTime; }
            set { _IsOtherTime = value; }
        }
        public string IsTreatment
        {
            get { return _IsTreatment; }
            set { _IsTreatment = value; }
        }

        public string FormType
        {
            get { return _formType; }
            set { _formType = value; }
        }

        public string DiscontinueDate
        {
            get { return _discontinueDate; }
            set { _discontinueDate = value; }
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

        /// <summary>
        /// Property is used to Get and Set the Procedure Name
        /// </summary>
        public string Procedure
        {
            get { return _Proc; }
            set { _Proc = value; }
        }

        public string ControlTriplicate
        {
            get { return _ControlTriplicate; }
            set { _ControlTriplicate = value; }
        }

        public string PrintOnMAR
        {
            get { return _PrintOnMAR; }
            set { _PrintOnMAR = value; }
        }

        /// <summary>
        /// Property is used to Get and Set the Function Name
        /// </summary>
        public string Function
        {
            get { return _Func; }
            set { _Func = value; }
        }
        /// <summary>
        /// Property is used to Get and Set the Record ID 
        /// </summary>
        public long RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }

        public string PatientID
        {
            get { return _PatientID; }
            set { _PatientID = value; }
        }       

        public string Ad
        {
            get { return _Ad; }
            set { _Ad = value; }
        }

        public string Sig
        {
            get { return _Sig; }
            set { _Sig = value; }
        }

        public string Basic_of_cost
        {
            get { return _Basic_of_cost; }
            set { _Basic_of_cost = value; }
        }

        public string Copay
        {
            get { return _Copay; }
            set { _Copay = value; }
        }

        public string Cost
        {
            get { return _Cost; }
            set { _Cost = value; }
        }

        public string Delivery
        {
            get { return _Delivery; }
            set { _Delivery = value; }
        }

        public string Delivery_Driver
        {
            get { return _Delivery_Driver; }
            set { _Delivery_Driver = value; }
        }

        public string Dispense_Status
        {
            get { return _Dispense_Status; }
            set { _Dispense_Status = value; }
        }
        public string DrugId
        {
            get { return _DrugId; }
            set { _DrugId = value; }
        }

        public string PRNDays
        {
            get { return _PRNDays; }
            set { _PRNDays = value; }
        }

        public string Fee
        {
            get { return _Fee; }
            set { _Fee = value; }
        }

        public string InsurancePlanId
        {
            get { return _InsurancePlanId; }
            set { _InsurancePlanId = value; }
        }

        public string Is_Print_on_MAR
        {
            get { return _Is_Print_on_MAR; }
            set { _Is_Print_on_MAR = value; }
        }

        public string Lbls
        {
            get { return _Lbls; }
            set { _Lbls = value; }
        }

        public string Lot
        {
            get { return _Lot; }
            set { _Lot = value; }
        }

        public string Lot_Expdate
        {
            get { return _Lot_Expdate; }
            set { _Lot_Expdate = value; }
        }

        public string Orderedqty
        {
            get { return _Orderedqty; }
            set { _Orderedqty = value; }
        }

        public string Other_cov_Code
        {
            get { return _Other_cov_Code; }
            set { _Other_cov_Code = value; }
        }

        public string PrescriberId
        {
            get { return _PrescriberId; }
            set { _PrescriberId = value; }
        }

        public string Prior_Auth
        {
            get { return _Prior_Auth; }
            set { _Prior_Auth = value; }
        }

        public string Prior_Auth_Type
        {
            get { return _Prior_Auth_Type; }
            set { _Prior_Auth_Type = value; }
        }

        public string QtyFilled
        {
            get { return _QtyFilled; }
            set { _QtyFilled = value; }
        }

        public string Refill_Exp_Date
        {
            get { return _Refill_Exp_Date; }
            set { _Refill_Exp_Date = value; }
        }

        public string Refills
        {
            get { return _Refills; }
            set { _Refills = value; }
        }

        public string RefPhysicianId
        {
            get { return _RefPhysicianId; }
            set { _RefPhysicianId = value; }
        }

        public string Rx_Origin
        {
            get { return _Rx_Origin; }
            set { _Rx_Origin = value; }
        }

        public string Rx_Override
        {
            get { return _Rx_Override; }
            set { _Rx_Override = value; }
        }

        public string RxStatus
        {
            get { return _RxStatus; }
            set { _RxStatus = value; }
        }

        public string RxID
        {
            get { return _RxID; }
            set { _RxID = value; }
        }

        public string Tax
        {
            get { return _Tax; }
            set { _Tax = value; }
        }

        public string total
        {
            get { return _total; }
            set { _total = value; }
        }

        public string U_C_Charges
        {
            get { return _U_C_Charges; }
            set { _U_C_Charges = value; }
        }

        public string Discount
        {
            get { return _Discount; }
            set { _Discount = value; }
        }

        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public string LongRemark
        {
            get { return _LongRemark; }
            set { _LongRemark = value; }
        }

        public string Tech
        {
            get { return _Tech; }
            set { _Tech = value; }
        }

        public Byte[] ScanRxImage
        {
            get { return _ScanRxImage; }
            set { _ScanRxImage = value; }
        }

        public string Rph
        {
            get { return _Rph; }
            set { _Rph = value; }
        }

        public string Ref
        {
            get { return _Ref; }
            set { _Ref = value; }
        }     

        public string Fill_Date
        {
            get { return _Fill_Date; }
            set { _Fill_Date = value; }
        }

        public string Written_Date
        {
            get { return _Written_Date; }
            set { _Written_Date = value; }
        }

        public string Due_Date
        {
            get { return _Due_Date; }
            set { _Due_Date = value; }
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

        public string RefillRxId
        {
            get { return _RefillRxId; }
            set { _RefillRxId = value; }
        }

        /// <summary>
        /// Inside this setter, value is the keyword for the incoming argument, not this property.
        /// The assignment therefore stores the new text in _value and does not recurse.
        /// </summary>
        public string value
        {
            get { return _value; }
            set { _value = value; }
        }
        public string TransferId
        {
            get { return _TransferId; }
            set { _TransferId = value; }
        }

        public string TransferredStatus
        {
            get { return _TransferredStatus; }
            set { _TransferredStatus = value; }
        }
        /// <summary>
        /// Function for process tbl_Prescription while refill Prescription save.
        /// </summary>
        #region RefillProcess
        public string RefillProcess(Rxprocessing _Rxprocessing, out long recid)
        {
            // An out parameter writes straight to the caller's variable, so it already reads 0
            // there if any later step throws. This builder sends only refill columns: RxID, plan,
            // both statuses, three dates and the transfer pair. AddRefill and TransferedOneRefill
            // both route here and differ only in @func.
            recid = 0;
            try
            {
                // DBAccess.GetCommand receives the argument's Procedure, which the wrapper has
                // just set. The command type is then forced to stored procedure, so the parameters
                // bind by name.
                SqlCommand command = DBAccess.GetCommand(_Rxprocessing.Procedure);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@RxID", SqlDbType.VarChar).Value = _Rxprocessing.RxID;
                command.Parameters.Add("@InsurancePlanId", SqlDbType.VarChar).Value = _Rxprocessing.InsurancePlanId;
                command.Parameters.Add("@RxStatus", SqlDbType.VarChar).Value = _Rxprocessing.RxStatus;
                command.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Rxprocessing.Status;
                // CreatedDate is a real DateTime. Due_Date and Fill_Date are strings that
                // SqlClient must convert at execution.
                command.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _Rxprocessing.CreatedDate;
                command.Parameters.Add("@Due_Date", SqlDbType.DateTime).Value = _Rxprocessing.Due_Date;
                command.Parameters.Add("@Fill_Date", SqlDbType.DateTime).Value = _Rxprocessing.Fill_Date;
                command.Parameters.Add("@TransferredID", SqlDbType.VarChar).Value = _Rxprocessing.TransferId;
                command.Parameters.Add("@TransferredStatus", SqlDbType.VarChar).Value = _Rxprocessing.TransferredStatus;
                command.Parameters.Add("@func", SqlDbType.VarChar).Value = _Rxprocessing.Function;
                // Starting at 0 and marked Output, this parameter's Value holds what the procedure
                // wrote once execution finishes. The finally block below reads it.
                command.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                command.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                string _strGetValue = "";

                // DB.GetData runs the command and returns the result as a table. Its first row's
                // first cell is taken as the new record id.
                DataTable objDatatable = DB.GetData(command);
                try
                {
                    // Convert.ToInt64 accepts a numeric cell or text made of digits; for example,
                    // a cell holding 1024 sets recid to 1024. A table with no rows, or a DBNull
                    // cell, throws. The finally block still runs, but the caller then gets the
                    // exception rather than a code string.
                    recid = Convert.ToInt64(objDatatable.Rows[0][0]);
                }
                catch (Exception Ex)
                {
                    throw Ex;
                }

                finally
                {
                    // Code 12345 becomes the text of Result.SUCCESS and 12381 becomes the text of
                    // Result.RECORD_EXIST. Any other code is returned as its digits, so 50 comes
                    // back as "50". If the procedure leaves DBNull there, the result is an empty
                    // string.
                    if ((command.Parameters["@ErrorCode"].Value.ToString()) == "12345")
                    {
                        _strGetValue = Result.SUCCESS.ToString();
                    }
                    else if ((command.Parameters["@ErrorCode"].Value.ToString()) == "12381")
                    {
                        _strGetValue = Result.RECORD_EXIST.ToString();
                    }
                    else
                    {
                        _strGetValue = command.Parameters["@ErrorCode"].Value.ToString();
                    }
                }

                // The string returned here comes only from @ErrorCode, independent of recid.
                // Callers need to check both.
                return _strGetValue;
            }
            catch (Exception Ex)
            {
                // The catch here, like every catch in this class, only rethrows, so callers see
                // the same exception type the data call raised.
                throw Ex;
            }
        }
        #endregion RefillProcess

        /// <summary>
        /// Function for process tbl_Prescription while Prescription save,update,delete.
        /// </summary>
        #region Process
        public bool DeleteDiagnosisCode(string RxId, string ID, ref SqlCommand cmd)
        {
            // Works on the caller's command, so the delete runs on that command's connection and
            // any transaction attached to it. The command's parameters, type and text are all
            // replaced, so a caller that reuses it afterwards must set them again.
            try
            {
                // Clearing first removes parameters left over from the caller's previous
                // statement, including any earlier @RxID, so only the one added below is sent with
                // this text.
                cmd.Parameters.Clear();
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "Delete From RX_RxDigCode where RxID = @RxID";
                // A null RxId becomes DBNull.Value. Under the default ANSI_NULLS setting, = never
                // matches NULL, so that call deletes nothing and still returns true.
                cmd.Parameters.AddWithValue("@RxID", (object)RxId ?? DBNull.Value);
                cmd.ExecuteNonQuery();
                // Returns true whenever the statement completes, even when no rows matched; the
                // row count from ExecuteNonQuery is not consulted.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string Process(Rxprocessing _Rxprocessing, out long recid)
        {
            // Sets recid in the caller at once, so it reads 0 if anything below throws. This is
            // the full-row builder that TransferRx and TransferedRx route through. It sends every
            // column plus @UserID and the transfer pair, and reads the new id back.
            recid = 0;
            try
            {
                // Uses the Procedure on the argument. The wrapper must set it, since a new
                // Rxprocessing leaves it null.
                SqlCommand command = DBAccess.GetCommand(_Rxprocessing.Procedure);
                command.CommandType = CommandType.StoredProcedure;
                // With a stored procedure command, SqlClient binds these parameters by name, so
                // their order doesn't matter. Each name must still match one the procedure
                // declares.
                command.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Rxprocessing.RecordID;
                // UserID is text bound as BigInt and converted at execution, so "17" works but
                // "abc" fails when the command runs. Only this overload sends @UserID.
                command.Parameters.Add("@UserID", SqlDbType.BigInt).Value = _Rxprocessing.UserID;
                // Any property still null here gives its parameter no value. SqlClient then leaves
                // it out of the call, so the procedure's declared default applies, or the call
                // fails if that parameter has no default.
                command.Parameters.Add("@RxID", SqlDbType.VarChar).Value = _Rxprocessing.RxID;
                command.Parameters.Add("@PatientID", SqlDbType.VarChar).Value = _Rxprocessing.PatientID;
                command.Parameters.Add("@InsurancePlanId", SqlDbType.VarChar).Value = _Rxprocessing.InsurancePlanId;
                command.Parameters.Add("@PrescriberId", SqlDbType.VarChar).Value = _Rxprocessing.PrescriberId;
                command.Parameters.Add("@DrugId", SqlDbType.VarChar).Value = _Rxprocessing.DrugId;
                command.Parameters.Add("@Orderedqty", SqlDbType.VarChar).Value = _Rxprocessing.Orderedqty;
                command.Parameters.Add("@QtyFilled", SqlDbType.VarChar).Value = _Rxprocessing.QtyFilled;
                // Money values travel as VarChar, so their formatting, such as a decimal point or
                // currency sign, reaches the procedure exactly as stored.
                command.Parameters.Add("@Cost", SqlDbType.VarChar).Value = _Rxprocessing.Cost;
                command.Parameters.Add("@Fee", SqlDbType.VarChar).Value = _Rxprocessing.Fee;
                command.Parameters.Add("@total", SqlDbType.VarChar).Value = _Rxprocessing.total;
                command.Parameters.Add("@Copay", SqlDbType.VarChar).Value = _Rxprocessing.Copay;
                command.Parameters.Add("@Basic_of_cost", SqlDbType.VarChar).Value = _Rxprocessing.Basic_of_cost;
                command.Parameters.Add("@U_C_Charges", SqlDbType.VarChar).Value = _Rxprocessing.U_C_Charges;

                // Refill_Exp_Date is text bound to a DateTime parameter and parsed only when the
                // command executes.
                command.Parameters.Add("@Refill_Exp_Date", SqlDbType.DateTime).Value = _Rxprocessing.Refill_Exp_Date;
                command.Parameters.Add("@Refills", SqlDbType.VarChar).Value = _Rxprocessing.Refills;

                command.Parameters.Add("@Sig", SqlDbType.VarChar).Value = _Rxprocessing.Sig;
                command.Parameters.Add("@Prior_Auth_Type", SqlDbType.VarChar).Value = _Rxprocessing.Prior_Auth_Type;
                command.Parameters.Add("@Prior_Auth", SqlDbType.VarChar).Value = _Rxprocessing.Prior_Auth;
                command.Parameters.Add("@Dispense_Status", SqlDbType.VarChar).Value = _Rxprocessing.Dispense_Status;
                command.Parameters.Add("@Delivery", SqlDbType.VarChar).Value = _Rxprocessing.Delivery;
                command.Parameters.Add("@Delivery_Driver", SqlDbType.VarChar).Value = _Rxprocessing.Delivery_Driver;
                command.Parameters.Add("@Other_cov_Code", SqlDbType.VarChar).Value = _Rxprocessing.Other_cov_Code;
                command.Parameters.Add("@Ad", SqlDbType.VarChar).Value = _Rxprocessing.Ad;
                command.Parameters.Add("@Lbls", SqlDbType.VarChar).Value = _Rxprocessing.Lbls;
                command.Parameters.Add("@Rx_Origin", SqlDbType.VarChar).Value = _Rxprocessing.Rx_Origin;
                command.Parameters.Add("@Rx_Override", SqlDbType.VarChar).Value = _Rxprocessing.Rx_Override;
                command.Parameters.Add("@RxStatus", SqlDbType.VarChar).Value = _Rxprocessing.RxStatus;
                command.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Rxprocessing.Status;
                command.Parameters.Add("@LongRemark", SqlDbType.VarChar).Value = _Rxprocessing.LongRemark;
                // These two are the only true DateTime values sent. They hold the construction
                // time unless the caller replaced them.
                command.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _Rxprocessing.CreatedDate;
                command.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _Rxprocessing.ModifiedDate;
                command.Parameters.Add("@RefillRxId", SqlDbType.VarChar).Value = _Rxprocessing.RefillRxId;
                // @Remark repeats LongRemark, so any change to how remarks are stored must keep
                // both parameters in step.
                command.Parameters.Add("@Remark", SqlDbType.VarChar).Value = _Rxprocessing.LongRemark;
                command.Parameters.Add("@Fill_Date", SqlDbType.DateTime).Value = _Rxprocessing.Fill_Date;
                command.Parameters.Add("@Due_Date", SqlDbType.DateTime).Value = _Rxprocessing.Due_Date;
                command.Parameters.Add("@Days", SqlDbType.VarChar).Value = _Rxprocessing.Days;
                command.Parameters.Add("@Written_Date", SqlDbType.DateTime).Value = _Rxprocessing.Written_Date;

                command.Parameters.Add("@IsWorkmen", SqlDbType.VarChar).Value = _Rxprocessing.IsWorkmen;
                command.Parameters.Add("@Tech", SqlDbType.VarChar).Value = _Rxprocessing.Tech;
                // A null ScanRxImage follows the same null rule as the strings above, so @ScanRx
                // then gets no value.
                command.Parameters.Add("@ScanRx", SqlDbType.Image).Value = _Rxprocessing.ScanRxImage;
                command.Parameters.Add("@Rph", SqlDbType.VarChar).Value = _Rxprocessing.Rph;

                command.Parameters.Add("@func", SqlDbType.VarChar).Value = _Rxprocessing.Function;
                command.Parameters.Add("@CreatedBy", SqlDbType.VarChar).Value = _Rxprocessing.CreatedBy;
                command.Parameters.Add("@ModifiedBy", SqlDbType.VarChar).Value = _Rxprocessing.ModifiedBy;
                command.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                command.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;



                // These are read from the backing fields, not the properties. Since each property
                // only wraps its field, both give the same value.
                command.Parameters.Add("@IsPRN", SqlDbType.VarChar).Value = _Rxprocessing._IsPRN;
                command.Parameters.Add("@IsTreatment", SqlDbType.VarChar).Value = _Rxprocessing._IsTreatment;

                command.Parameters.Add("@Timings", SqlDbType.VarChar).Value = _Rxprocessing._Timings;

                command.Parameters.Add("@formType", SqlDbType.VarChar).Value = _Rxprocessing._formType;

                // DiscontinueDate is text parsed into DateTime at execution, like the other date
                // strings.
                command.Parameters.Add("@DiscontinueDate", SqlDbType.DateTime).Value = _Rxprocessing._discontinueDate;


                // Always sent, 0 by default, because an int field is never null.
                command.Parameters.Add("@DAW", SqlDbType.Int).Value = _Rxprocessing._DAW;



                command.Parameters.Add("@Signature", SqlDbType.VarChar).Value = _Rxprocessing._Signature;
                command.Parameters.Add("@EKey", SqlDbType.VarChar).Value = _Rxprocessing._EKey;

                // The ControlTriplicate property goes out under the shorter name @Triplicate.
                command.Parameters.Add("@Triplicate", SqlDbType.VarChar).Value = _Rxprocessing.ControlTriplicate;


                // IntermediateAuth is sent under the name @IntermediateAuthID, with its type id
                // right after it.
                command.Parameters.Add("@IntermediateAuthID", SqlDbType.VarChar).Value = _Rxprocessing.IntermediateAuth;
                command.Parameters.Add("@IntermediateAuthTypeID", SqlDbType.VarChar).Value = _Rxprocessing.IntermediateAuthTypeID;
                command.Parameters.Add("@PrintOnMAR", SqlDbType.VarChar).Value = _Rxprocessing.PrintOnMAR;

                // Only this overload and RefillProcess send the transfer pair; the overload
                // without recid does not.
                command.Parameters.Add("@TransferredID", SqlDbType.VarChar).Value = _Rxprocessing.TransferId;
                command.Parameters.Add("@TransferredStatus", SqlDbType.VarChar).Value = _Rxprocessing.TransferredStatus;

                string _strGetValue = "";

                // The table's first cell is read as the new record id.
                DataTable objDatatable = DB.GetData(command);
                try
                {

                    // For example, a first cell of 88 sets recid to 88. A cell holding non-numeric
                    // text throws FormatException, and that exception, not a code string, reaches
                    // the caller.
                    recid = Convert.ToInt64(objDatatable.Rows[0][0]);
                }
                catch (Exception Ex)
                {
                    throw Ex;
                }

                finally
                {
                    // Uses the same code mapping as RefillProcess. Because it sits in finally, it
                    // also runs when reading recid threw, but its result is then discarded along
                    // with the return.
                    if ((command.Parameters["@ErrorCode"].Value.ToString()) == "12345")
                    {
                        _strGetValue = Result.SUCCESS.ToString();
                    }
                    else if ((command.Parameters["@ErrorCode"].Value.ToString()) == "12381")
                    {
                        _strGetValue = Result.RECORD_EXIST.ToString();
                    }
                    else
                    {
                        _strGetValue = command.Parameters["@ErrorCode"].Value.ToString();
                    }
                }

                return _strGetValue;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion Process
        /// <summary>
        /// Function for process tbl_Prescription while Prescription save,update,delete.
        /// </summary>
        #region Process
        public string Process(Rxprocessing _Rxprocessing)
        {
            // Sends the same columns as the recid overload except @UserID, @TransferredID and
            // @TransferredStatus. It then returns DB.Process's string and reads no record id.
            // UpdateRxTransfered and UpdaterSignature go through this overload.
            try
            {
                SqlCommand command = DBAccess.GetCommand(_Rxprocessing.Procedure);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Rxprocessing.RecordID;
                command.Parameters.Add("@RxID", SqlDbType.VarChar).Value = _Rxprocessing.RxID;
                command.Parameters.Add("@PatientID", SqlDbType.VarChar).Value = _Rxprocessing.PatientID;
                command.Parameters.Add("@InsurancePlanId", SqlDbType.VarChar).Value = _Rxprocessing.InsurancePlanId;
                command.Parameters.Add("@PrescriberId", SqlDbType.VarChar).Value = _Rxprocessing.PrescriberId;
                command.Parameters.Add("@DrugId", SqlDbType.VarChar).Value = _Rxprocessing.DrugId;
                command.Parameters.Add("@Orderedqty", SqlDbType.VarChar).Value = _Rxprocessing.Orderedqty;
                command.Parameters.Add("@QtyFilled", SqlDbType.VarChar).Value = _Rxprocessing.QtyFilled;
                command.Parameters.Add("@Cost", SqlDbType.VarChar).Value = _Rxprocessing.Cost;
                command.Parameters.Add("@Fee", SqlDbType.VarChar).Value = _Rxprocessing.Fee;
                command.Parameters.Add("@total", SqlDbType.VarChar).Value = _Rxprocessing.total;
                command.Parameters.Add("@Copay", SqlDbType.VarChar).Value = _Rxprocessing.Copay;
                command.Parameters.Add("@Basic_of_cost", SqlDbType.VarChar).Value = _Rxprocessing.Basic_of_cost;
                command.Parameters.Add("@U_C_Charges", SqlDbType.VarChar).Value = _Rxprocessing.U_C_Charges;

                command.Parameters.Add("@Refill_Exp_Date", SqlDbType.DateTime).Value = _Rxprocessing.Refill_Exp_Date;
                command.Parameters.Add("@Refills", SqlDbType.VarChar).Value = _Rxprocessing.Refills;

                command.Parameters.Add("@Sig", SqlDbType.VarChar).Value = _Rxprocessing.Sig;
                command.Parameters.Add("@Prior_Auth_Type", SqlDbType.VarChar).Value = _Rxprocessing.Prior_Auth_Type;
                command.Parameters.Add("@Prior_Auth", SqlDbType.VarChar).Value = _Rxprocessing.Prior_Auth;
                command.Parameters.Add("@Dispense_Status", SqlDbType.VarChar).Value = _Rxprocessing.Dispense_Status;
                command.Parameters.Add("@Delivery", SqlDbType.VarChar).Value = _Rxprocessing.Delivery;
                command.Parameters.Add("@Delivery_Driver", SqlDbType.VarChar).Value = _Rxprocessing.Delivery_Driver;
                command.Parameters.Add("@Other_cov_Code", SqlDbType.VarChar).Value = _Rxprocessing.Other_cov_Code;
                command.Parameters.Add("@Ad", SqlDbType.VarChar).Value = _Rxprocessing.Ad;
                command.Parameters.Add("@Lbls", SqlDbType.VarChar).Value = _Rxprocessing.Lbls;
                command.Parameters.Add("@Rx_Origin", SqlDbType.VarChar).Value = _Rxprocessing.Rx_Origin;
                command.Parameters.Add("@Rx_Override", SqlDbType.VarChar).Value = _Rxprocessing.Rx_Override;
                command.Parameters.Add("@RxStatus", SqlDbType.VarChar).Value = _Rxprocessing.RxStatus;
                command.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Rxprocessing.Status;
                command.Parameters.Add("@LongRemark", SqlDbType.VarChar).Value = _Rxprocessing.LongRemark;
                command.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _Rxprocessing.CreatedDate;
                command.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _Rxprocessing.ModifiedDate;
                command.Parameters.Add("@RefillRxId", SqlDbType.VarChar).Value = _Rxprocessing.RefillRxId;
                command.Parameters.Add("@Remark", SqlDbType.VarChar).Value = _Rxprocessing.LongRemark;
                command.Parameters.Add("@Fill_Date", SqlDbType.DateTime).Value = _Rxprocessing.Fill_Date;
                command.Parameters.Add("@Due_Date", SqlDbType.DateTime).Value = _Rxprocessing.Due_Date;
                command.Parameters.Add("@Days", SqlDbType.VarChar).Value = _Rxprocessing.Days;
                command.Parameters.Add("@Written_Date", SqlDbType.DateTime).Value = _Rxprocessing.Written_Date;

                command.Parameters.Add("@IsWorkmen", SqlDbType.VarChar).Value = _Rxprocessing.IsWorkmen;
                command.Parameters.Add("@Tech", SqlDbType.VarChar).Value = _Rxprocessing.Tech;
                command.Parameters.Add("@ScanRx", SqlDbType.Image).Value = _Rxprocessing.ScanRxImage;
                command.Parameters.Add("@Rph", SqlDbType.VarChar).Value = _Rxprocessing.Rph;

                command.Parameters.Add("@func", SqlDbType.VarChar).Value = _Rxprocessing.Function;
                command.Parameters.Add("@CreatedBy", SqlDbType.VarChar).Value = _Rxprocessing.CreatedBy;
                command.Parameters.Add("@ModifiedBy", SqlDbType.VarChar).Value = _Rxprocessing.ModifiedBy;
                command.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                // @ErrorCode is attached as an output, but how it becomes the returned string is
                // decided inside DB.Process.
                command.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;

                command.Parameters.Add("@IsPRN", SqlDbType.VarChar).Value = _Rxprocessing._IsPRN;
                command.Parameters.Add("@IsTreatment", SqlDbType.VarChar).Value = _Rxprocessing._IsTreatment;
                command.Parameters.Add("@Timings", SqlDbType.VarChar).Value = _Rxprocessing._Timings;
                command.Parameters.Add("@formType", SqlDbType.VarChar).Value = _Rxprocessing._formType;
                command.Parameters.Add("@DiscontinueDate", SqlDbType.DateTime).Value = _Rxprocessing._discontinueDate;
                command.Parameters.Add("@DAW", SqlDbType.Int).Value = _Rxprocessing._DAW;
                command.Parameters.Add("@Signature", SqlDbType.VarChar).Value = _Rxprocessing._Signature;
                command.Parameters.Add("@EKey", SqlDbType.VarChar).Value = _Rxprocessing._EKey;
                command.Parameters.Add("@Triplicate", SqlDbType.VarChar).Value = _Rxprocessing.ControlTriplicate;


                command.Parameters.Add("@IntermediateAuthID", SqlDbType.VarChar).Value = _Rxprocessing.IntermediateAuth;
                command.Parameters.Add("@IntermediateAuthTypeID", SqlDbType.VarChar).Value = _Rxprocessing.IntermediateAuthTypeID;
                command.Parameters.Add("@PrintOnMAR", SqlDbType.VarChar).Value = _Rxprocessing.PrintOnMAR;


                // No table is read here, so an empty result cannot throw the way it can in the
                // recid overload.
                return DB.Process(command);

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion Process
        /// <summary>
        /// Function for process tbl_Prescription Merge While Merge Patient
        /// </summary>
        #region MergeProcess
        public string MergeProcess(Rxprocessing _Rxprocessing)
        {
            // Sends only PatientID, @value, the modification stamp, the user and @func.
            // MergePatient sets the procedure and function first, and the caller must have filled
            // PatientID and value.
            try
            {

                SqlCommand command = DBAccess.GetCommand(_Rxprocessing.Procedure);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@PatientID", SqlDbType.VarChar).Value = _Rxprocessing.PatientID;
                // @value comes from the lower-case value property, which is backed by the public
                // _value field.
                command.Parameters.Add("@value", SqlDbType.VarChar).Value = _Rxprocessing.value;
                command.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _Rxprocessing.ModifiedDate;
                command.Parameters.Add("@func", SqlDbType.VarChar).Value = _Rxprocessing.Function;
                command.Parameters.Add("@ModifiedBy", SqlDbType.VarChar).Value = _Rxprocessing.ModifiedBy;
                command.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                command.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                return DB.Process(command);

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion MergeProcess

        /// <summary>
        /// Function for process tbl_Prescription_Prescriber Merge While Merge Prescriber
        /// </summary>
        #region MergePresProcess
        public string MergePresProcess(Rxprocessing _Rxprocessing)
        {
            // Mirrors MergeProcess but sends PrescriberId as @PrescriberID instead of the patient
            // id. MergePrescriber routes here with RXP_MergePrescriber.
            try
            {

                SqlCommand command = DBAccess.GetCommand(_Rxprocessing.Procedure);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@PrescriberID", SqlDbType.VarChar).Value = _Rxprocessing.PrescriberId;
                command.Parameters.Add("@value", SqlDbType.VarChar).Value = _Rxprocessing.value;
                command.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _Rxprocessing.ModifiedDate;
                command.Parameters.Add("@func", SqlDbType.VarChar).Value = _Rxprocessing.Function;
                command.Parameters.Add("@ModifiedBy", SqlDbType.VarChar).Value = _Rxprocessing.ModifiedBy;
                command.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                command.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;


                return DB.Process(command);

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion MergePresProcess

        /// <summary>
        /// Function for process tbl_Prescription to Update the Prescription record for only FormType
        /// </summary>
        /// <param name="records"></param>
        #region UpdateFormTypes
        public string UpdateFormTypes(string records)
        {
            // Unlike the other builders, this one works on its own instance. It overwrites this
            // object's Procedure and Function, which stay changed afterwards, and sends this
            // object's FormType, so set FormType before calling.
            Procedure = "RXP_Process";
            Function = "Process.UpdateFormType";

            try
            {

                SqlCommand command = DBAccess.GetCommand(Procedure);
                command.CommandType = CommandType.StoredProcedure;
                // records is passed as one VarChar value; how several records are packed into it
                // is for the procedure to parse.
                command.Parameters.Add("@records", SqlDbType.VarChar).Value = records;

                command.Parameters.Add("@formType", SqlDbType.VarChar).Value = FormType;

                command.Parameters.Add("@func", SqlDbType.VarChar).Value = Function;

                command.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                command.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                return DB.Process(command);

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion UpdateFormTypes

        
        /// <summary>
        /// Function for process tbl_Prescription to Update the Dispense Status, Delivery and Delivery Driver
        /// </summary>
        #region ProcessToUpdaterDisStatus
        public string ProcessToUpdaterDisStatus(Rxprocessing _Rxprocessing)
        {
            // UpdaterDisStatus, UpdaterDelivery, UpdaterDelDriver and UpdaterDelGroup all route
            // here. They send these same columns and differ only in @func, so each branch receives
            // dispense status, delivery and driver together.
            try
            {

                SqlCommand command = DBAccess.GetCommand(_Rxprocessing.Procedure);
                command.CommandType = CommandType.StoredProcedure;
                // RecordID selects the row; being a long, it is sent as 0 if the caller never set
                // it.
                command.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Rxprocessing.RecordID;
               
                command.Parameters.Add("@Dispense_Status", SqlDbType.VarChar).Value = _Rxprocessing.Dispense_Status;
                command.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Rxprocessing.Status;
                command.Parameters.Add("@Delivery", SqlDbType.VarChar).Value = _Rxprocessing.Delivery;
                command.Parameters.Add("@Delivery_Driver", SqlDbType.VarChar).Value = _Rxprocessing.Delivery_Driver;
                command.Parameters.Add("@LongRemark", SqlDbType.VarChar).Value = _Rxprocessing.LongRemark;
                command.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _Rxprocessing.CreatedDate;
                command.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _Rxprocessing.ModifiedDate;
                command.Parameters.Add("@RefillRxId", SqlDbType.VarChar).Value = _Rxprocessing.RefillRxId;
               
                command.Parameters.Add("@func", SqlDbType.VarChar).Value = _Rxprocessing.Function;

                command.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                command.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                return DB.Process(command);

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion ProcessToUpdaterDisStatus

        #region TransferRx

        public string TransferRx(Rxprocessing objRxprocessing,out long recid)
        {
            // Writes RXP_Process and ProcessRefill.Transfer onto the passed object, then uses the
            // recid overload of Process. The full column set plus the transfer pair goes out, and
            // the new id returns through recid.
            recid = 0;
            try
            {
                objRxprocessing.Procedure = "RXP_Process";
                objRxprocessing.Function = "ProcessRefill.Transfer";

                // recid is passed on as out, so Process overwrites the 0 just set. The code string
                // is returned unchanged.
                return Process(objRxprocessing, out recid);


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion TransferRx

        #region UpdateRxTransfered

        public string UpdateRxTransfered(Rxprocessing objRxprocessing)
        {
            // Uses the same @func as TransferRx but through the overload without recid. No record
            // id is read back, and the transfer pair is not among the parameters sent.
            try
            {
                objRxprocessing.Procedure = "RXP_Process";
                objRxprocessing.Function = "ProcessRefill.Transfer";

                return Process(objRxprocessing);


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion UpdateRxTransfered

        /// <summary> 
        /// Function for Get the tbl_Prescription record
        /// </summary>
        #region ListofAllRx
        public DataTable ListofAllRx()
        {
            try
            {

                // Creating a new DB for each read keeps Procedure, Function and argument values
                // from carrying over between calls. In most reads here, the ProcessValue number
                // matches how many argument fields are set.
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.ListofAllRx";
                // Only the first table of the returned DataSet is handed back. If the procedure
                // returns no result set, Tables[0] throws rather than giving an empty table.
                return objDB.ProcessValue0().Tables[0];



            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion ListofAllRx

        /// <summary> 
        /// Function for Get the tbl_Prescription record
        /// </summary>
        #region ListofAllRx
        public DataTable Search(string rx)
        {
            // The search text goes as argument1 to the Process.SearchRx branch; how it matches
            // rows is decided there.
            try
            {

                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.SearchRx";
                objDB.argument1 = rx;
                return objDB.ProcessValue1().Tables[0];



            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion ListofAllRx

        /// <summary> 
        /// Function for Get the Blank record from  tbl_Prescription record
        /// </summary>
        #region ListofBlankRx
        public DataTable ListBlank()
        {
            // Takes no arguments, so ProcessValue0 is used, and the first table is returned.
            try
            {

                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.ListBlank";
                return objDB.ProcessValue0().Tables[0];



            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion ListofBlankRx

        /// <summary> 
        /// Function for Get the Patient Rx details by ID
        /// </summary>
        #region GetAllRxOfID
        public DataTable GetAllRxOfID(Int64 record)
        {
            // Passes the id as an Int64 in argument1, where several other reads pass strings.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetAllRxOfID";
                objDB.argument1 = record;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetAllRxOfID




        /// <summary> 
        /// Function for Get the Paid details of an Rx by ID and insurance plan
        /// </summary>
        #region Get Paid Details
        public DataTable GetPaidDetails(Int64 record,string insuranceplanid)
        {
            // Two values, the record id in argument1 and the plan id in argument2, so
            // ProcessValue2 is used. Their positions must stay in this order.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetPaidDetails";
                objDB.argument1 = record;
                objDB.argument2 = insuranceplanid;
                
              
              
              
              
                return objDB.ProcessValue2().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion Get Paid Details


        #region GetDueAmt
        public DataTable GetDueAmt(string rxno)
        {
            // The Rx number is passed as text to the Process.GetDueAmt branch, and the first table
            // is returned.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetDueAmt";
                objDB.argument1 = rxno;

               return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetDueAmt






        #region GetRxOfPatient
        public DataTable GetRxOfPatient(Int64 PatientID)
        {
            // Takes the patient id as an Int64. GetData below takes it as a string and calls a
            // different branch.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetRxOfPatient";
                objDB.argument1 = PatientID;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetRxOfPatient

        #region GetData

        public DataTable GetData(string PatientID)
        {
            // Sends the patient id text to Process.GetData on the same procedure that
            // GetRxOfPatient uses.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetData";
                objDB.argument1 = PatientID;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetData

        #region ProcessGetRxNo
        public string ProcessGetRxNo(Rxprocessing _Rxprocessing, out long recid)
        {
            // Sends only @func and @ErrorCode, so the branch that GetRx selects, Process.GetRxNo,
            // runs without any Rx columns. The number comes back in the first cell.
            recid = 0;
            try
            {
                SqlCommand command = DBAccess.GetCommand(_Rxprocessing.Procedure);


                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@func", SqlDbType.VarChar).Value = _Rxprocessing.Function;
                command.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                command.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                string _strGetValue = "";

                DataTable objDatatable = DB.GetData(command);

                string rxNo = string.Empty;
                // A null table leaves rxNo empty. So does a null or empty first cell, because
                // DBNull prints as "". Both cases give recid 1. A non-null table with no rows
                // still throws on Rows[0]. Example: a first cell of "457" gives recid 457, and a
                // DBNull cell gives recid 1.
                if (objDatatable != null)
                    rxNo = objDatatable.Rows[0][0].ToString();
                else
                    rxNo = "";
                try
                {
                    if (!string.IsNullOrEmpty(rxNo))
                        recid = Convert.ToInt64(rxNo);
                    else
                        recid = 1;
                }

                catch (Exception Ex)
                {
                    throw Ex;
                }

                finally
                {
                    // The same code mapping as RefillProcess. The string depends only on
                    // @ErrorCode, so a null table still yields recid 1 together with whatever code
                    // the procedure set.
                    if ((command.Parameters["@ErrorCode"].Value.ToString()) == "12345")
                    {
                        _strGetValue = Result.SUCCESS.ToString();
                    }
                    else if ((command.Parameters["@ErrorCode"].Value.ToString()) == "12381")
                    {
                        _strGetValue = Result.RECORD_EXIST.ToString();
                    }
                    else
                    {
                        _strGetValue = command.Parameters["@ErrorCode"].Value.ToString();
                    }
                }

                return _strGetValue;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion ProcessGetRxNo

        #region Add Refill
        public string AddRefill(Rxprocessing objRxprocessing, out long recid)
        {
            // Adds a refill through RefillProcess with ProcessRefill.Add. Only the refill columns
            // listed there are sent, and the new id comes back in recid.
            recid = 0;
            try
            {
                objRxprocessing.Procedure = "RXP_Process";
                objRxprocessing.Function = "ProcessRefill.Add";

                return RefillProcess(objRxprocessing, out recid);


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion Add Refill
        #region Transfered Record
        public string TransferedOneRefill(Rxprocessing objRxprocessing, out long recid)
        {
            // Uses the same @func as TransferRx, but through RefillProcess, so only the refill
            // columns and the transfer pair are sent, not the full row.
            recid = 0;
            try
            {
                objRxprocessing.Procedure = "RXP_Process";
                objRxprocessing.Function = "ProcessRefill.Transfer";

                return RefillProcess(objRxprocessing, out  recid);


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion Transfered Record
        #region TransferedRx

        public string TransferedRx(Rxprocessing objRxprocessing, out long recid)
        {
            // Uses Process.Transfer rather than ProcessRefill.Transfer, and sends the full column
            // set through the recid overload of Process.
            recid = 0;
            try
            {
                objRxprocessing.Procedure = "RXP_Process";
                objRxprocessing.Function = "Process.Transfer";

                return Process(objRxprocessing, out recid);


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion
        #region GetRx

        public string GetRx(Rxprocessing objRxprocessing, out long recid)
        {
            // This overload returns the code string and puts the number in recid, whereas
            // GetRx(Int64) returns a table.
            recid = 0;
            try
            {
                objRxprocessing.Procedure = "RXP_Process";
                objRxprocessing.Function = "Process.GetRxNo";

                return ProcessGetRxNo(objRxprocessing, out recid);


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetRx

        /// <summary> 
        /// Function for Get the tbl_Prescription Rx No
        /// </summary>
        #region GetReillRx
        public DataTable GetReillRx(string Rxid)
        {
            // Passes the Rx id text to the Refill.GetRefillNo branch of RXP_Getdata_RX.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Refill.GetRefillNo";
                objDB.argument1 = Rxid;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetRefillRx

        #region GetPatientName
        public DataTable GetPatientName(string Rxno)
        {
            // Looks up by Rx number text through Process.GetPatientName and returns the first
            // table.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetPatientName";
                objDB.argument1 = Rxno;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetPatientName

        /// <summary> 
        /// Function for Get the tbl_Prescription record using the Record ID
        /// </summary>
        #region Get
        public DataTable GetRx(Int64 recordId)
        {
            // Reads one row set by record id through Process.GetRx; callers get an empty table or
            // a DataSet error, never null.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetRx";
                objDB.argument1 = recordId;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion Get
        #region Get
        public DataTable DispenseGetRx(Int64 recordId)
        {
            // Same kind of lookup, but through RXP_GetData with the DispenseProcess.GetRx branch
            // rather than RXP_Getdata_RX.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetData";
                objDB.Function = "DispenseProcess.GetRx";
                objDB.argument1 = recordId;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion Get

        /// <summary> 
        /// Function for Get the tbl_Prescription_Refill record using the Record ID
        /// </summary>
        #region GetRefillRx
        public DataTable GetRefillRx(Int64 recordId)
        {
            // Reads by record id through the Process.GetRefillRx branch.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetRefillRx";
                objDB.argument1 = recordId;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetRefillRx

        /// <summary> 
        /// Function for Get the Drug_Info record using the Record ID
        /// </summary>
        #region GetDrugInfo
        public DataTable  GetDrug(Int64 recordId)
        {
            // Sends the id as an Int64 to the Process.GetDrug branch and returns the first table.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetDrug";
                objDB.argument1 = recordId;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetDrugInfo

        #region GetPatient
        public DataTable GetPatient(string recordId)
        {
            // Takes the id as a string, unlike GetDrug and GetRx, which take an Int64.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetPatient";
                objDB.argument1 = recordId;
                return objDB.ProcessValue1().Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetPatient

        #region GetSigDesc
        public DataTable GetSig(string sig)
        {
            // The sig text is sent as argument1 to Process.GetSigDesc.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetSigDesc";
                objDB.argument1 = sig;
                return objDB.ProcessValue1().Tables[0];


            }
            catch(Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetSigDesc
        #region Get
        public DataTable GetDrugControlClass(string drugId)
        {
            // Sends the drug id text to the Process.GetDrugControlClass branch.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetDrugControlClass";
                objDB.argument1 = drugId;
                return objDB.ProcessValue1().Tables[0];
            }

            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion Get

        #region RxRefillCheck
        public DataTable RxRefillCheck(Int64 recordId)
        {
            // Sends the record id to Process.RxRefillCheck; what the returned table holds is
            // decided by that branch.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.RxRefillCheck";
                objDB.argument1 = recordId;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion RxRefillCheck
      
    
        /// <summary> 
        /// Function for count the Total no. of tbl_Prescription against Patient ID
        /// </summary>
        #region CountTotalRx
        public DataTable CountTotalRx(string PatientID)
        {
            // The count comes back as a table, not a number, so callers read it from its cells.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.CountOnPatientID";
                objDB.argument1 = PatientID;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion CountTotalRx

        /// <summary> 
        /// Function for Get the tbl_Prescription record using the Record ID
        /// </summary>
        #region GetID
        public DataTable GetID(Int64 recordid)
        {
            // Reads through the Patient.GetID branch of RXP_GetData and returns the first table.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetData";
                objDB.Function = "Patient.GetID";
                objDB.argument1 = recordid;
                return objDB.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion GetID

      

        /// <summary> 
        /// Function for Get the tbl_Prescription record using Fill Date
        /// </summary>
        #region SearchByFillDate
        public DataTable SearchByFillDate(DateTime dt, DateTime dt1, string strDispense)
        {
            // Three arguments: the two DateTime bounds first, then the dispense status text,
            // matching ProcessValue3.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetData";
                objDB.Function = "ByFillDate.Search";
                objDB.argument1 = dt;
                objDB.argument2 = dt1;
                objDB.argument3 = strDispense;

                return objDB.ProcessValue3().Tables[0];



            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion SearchByFillDate
        /// <summary> 
        /// Function for Get the tbl_Prescription record using Dispense Status
        /// </summary>
        #region SearchByDispenseStatus
        public DataTable SearchByDispenseStatus(string Status)
        {
            // One status text argument, sent to ByDispenseStatus.Search on RXP_GetData.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetData";
                objDB.Function = "ByDispenseStatus.Search";
                objDB.argument1 = Status;

                return objDB.ProcessValue1().Tables[0];



            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion SearchByDispenseStatus
        #region GetAllRxofPatient
        public DataTable GetAllRxofPatient(string RecordID)
        {
            // Sends the record id text to Process.GetAllRxofPatient.
            try
            {

                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetAllRxofPatient";
                objDB.argument1 = RecordID;
                return objDB.ProcessValue1().Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetAllRxofPatient
        #region DisplayProfilePatient
        /// <summary>
        /// This method is used for display the Rx based on a clicking the patient info in whole sale module
        /// </summary>
        /// <param name="RecordID"></param>
        public DataTable GetAllRxofPatientDisplayProfile(string RecordID)
        {
            // Differs from GetAllRxofPatient only in the Function name it sends.
            try
            {

                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetAllRxofPatientDisplayProfile";
                objDB.argument1 = RecordID;
                return objDB.ProcessValue1().Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion DisplayProfilePatient




        #region DisplayProfileSearchRx
        public DataSet DisplayProfileSearchRx(string rxid)
        {
            // Returns the whole DataSet, so every result set the branch produces reaches the
            // caller, not just the first.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.DisplayProfileSearchRx";
                objDB.argument1 = rxid;
                return objDB.ProcessValue1();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion Patient profile search  Rx 





        #region DisplayProfileByRxID
        public DataSet DisplayProfileByRxID(string rxid)
        {
            // Also returns the full DataSet, here from the Process.DisplayProfileByRxID branch.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.DisplayProfileByRxID";
                objDB.argument1 = rxid;
                return objDB.ProcessValue1();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion Patient profile search  Rx



        #region  Patient profile print  Rx
        public DataSet DisplayPrintProfileRx(string pid, string inid, string rxid, string fromdate, string todate)
        {
            // Patient, plan and Rx ids and both dates are all passed as text, and the whole
            // DataSet is returned.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.DisplayPrintProfileRx";
                objDB.argument1 = pid;
                objDB.argument2 = inid;
                objDB.argument3 = rxid;
                objDB.argument4 = fromdate;
                objDB.argument5 = todate;

                return objDB.ProcessValue1();



            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion Patient profile print  Rx



        #region GetRXPrintProfile
        public DataTable GetRXPrintProfile(string recordid)
        {
            // Reads one print profile by record id text and returns the first table.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.GetRXPrintProfile";
                objDB.argument1 = recordid;
                return objDB.ProcessValue1().Tables[0];

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetRXPrintProfile
        #region SearchRxHistory
        public DataTable SearchRxHistory1(string recordid)
        {
            // Calls ProcessHistory on RXP_BilledPrescriptionLog with the
            // Reporting.SearchRxHistoryReport branch. SearchRxHistory differs only in its branch
            // name.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_BilledPrescriptionLog";
                objDB.Function = "Reporting.SearchRxHistoryReport";
                objDB.argument1 = recordid;
                return objDB.ProcessHistory().Tables[0];

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion SearchRxHistory
        #region SearchRxHistory
        public DataTable SearchRxHistory(string recordid)
        {
            // Uses the same procedure and call as SearchRxHistory1, but with the
            // Reporting.SearchRxHistory branch.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_BilledPrescriptionLog";
                objDB.Function = "Reporting.SearchRxHistory";
                objDB.argument1 = recordid;
                return objDB.ProcessHistory().Tables[0];

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion SearchRxHistory
        #region SearchPaymentStatus
        public DataTable SearchPaymentStatus(string LTC,DateTime dt1, DateTime dt2)
        {
            // Sets no Function; ProcessPaymentStatus is given the procedure name plus three
            // arguments: the LTC text, then two DateTime bounds.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetPaymentStatus";
                objDB.argument1 = LTC;
                objDB.argument2 = dt1;
                objDB.argument3 = dt2;

                return objDB.ProcessPaymentStatus().Tables[0];

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion SearchPaymentStatus

        #region GetHistory
        public DataTable GetHistory(string recordid)
        {
            // Reads through RXP_GetRXHistory via ProcessHistory and returns the first table.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetRXHistory";
                objDB.Function = "Process.GetRXHistory";
                objDB.argument2 = recordid;
                return objDB.ProcessHistory().Tables[0];

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetHistory

        #region TransferRXSearchRx
        public DataTable TransferRXSearchRx(string rxid)
        {
            // Sends the Rx id text to Process.TransferRXSearchRx.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.TransferRXSearchRx";
                objDB.argument1 = rxid;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion TransferRXSearchRx

        #region GetRxOfPatientInDisp
        public DataTable GetRxOfPatientInDisp(string PatientID)
        {
            // Sends the patient id text to GetRxOfPatientInDisp.Search on RXP_GetData.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetData";
                objDB.Function = "GetRxOfPatientInDisp.Search";
                objDB.argument1 = PatientID;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetRxOfPatientInDisp

        #region MergePatient
        public string MergePatient(Rxprocessing objRxprocessing)
        {
            // Sets RXP_MergeProcess and Process.MergePatient on the passed object, then delegates
            // to MergeProcess.
            try
            {
                objRxprocessing.Procedure = "RXP_MergeProcess";
                objRxprocessing.Function = "Process.MergePatient";


                return MergeProcess(objRxprocessing);


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion MergePatient
        #region GetRxOfDrugInDisp
        public DataTable GetRxOfDrugInDisp(string PatientID)
        {
            // The parameter is named PatientID, but it is simply sent as argument1 to the
            // GetRxOfDrugInDisp.Search branch.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetData";
                objDB.Function = "GetRxOfDrugInDisp.Search";
                objDB.argument1 = PatientID;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetRxOfDrugInDisp
        #region GetRxPatientInf0InDisp
        public DataTable GetRxPatientInf0InDisp(string pName, string strDStattus)
        {
            // Two text arguments, the name and then the dispense status, matching ProcessValue2.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetData";
                objDB.Function = "GetRxPatientInf0InDisp.Search";
                objDB.argument1 = pName;
                objDB.argument2 = strDStattus;
                return objDB.ProcessValue2().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetRxPatientInf0InDisp
        #region GetRxPatientInf0List
        public DataTable GetRxPatientInf0List()
        {
            // Calls the List branch of GetRxOfDrugInDisp with no arguments.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetData";
                objDB.Function = "GetRxOfDrugInDisp.List";
                return objDB.ProcessValue0().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetRxPatientInf0List

        #region GetIDOfPatientInDisp
        public DataTable GetIDOfPatientInDisp(Int64 RecordID)
        {
            // Uses RXP_Getdata_RX, while the matching Search branch in GetRxOfPatientInDisp uses
            // RXP_GetData.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "GetRxOfPatientInDisp.GetID";
                objDB.argument1 = RecordID;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetIDOfPatientInDisp
        #region GetRxInDisp
        public DataTable GetRxInDisp(Int64 RxID)
        {
            // Sends the Int64 id to GetRxInDisp.Search and returns the first table.
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_GetData";
                objDB.Function = "GetRxInDisp.Search";
                objDB.argument1 = RxID;
                return objDB.ProcessValue1().Tables[0];


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion GetRxInDisp
        #region UpdaterDisStatus
        public string UpdaterDisStatus(Rxprocessing objRxprocessing)
        {
            // Sends through ProcessToUpdaterDisStatus with ProcessToDispStatus.Update.
            try
            {
                objRxprocessing.Procedure = "RXP_Process";
                objRxprocessing.Function = "ProcessToDispStatus.Update";

                return ProcessToUpdaterDisStatus(objRxprocessing);


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        #endregion UpdaterDisStatus
        #region UpdaterDelivery
        public string UpdaterDelivery(Rxprocessing objRxprocessing)
        {
            // Same path as UpdaterDisStatus, with ProcessToDelivery.Update as @func.
            try
            {
                objRxprocessing.Procedure = "RXP_Process";
                objRxprocessing.Function = "ProcessToDelivery.Update";

                return ProcessToUpdaterDisStatus(objRxprocessing);


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        #endregion UpdaterDelivery
        #region UpdaterSignature
        public string UpdaterSignature(Rxprocessing objRxprocessing)
        {
            try
            {
                objRxprocessing.Procedure = "RXP_Process";
                // Goes through the Process overload without recid, which sends the columns,
                // Signature and EKey from objRxprocessing.
                objRxprocessing.Function = "Process.UpdateSign";

                return Process(objRxprocessing);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        #endregion UpdaterSignature

        #region UpdaterDelDriver
        public string UpdaterDelDriver(Rxprocessing objRxprocessing)
        {
            // Same path again, with ProcessToDeliveryDrivery.Update as @func.
            try
            {
                objRxprocessing.Procedure = "RXP_Process";
                objRxprocessing.Function = "ProcessToDeliveryDrivery.Update";

                return ProcessToUpdaterDisStatus(objRxprocessing);


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        #endregion UpdaterDelDriver
        #region UpdaterDelGroup
        public string UpdaterDelGroup(Rxprocessing objRxprocessing)
        {
            // Sets the same procedure and function as UpdaterDisStatus, so the two methods send
            // identical commands.
            try
            {
                objRxprocessing.Procedure = "RXP_Process";
                objRxprocessing.Function = "ProcessToDispStatus.Update";

                return ProcessToUpdaterDisStatus(objRxprocessing);


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion UpdaterDelGroup
        #region DeliveryPresReport
        public DataTable DeliveryPresReport(string PName, string strFromDate, string strToDate,string DDriver)
        {
            // Four text arguments, name, from date, to date and driver, in that order for
            // ProcessValue4.
            try
            {

                DB objDB = new DB();
                objDB.Procedure = "RXP_DeliveryPrescription";
                objDB.Function = "Report.DeliveryPres";
                objDB.argument1 = PName;
                objDB.argument2 = strFromDate;
                objDB.argument3 = strToDate;
                objDB.argument4 = DDriver;

                return objDB.ProcessValue4().Tables[0];



            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion DeliveryPresReport

        #region MergePrescriber
        public string MergePrescriber(Rxprocessing objRxprocessing)
        {
            // Sets RXP_MergePrescriber and Process.MergePrescriber on the passed object, then
            // delegates to MergePresProcess.
            try
            {
                objRxprocessing.Procedure = "RXP_MergePrescriber";
                objRxprocessing.Function = "Process.MergePrescriber";


                return MergePresProcess(objRxprocessing);


            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion MergePrescriber

        #region AutoRefillQueue

        public DataTable AutoRefillQueue(string duedate)
        {
            // The due date is passed as text to Process.AutoRefillQueue.
            try
            {

                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_RX";
                objDB.Function = "Process.AutoRefillQueue";
                objDB.argument1 = duedate;

                return objDB.ProcessValue1().Tables[0];



            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion AutoRefillQueue


        #region TransmittedRx
        public DataTable TransmittedRx(string strStatus,string strFromDate,string strToDate )
        {
            // Three text arguments, status and then the two dates, sent to Process.TransmittedRX.
            try
            {

                DB objDB = new DB();

                objDB.Procedure = "RXP_Getdata";
                objDB.Function = "Process.TransmittedRX";
                objDB.argument1 = strStatus;
                objDB.argument2 = strFromDate;
                objDB.argument3 = strToDate;  
                return objDB.ProcessValue3().Tables[0];



            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion TransmittedRx


        #region AutoRefillQueue

        public DataTable LastFillDate(string rxno)
        {
            // Sends the Rx number text to Process.GetLastFillDate and returns the first table.
            try
            {

                DB objDB = new DB();
                objDB.Procedure = "RXP_Getdata_Rx";
                objDB.Function = "Process.GetLastFillDate";
                objDB.argument1 = rxno;
                
             
               
                return objDB.ProcessValue1().Tables[0];



            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion AutoRefillQueue

    }
}
