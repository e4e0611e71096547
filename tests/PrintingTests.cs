/*
 * Checks the printing classes: printer settings saved under a caller-chosen RecordID and read back
 * by id, list and search; printing log entries; PRN layouts stored per form type or as a test
 * layout; HIPAA and prescription signature deletes; and a procedure error reaching the caller as
 * SqlException. Each test writes through a class and reads back through that class or through SQL
 * via Db.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading;
using DrateFen.BLL;
using Xunit;

namespace DrateFen.Tests
{
    public class PrintingTests
    {
        [Fact]
        public void P1_P3_SavedPrinterSettingsAreReadBackByHardDriveIdListAndName()
        {
            var p = new Printing { RecordID = 4401, POSPrinter = "Epson TM-T88", RegularReceiptPrint = "2", CCReceiptPrint = "1", Status = "Active", Remark = "front" };
            Assert.Equal("12345", p.Add(p));
            Assert.Equal("front", p.GetID("4401").Rows[0]["Remark"]);
            // ChgAccReceiptPrint reads back as ChgRecPrintNo.
            p.ChgAccReceiptPrint = "3";
            p.Remark = "counter";
            Assert.Equal("12345", p.Update(p));

            DataRow row = p.GetID("4401").Rows[0];
            Assert.Equal("Epson TM-T88", row["POSPrinter"]);
            Assert.Equal("2", row["RegRecPrintNo"]);
            Assert.Equal("3", row["ChgRecPrintNo"]);
            Assert.Equal("counter", row["Remark"]);
            Assert.Contains(p.List().Rows.Cast<DataRow>(), r => (long)r["RecordID"] == 4401);
            // Search matches a fragment of the printer model, so the other model name finds
            // nothing.
            Assert.Single(p.Search("TM-T88").Rows);
            Assert.Empty(p.Search("Zebra").Rows);
        }

        [Fact]
        public void P2_RemarkAndStatusOfASettingsRowChange()
        {
            var p = new Printing { RecordID = 4402, POSPrinter = "Star", Status = "Active" };
            p.Add(p);
            p.Remark = "paper jams";
            p.UpdateRemark(p);
            p.Status = "Inactive";
            p.UpdateStatus(p);

            DataRow row = p.GetID("4402").Rows[0];
            Assert.Equal("paper jams", row["Remark"]);
            Assert.Equal("Inactive", row["Status"]);
        }

        [Fact]
        public void P4_P5_LogEntryIsListedFoundByIdAndDeleted()
        {
            var log = new PrintingLog { No = "RX-9001", PatientName = "Ann Lee", DrugName = "Amoxicillin", Type = "Label", Status = "Active", CreatedBy = "tech1" };
            Assert.Equal("12345", log.AddPrintingLog(log));
            // AddPrintingLog does not return the id, so the entry is found in the log by its No.
            DataRow row = log.PrintLog().Rows.Cast<DataRow>().Single(r => (string)r["No"] == "RX-9001");
            log.RecordId = (long)row["RecordId"];
            Assert.Equal("Ann Lee", row["PatientName"]);
            // GetRxNo returns the entry's No in its first column.
            Assert.Equal("RX-9001", log.GetRxNo(log.RecordId).Rows[0][0]);

            log.Delete(log);
            Assert.Empty(log.GetRxNo(log.RecordId).Rows);
        }

        /// <summary>
        /// Every item gets the same coordinates and the given form type; the ArrayList is what
        /// PRNSetting reads its items from.
        /// </summary>
        static ArrayList Layout(string formType, params string[] items)
        {
            var list = new ArrayList();
            foreach (string item in items)
                list.Add(new ChildPRNSetting { ItemName = item, X = "10", Y = "20", Left = "1", Top = "2", FormType = formType });
            return list;
        }

        [Fact]
        public void P6_LayoutIsReplacedPerFormTypeAndTestLayoutSeparately()
        {
            var prn = new PRNSetting { objPRNSetting = Layout("Label", "PatientName", "DrugName") };
            Assert.True(prn.InsertPRNSetting("save", "Label"));
            prn.objPRNSetting = Layout("Receipt", "Total");
            Assert.True(prn.InsertPRNSetting("save", "Receipt"));
            prn.objPRNSetting = Layout("Label", "RxNo");
            Assert.True(prn.InsertPRNSetting("save", "Label"));
            prn.objPRNSetting = Layout(null, "Sample");
            // A "test" save goes to Rx_TestPRNReport with no form type; Y, given as "20", is
            // stored as the integer 20.
            Assert.True(prn.InsertPRNSetting("test", null));

            Assert.Equal(new object[] { "RxNo" }, Db.Query("select Item from Rx_PRNSetting where FromType = 'Label'").Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal(1L, Db.Scalar("select count(*) from Rx_PRNSetting where FromType = 'Receipt'"));
            Assert.Equal(20, Db.Scalar("select Y from Rx_TestPRNReport where Item = 'Sample'"));
        }

        [Fact]
        public void P6_ItemOfAnotherTypeRollsTheLayoutBack()
        {
            var prn = new PRNSetting { objPRNSetting = Layout("Bag", "Address") };
            Assert.True(prn.InsertPRNSetting("save", "Bag"));
            prn.objPRNSetting = Layout("Bag", "Phone");
            // A plain string is not a layout item, so the save returns false and the earlier
            // Address layout is left in place, meaning its removal was rolled back.
            prn.objPRNSetting.Add("not a layout item");
            Assert.False(prn.InsertPRNSetting("save", "Bag"));
            Assert.Equal("Address", Db.Scalar("select Item from Rx_PRNSetting where FromType = 'Bag'"));
        }

        [Fact]
        public void P7_P8_HipaaSignatureIsSavedWithImageThenDeleted()
        {
            var sig = new AddHipaaSignature { RecordId = 5501, Signature = "Ann Lee", HipaaSigImage = new byte[] { 1, 2, 255 }, EKey = "k-1", HipaaRemark = "at counter" };
            Assert.Equal("12345", sig.HipaaSignature(sig));
            DataRow row = Db.Query("select * from Rx_HipaaSignature where RecordID = 5501").Rows[0];
            Assert.Equal(new byte[] { 1, 2, 255 }, row["HipaaSigImage"]);
            Assert.Equal("at counter", row["HipaaRemark"]);

            var delete = new RxSignatureDelete { RecordID = 5501 };
            Assert.Equal("12345", delete.DeleteHipaaSignature(delete));
            Assert.Empty(Db.Query("select * from Rx_HipaaSignature where RecordID = 5501").Rows);
        }

        [Fact]
        public void P8_P9_RxSignatureIsDeletedAndDispenseStatusReset()
        {
            // The prescription row is inserted directly because it is test data for the signature
            // delete.
            long rx = Convert.ToInt64(Db.Scalar("insert into tbl_Prescription (Signature, EKey, Dispense_Status) values ('J Doe', 'k-9', 'Dispensed') returning RecordID"));
            var delete = new RxSignatureDelete { RecordID = rx, ModifiedDate = new DateTime(2026, 3, 4, 10, 30, 0) };
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");   // a screen that writes 04/03/2026
            try
            {
                delete.DeleteRxSignature(delete);
            }
            finally
            {
                // The culture is restored in finally so that later tests on this thread keep
                // theirs, even if the delete throws.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            DataRow row = Db.Query("select Signature, EKey, ModifiedDate from tbl_Prescription where RecordID = @p0", rx).Rows[0];
            Assert.Equal(DBNull.Value, row["Signature"]);
            Assert.Equal(DBNull.Value, row["EKey"]);
            Assert.Equal(delete.ModifiedDate, row["ModifiedDate"]);
            // DispenseStatusUpdate sets the status back to Pending.
            delete.DispenseStatusUpdate(delete);
            Assert.Equal("Pending", Db.Scalar("select Dispense_Status from tbl_Prescription where RecordID = @p0", rx));
        }

        [Fact]
        public void ErrorRaisedInAProcedureReachesTheCallerAsSqlException()
        {
            // Function names an action the procedure does not handle; the error it raises reaches
            // the caller as SqlException carrying the procedure's message.
            var p = new Printing { Procedure = "RXP_Printing", Function = "Printing.NoSuchAction" };
            var e = Assert.Throws<SqlException>(() => p.Process(p));
            Assert.Contains("case not found", e.Message);
        }
    }
}
