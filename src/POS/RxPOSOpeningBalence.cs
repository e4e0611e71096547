/*
 * Sends point-of-sale drawer amounts (opening, cash, pickup and lotto) to SQL Server stored
 * procedures and fetches report tables for receipt reprints, batches and end-of-day views. Each
 * insert method builds a SqlCommand from the Procedure of the instance passed in, replaces its
 * CommandText with a fixed procedure name, adds typed parameters and returns the bool from
 * DB.Insert_OpeningBalance. The report methods fill a new DB object with a procedure name and
 * string arguments, then return the first table of the resulting DataSet. Callers fill the
 * properties on the argument object, which need not be the instance whose method is called.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DrateFen.DAL;
using DrateFen.Utils;

namespace DrateFen.BLL.POS
{
    public class RxPOSOpeningBalence
    {

        public RxPOSOpeningBalence() { }
        #region
        int _RecordId;
        string _CreatedBy;
        /// <summary>
        /// Amounts are held as strings and sent as VarChar(50), so this class does no numeric
        /// parsing or range check on them.
        /// </summary>
        string _OpeningBalence;
        string _PickUpBalance;
        DateTime _CurrentDate;
        string _Proc;
        string _Function;
        string _Remark;

        public string CreatedBy
        {
            get { return _CreatedBy; }
            set { _CreatedBy = value; }
        }


        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public int RecordId
        {
            get { return _RecordId; }
            set { _RecordId = value; }
        }

        public string OpeningBalence
        {
            get { return _OpeningBalence; }
            set { _OpeningBalence = value; }
        }

        public string PickUpBalance
        {
            get { return _PickUpBalance; }
            set { _PickUpBalance = value; }
        }


        public DateTime CurrentDate
        {
            get { return _CurrentDate; }
            set { _CurrentDate = value; }
        }

        /// <summary>
        /// This value goes to DBAccess.GetCommand, but each insert method then overwrites
        /// CommandText with its own fixed procedure name.
        /// </summary>
        public string Procedure
        {
            get { return _Proc; }
            set { _Proc = value; }
        }
        public string Function
        {
            get { return _Function; }
            set { _Function = value; }
        }

        //Opening balance insert record
        public bool Process(RxPOSOpeningBalence _RxPOSOpeningBalence, string rphid)
        {

            try
            {

                // The argument's Procedure is used here, not this instance's. CommandText on the
                // next line replaces whatever command text came back with the command.
                SqlCommand cmd = DBAccess.GetCommand(_RxPOSOpeningBalence.Procedure);
                cmd.CommandText = "[RXP_InsertOpeningBalence]";
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add("@OpeningBalence", SqlDbType.VarChar, 50).Value = _RxPOSOpeningBalence.OpeningBalence;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar, 50).Value = _RxPOSOpeningBalence._CreatedBy;
                
                // rphid arrives as a string but the parameter is BigInt, so SqlClient converts it
                // when the command runs. A non-numeric value such as "12a" raises an error at that
                // point instead of here.
                cmd.Parameters.Add("@rphid", SqlDbType.BigInt).Value = rphid;
                // @RefID starts at 0 and is then marked Output so the procedure can write a value
                // back. Only the bool from DB.Insert_OpeningBalance is returned, so this method
                // does not pass that value on.
                cmd.Parameters.Add("@RefID", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@RefID"].Direction = ParameterDirection.Output;
                // The timestamp comes from ClsGeneral.CurrentDateTime at call time, not from the
                // CurrentDate property.
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
               

                return DB.Insert_OpeningBalance(cmd);
            }
            catch
            {
                // Any exception thrown while building or running the command becomes false, so the
                // caller gets the same result for every kind of failure.
                return false;
            }

        }

        //Cash Equivalent insert

        public bool InsertCash(RxPOSOpeningBalence _RxPOSOpeningBalence, string rphid)
        {

            try
            {

                SqlCommand cmd = DBAccess.GetCommand(_RxPOSOpeningBalence.Procedure);
                // This uses the same parameters as Process plus @Remark (VarChar 200), and the
                // amount still comes from OpeningBalence.
                cmd.CommandText = "[RXP_InsertCash]";
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add("@OpeningBalence", SqlDbType.VarChar, 50).Value = _RxPOSOpeningBalence.OpeningBalence;
                cmd.Parameters.Add("@Remark", SqlDbType.VarChar, 200).Value = _RxPOSOpeningBalence.Remark;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar, 50).Value = _RxPOSOpeningBalence._CreatedBy;

                cmd.Parameters.Add("@rphid", SqlDbType.BigInt).Value = rphid;
                cmd.Parameters.Add("@RefID", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@RefID"].Direction = ParameterDirection.Output;
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;


                return DB.Insert_OpeningBalance(cmd);
            }
            catch
            {
                return false;
            }

        }

        //Pickup Balance insert

        public bool Process1(RxPOSOpeningBalence _RxPOSOpeningBalence, string rphid)
        {

            try
            {

                SqlCommand cmd = DBAccess.GetCommand(_RxPOSOpeningBalence.Procedure);
                cmd.CommandText = "[RXP_InsertPickUpBalance]";
                cmd.CommandType = CommandType.StoredProcedure;

                // The pickup amount comes from PickUpBalance and OpeningBalence is not sent.
                // Remark is read through its backing field, which gives the same value as the
                // Remark property.
                cmd.Parameters.Add("@PickUpBalance", SqlDbType.VarChar, 50).Value = _RxPOSOpeningBalence.PickUpBalance;
                cmd.Parameters.Add("@Remark", SqlDbType.VarChar, 200).Value = _RxPOSOpeningBalence._Remark;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar, 50).Value = _RxPOSOpeningBalence._CreatedBy;

                cmd.Parameters.Add("@rphid", SqlDbType.BigInt).Value = rphid;
                cmd.Parameters.Add("@RefID", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@RefID"].Direction = ParameterDirection.Output;
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;


                return DB.Insert_OpeningBalance(cmd);
            }
            catch
            {
                return false;
            }

        }


        public bool ProcessLottoBalance(RxPOSOpeningBalence _RxPOSOpeningBalence, string rphid)
        {

            try
            {

                SqlCommand cmd = DBAccess.GetCommand(_RxPOSOpeningBalence.Procedure);
                cmd.CommandText = "[RXP_InsertLottoBalance]";
                cmd.CommandType = CommandType.StoredProcedure;

                // The lotto insert sends the same parameters, names and properties as Process1 and
                // differs only in the procedure name. A caller therefore puts the lotto amount in
                // PickUpBalance.
                cmd.Parameters.Add("@PickUpBalance", SqlDbType.VarChar, 50).Value = _RxPOSOpeningBalence.PickUpBalance;
                cmd.Parameters.Add("@Remark", SqlDbType.VarChar, 200).Value = _RxPOSOpeningBalence._Remark;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar, 50).Value = _RxPOSOpeningBalence._CreatedBy;

                cmd.Parameters.Add("@rphid", SqlDbType.BigInt).Value = rphid;
                cmd.Parameters.Add("@RefID", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@RefID"].Direction = ParameterDirection.Output;
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;


                return DB.Insert_OpeningBalance(cmd);
            }
            catch
            {
                return false;
            }

        }
        #endregion

        /// <summary>
        /// Dates and bill number pass through as strings; their format is left to the procedure.
        /// </summary>
        public DataTable GetReceiptReprint(string FromDate, string ToDate,string BillNo)
        {
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "rxp_receiptReprint";
                objDB.argument1 = FromDate;
                objDB.argument2 = ToDate;
                objDB.argument3 = BillNo;
                // Tables[0] takes the first result set. If the DataSet has no tables, the indexer
                // throws and the catch rethrows it to the caller.
                return objDB.ProcessReprint(objDB).Tables[0];
               
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }


        public DataTable GetBatchData(string FromDate, string ToDate)
        {
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "RXP_BatchReport";
                // Only the batch report sets Function; the EOD methods set it to an empty string.
                objDB.Function = "BatchReport.GetCashLedger";
                objDB.argument1 = FromDate;
                objDB.argument2 = ToDate;

                // The batch and EOD receipt reports both go through ProcessBatch, and the EOD
                // history and message reports go through ProcessEOD.
                return objDB.ProcessBatch(objDB).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        //EOD receipt data
        public DataTable GetEODReceiptData(string FromDate, string ToDate)
        {
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "POS_EODReport";
                objDB.Function = "";

                objDB.argument1 = FromDate;
                objDB.argument2 = ToDate;

                // This has the same flow as GetBatchData but with an empty Function and the
                // POS_EODReport procedure. Callers get only the first table of its result.
                return objDB.ProcessBatch(objDB).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        //this is for  eod history ,,,,, 

        public DataTable GetEODHistoryData(string FromDate, string ToDate)
        {
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "POS_EODReport_History";
                objDB.Function = "";

                objDB.argument1 = FromDate;
                objDB.argument2 = ToDate;

                // History uses ProcessEOD rather than ProcessBatch, with the same two date strings
                // as the other EOD methods.
                return objDB.ProcessEOD(objDB).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //EOD message data

        public DataTable GetEODMessageData(string FromDate, string ToDate)
        {
            try
            {
                DB objDB = new DB();
                objDB.Procedure = "POS_EODReport_Message";
                objDB.Function = "";

                objDB.argument1 = FromDate;
                objDB.argument2 = ToDate;

                // The message report follows the same ProcessEOD path as history. Only the
                // procedure name differs, and any exception reaches the caller.
                return objDB.ProcessEOD(objDB).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
