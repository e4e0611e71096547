/*
 * Records and reads prescription printing-log entries through SQL Server stored procedures. A
 * PrintingLog instance serves both as the data carrier and as the caller. AddPrintingLog and
 * Delete stamp Procedure and Function onto the entry passed in, then hand it to Process, which
 * maps its properties to command parameters and runs the command through DB.Process. PrintLog and
 * GetRxNo both read from the same procedure through a DB object and return the first table of the
 * result.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Drawing.Printing;

using DrateFen.DAL;
using DrateFen.Utils;
namespace DrateFen.BLL
{
    public class PrintingLog
    {
        private string _Proc;
        public string Procedure
        {
            get { return _Proc; }
            set { _Proc = value; }
        }
        
        private string _Func;
        public string Function
        {
            get { return _Func; }
            set { _Func = value; }
        }

        private long _RecordId;
        public long RecordId
        {
            get { return _RecordId; }
            set { _RecordId = value; }

        }

        private string _PatientName;
        public string PatientName
        {
            get { return _PatientName; }
            set { _PatientName = value; }
        }

        private string _No;
        public string No
        {
            get { return _No; }
            set { _No = value; }
        }

        private string _DrugName;
        public string DrugName
        {
            get { return _DrugName; }
            set { _DrugName = value; }
        }

        private string _Type;
        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private string _Status;
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public string RxStatus = "";


        /// <summary>
        /// Both dates default to ClsGeneral.CurrentDateTime as read when the instance is
        /// constructed. An entry built early and saved later keeps its construction time unless a
        /// caller overwrites these.
        /// </summary>
        private DateTime _CreatedDate = ClsGeneral.CurrentDateTime;
        public DateTime CreatedDate
        {
            get { return _CreatedDate; }
            set { _CreatedDate = value; }
        }

        private DateTime _ModifiedDate = ClsGeneral.CurrentDateTime;
        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set { _ModifiedDate = value; }
        }

        public string CreatedBy;

        /// <summary>
        /// Builds the command from the _PrintingLog argument rather than from this instance, so the
        /// object the method is called on and the entry saved can differ. The result is whatever
        /// DB.Process returns for the command.
        /// </summary>
        public String Process(PrintingLog _PrintingLog)
        {
            try
            {

                SqlCommand cmd = DBAccess.GetCommand(_PrintingLog.Procedure);

                cmd.CommandType = CommandType.StoredProcedure;


                cmd.Parameters.Add("@RecordId", SqlDbType.BigInt).Value = _PrintingLog.RecordId;
                cmd.Parameters.Add("@No", SqlDbType.VarChar).Value = _PrintingLog.No;
                cmd.Parameters.Add("@PatientName", SqlDbType.VarChar).Value = _PrintingLog.PatientName;
                cmd.Parameters.Add("@DrugName", SqlDbType.VarChar).Value = _PrintingLog.DrugName;
                cmd.Parameters.Add("@Type", SqlDbType.VarChar).Value = _PrintingLog.Type;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _PrintingLog.Status;
                cmd.Parameters.Add("@RxStatus", SqlDbType.VarChar).Value = _PrintingLog.RxStatus;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar).Value = _PrintingLog.CreatedBy;
                cmd.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _PrintingLog.CreatedDate;
                cmd.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _PrintingLog.ModifiedDate;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _PrintingLog.Function;
                // @ErrorCode is seeded with 0 and marked as output so the procedure can report
                // back. Process itself never reads it afterwards.
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;

                // Only RXP_PrintingLog receives the extra @Currentdate parameter. AddPrintingLog
                // and Delete both use that procedure, so both send it, while any other Procedure
                // value omits it.
                if (_PrintingLog.Procedure == "RXP_PrintingLog")
                {
                    cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                }

                return DB.Process(cmd);

            }
            catch (Exception ErrorDetail)
            {
                throw ErrorDetail;
            }
        }

        /// <summary>
        /// Calls ProcessValue0 with no argument. It shares RXP_GetDataPrintingLog with GetRxNo and
        /// differs from it only in the Function tag and the missing argument.
        /// </summary>
        public DataTable PrintLog()
        {
            try
            {
                DB objDB = new DB();

                objDB.Procedure = "RXP_GetDataPrintingLog";
                objDB.Function = "PrintingLog.PrintingLog";
                return objDB.ProcessValue0().Tables[0];
            }
            catch (Exception ErrorDetail)
            {
                throw ErrorDetail;
            }
        }
        /// <summary>
        /// Passes recid through argument1 and calls ProcessValue1, tagged PrintingLog.GetRxNo,
        /// against the same read procedure as PrintLog.
        /// </summary>
        public DataTable GetRxNo(long recid)
        {
            try
            {
                DB objDB = new DB();

                objDB.Procedure = "RXP_GetDataPrintingLog";
                objDB.Function = "PrintingLog.GetRxNo";
                objDB.argument1 = recid;
                return objDB.ProcessValue1().Tables[0];
            }
            catch (Exception ErrorDetail)
            {
                throw ErrorDetail;
            }
        }

        /// <summary>
        /// Save a new printing log entry at Database.
        /// </summary>
        public string AddPrintingLog(PrintingLog objPrintingLog)
        {
            try
            {
                // This sets Procedure and Function on the caller's object itself. Add and Delete
                // send the same procedure and differ only in the @func value.
                objPrintingLog.Procedure = "RXP_PrintingLog";
                objPrintingLog.Function = "PrintingLog.Add";
                return Process(objPrintingLog);
            }
            catch (Exception ErrorDetail)
            {
                throw ErrorDetail;
            }
        }

        public string Delete(PrintingLog objPrintingLog)
        {
            try
            {
                objPrintingLog.Procedure = "RXP_PrintingLog";
                objPrintingLog.Function = "PrintingLog.Delete";
                return Process(objPrintingLog);
            }
            catch (Exception ErrorDetail)
            {
                throw ErrorDetail;
            }
        }
    }
}
