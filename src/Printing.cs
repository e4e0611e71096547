/*
 * Stores and fetches per-workstation printer settings. Add, Update, UpdateRemark and UpdateStatus
 * all set the same procedure name, stamp a distinct Function string on the given object and pass
 * it to Process. Process maps the object's fields to parameters and runs it through DB.Process.
 * GetID, List and Search instead set up a DB object with zero or one positional argument and
 * return the first table of the result. Because all four writes target one procedure, the @func
 * string is what tells them apart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DrateFen.DAL;

namespace DrateFen.BLL
{
    /// <summary>
    /// Holds one workstation's printer settings. Only the POS printer, the five receipt copy counts,
    /// Remark and Status are sent to the database by Process.
    /// </summary>
    public class Printing
    {
        #region members
        private string _Proc;
        private string _Func;
        private long _RecordID;
        private string _PrintingID;
        private string _LabelNo;
        private string _Printer_Type;

        private string _Label_Left_Margin;

        private string _DefaultPrinter;
        private string _RxLabelPrinter;
        private string _POSPrinter;
        private string _RxMARPrinter;
        private string _FaxMachine;
        private string _IsMsgPrint;
        private string _Today_Msg;
        private string _Printer_Left_Margin;
        private string _Printer_Top_Margin;

        /// <summary>
        /// The five receipt copy counts are public string fields that default to "0". A count never
        /// assigned is therefore sent as "0" rather than null.
        /// </summary>
        public string RegularReceiptPrint = "0";
        public string CCReceiptPrint = "0";
        public string ChargeAccCCRecprint = "0";
        public string ChargeAccPayRecPrint = "0";
        public string ChgAccReceiptPrint = "0";
        private string _Remark;
        private string _Status;

        /// <summary>
        /// Set when the object is built. Process does not send these, and it timestamps
        /// RXP_Printing calls with a fresh clock reading instead.
        /// </summary>
        private DateTime _CreatedDate = ClsGeneral.CurrentDateTime;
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
            set {_RecordID = value;}
        }
        
        public string DefaultPrinter
        {
            get { return _DefaultPrinter; }
            set { _DefaultPrinter = value; }
        }
        public string RxLabelPrinter
        {
            get { return _RxLabelPrinter; }
            set { _RxLabelPrinter = value; }
        }
        public string POSPrinter
        {
            get { return _POSPrinter; }
            set { _POSPrinter = value; }
        }
        public string RxMARPrinter
        {
            get { return _RxMARPrinter; }
            set { _RxMARPrinter = value; }
        }
        public string FaxMachine
        {
            get { return _FaxMachine; }
            set { _FaxMachine = value; }
        }

        public string IsMsgPrint
        {
            get { return _IsMsgPrint; }
            set { _IsMsgPrint = value; }
        }

        public string Label_Left_Margin
        {
            get { return _Label_Left_Margin; }
            set { _Label_Left_Margin = value; }
        }

        public string LabelNo
        {
            get { return _LabelNo; }
            set { _LabelNo = value; }
        }

        public string Printer_Left_Margin
        {
            get { return _Printer_Left_Margin; }
            set { _Printer_Left_Margin = value; }
        }

        public string Printer_Top_Margin
        {
            get { return _Printer_Top_Margin; }
            set { _Printer_Top_Margin = value; }
        }

        public string Printer_Type
        {
            get { return _Printer_Type; }
            set { _Printer_Type = value; }
        }

        public string PrintingID
        {
            get { return _PrintingID; }
            set { _PrintingID = value; }
        }

        public string Today_Msg
        {
            get { return _Today_Msg; }
            set { _Today_Msg = value; }
        }
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        public string DefaultPrinterTray
        {
            get { return _DefaultPrinterTray; }
            set { _DefaultPrinterTray = value; }
        }
        public string LabelPrinterTray
        {
            get { return _LabelPrinterTray; }
            set { _LabelPrinterTray = value; }
        }
        public string MARPrinterTray
        {
            get { return _MARPrinterTray; }
            set { _MARPrinterTray = value; }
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
        private string _DefaultPrinterTray;
        private string _LabelPrinterTray;
        private string _MARPrinterTray;
        #endregion

        /// <summary>
        /// runs the printing procedure with this record
        /// </summary>
        /// <param name="_Printing"></param>
        /// <returns></returns>
        public string Process(Printing _Printing)
        {
            try
            {
                // Procedure must be set first, because DBAccess.GetCommand builds the command from
                // that name. Margins, trays, label, fax and message fields are not sent.
                SqlCommand cmd = DBAccess.GetCommand(_Printing.Procedure);
                cmd.CommandType = CommandType.StoredProcedure;
                // The parameter names differ from some field names (@RegRecPrintNo carries
                // RegularReceiptPrint, @ChgRecPrintNo carries ChgAccReceiptPrint), so renaming a
                // field does not change what the procedure receives.
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Printing.RecordID;
                cmd.Parameters.Add("@POSPrinter", SqlDbType.VarChar).Value = _Printing.POSPrinter;
                cmd.Parameters.Add("@RegRecPrintNo", SqlDbType.VarChar).Value = _Printing.RegularReceiptPrint;
                cmd.Parameters.Add("@CCRecPrintNo", SqlDbType.VarChar).Value = _Printing.CCReceiptPrint;
                cmd.Parameters.Add("@ChargeAccCCRecprint", SqlDbType.VarChar).Value = _Printing.ChargeAccCCRecprint;
                cmd.Parameters.Add("@ChargeAccPayRecPrint", SqlDbType.VarChar).Value = _Printing.ChargeAccPayRecPrint;                      
                cmd.Parameters.Add("@ChgRecPrintNo", SqlDbType.VarChar).Value = _Printing.ChgAccReceiptPrint;                
                cmd.Parameters.Add("@Remark", SqlDbType.VarChar).Value = _Printing.Remark;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Printing.Status;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Printing.Function;
                // @ErrorCode starts at 0 and is an output, so the procedure can write a status
                // code back.
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;

                // @Currentdate is added only for RXP_Printing. All four wrappers set that name, so
                // it is always present through them, but a direct call with another Procedure
                // omits it.
                if (_Printing.Procedure == "RXP_Printing")
                {
                    cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                }
                return DB.Process(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Like the other wrappers, this overwrites Procedure and Function on the caller's object,
        /// and those values stay after the call.
        /// </summary>
        public string Add(Printing objPrinting)
        {
            try
            {
                objPrinting.Procedure = "RXP_Printing";
                objPrinting.Function = "POSPrinting.Add";
                return Process(objPrinting);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string Update(Printing objPrinting)
        {
            try
            {
                objPrinting.Procedure = "RXP_Printing";
                objPrinting.Function = "POSPrinting.Update";
                return Process(objPrinting);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Shares the procedure and parameter set with Add and Update. Only the function string
        /// differs, and it is sent exactly as written, including its casing.
        /// </summary>
        public string UpdateRemark(Printing objPrinting)
        {
            try
            {
                objPrinting.Procedure = "RXP_Printing";
                objPrinting.Function = "Printing.UpdateRemark";
                return Process(objPrinting);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public string UpdateStatus(Printing objPrinting)
        {
            try
            {
                objPrinting.Procedure = "RXP_Printing";
                objPrinting.Function = "Printing.Updatestatus";
                return Process(objPrinting);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Looks up settings by the given hard drive id string. If the result holds no tables,
        /// indexing Tables[0] throws IndexOutOfRangeException.
        /// </summary>
        public DataTable GetID(string harddriveid)
        {
            try
            {
                DB obj = new DB();
                obj.Procedure = "RXP_GetData";
                obj.Function = "Printing.GetID";
                obj.argument1 = harddriveid;
                return obj.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Calls ProcessValue0 with no arguments and returns the first table.
        /// </summary>
        public DataTable List()
        {
            try
            {
                DB obj = new DB();
                obj.Procedure = "RXP_GetData";
                obj.Function = "Printing.List";
                return obj.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Passes pname as the only positional argument and returns the first table of the result.
        /// </summary>
        public DataTable Search(string pname)
        {
            try
            {
                DB obj = new DB();
                obj.Procedure = "RXP_GetData";
                obj.Function = "Printing.Search";
                obj.argument1 = pname;
                return obj.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
    }
}
