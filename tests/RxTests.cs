/*
 * Provides the data helpers that both test classes use, and tests entry, numbering, updates,
 * deletes, lookups and refills of single Rx records through Rxprocessing. Patients, prescribers
 * and drugs are inserted straight into their tables with Db. An Rx is entered through
 * Rxprocessing.Process the way the entry screen does, after asking GetRx for the next Rx number.
 * The tests then read the rows back with the query methods and compare columns or RecordID lists.
 * The helpers are internal so that RxQueueTests can call them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DrateFen.BLL;
using DrateFen.DAL;
using Xunit;

namespace DrateFen.Tests
{
    public class RxTests
    {
        static readonly DateTime today = DateTime.Today;

        // Patients, prescribers, plans and drugs are kept by other programs: test data here.
        internal static long Patient(string first, string last) =>
            Convert.ToInt64(Db.Scalar("insert into Rx_Patient (FirstName, LastName) values (@p0, @p1) returning RecordID", first, last));
        /// <summary>
        /// Every prescriber is given the first name 'Dr'; only the last name varies.
        /// </summary>
        internal static long Prescriber(string last) =>
            Convert.ToInt64(Db.Scalar("insert into Rx_Prescriber (FirstName, LastName) values ('Dr', @p0) returning RecordID", last));
        /// <summary>
        /// The drug name also fills NDC_ProductID. The control class is empty unless one is given.
        /// </summary>
        internal static long Drug(string name, string controlClass = "") =>
            Convert.ToInt64(Db.Scalar("insert into Rx_Drug (Drug_Name, NDC_ProductID, Control_Class) values (@p0, @p0, @p1) returning RecordID", name, controlClass));

        // Enters a new Rx under the next Rx no., as the Rx entry screen does.
        internal static long Enter(long patient, long drug, long prescriber, string refills = "2", DateTime? fill = null, string plan = null)
        {
            // The out value of this GetRx overload is the next free Rx number, and the test
            // requires SUCCESS before using it.
            var rx = new Rxprocessing();
            long next;
            Assert.Equal("SUCCESS", rx.GetRx(rx, out next));
            // Due_Date is thirty days after the fill date. An Rx filled forty days ago, as in X5,
            // therefore falls due ten days before today.
            rx = new Rxprocessing { Procedure = "RXP_Process", Function = "Process.Add", RxID = next.ToString(), PatientID = patient.ToString(),
                                    DrugId = drug.ToString(), PrescriberId = prescriber.ToString(), InsurancePlanId = plan, QtyFilled = "30", total = "45.00",
                                    Refills = refills, Sig = "1T BID", Dispense_Status = "Pending",
                                    Fill_Date = (fill ?? today).ToString(), Due_Date = (fill ?? today).AddDays(30).ToString(), ScanRxImage = new byte[] { 0x49, 0x49, 0x2A } };
            long id;
            // The out value is the RecordID of the new row, which every test then uses to find it.
            Assert.Equal("SUCCESS", rx.Process(rx, out id));
            return id;
        }

        /// <summary>
        /// Casts RxID to long, so the number can be compared and incremented as in X1.
        /// </summary>
        static long RxNo(long record) => (long)new Rxprocessing().GetRx(record).Rows[0]["RxID"];
        static long[] Ids(DataTable t) => t.Rows.Cast<DataRow>().Select(r => (long)r["RecordID"]).ToArray();

        [Fact]
        public void X1_RxIsEnteredUnderTheNextNumberOpenedUpdatedAndDeleted()
        {
            long patient = Patient("Ann", "Lee"), drug = Drug("Amoxicillin 500 rx"), doc = Prescriber("House");
            long id = Enter(patient, drug, doc);
            long rxNo = RxNo(id);
            long next;
            new Rxprocessing().GetRx(new Rxprocessing(), out next);
            // The next number is one above the number just used. This holds only if no other Rx is
            // entered in between.
            Assert.Equal(rxNo + 1, next);
            Assert.Equal(new[] { id }, Ids(new Rxprocessing().GetRxOfPatient(patient)));

            // The update finds the row by RecordID and replaces quantity, sig and scanned image.
            // It uses the overload with no out value.
            var rx = new Rxprocessing { Procedure = "RXP_Process", Function = "Process.Update", RecordID = id, RxID = rxNo.ToString(), QtyFilled = "60", Sig = "1T QD", ScanRxImage = new byte[] { 7 } };
            Assert.Equal("12345", rx.Process(rx));
            DataRow row = new Rxprocessing().GetRx(id).Rows[0];
            Assert.Equal(60m, row["QtyFilled"]);
            Assert.Equal(new byte[] { 7 }, row["ScanRx"]);
            // PatientName joins first and last name with a single space.
            Assert.Equal("Ann Lee", row["PatientName"]);
            Assert.Equal(patient, row["PatientID"]);

            // The same object is reused with only the function switched, so the delete also finds
            // the row by RecordID.
            rx.Function = "Process.Delete";
            rx.Process(rx);
            Assert.Empty(new Rxprocessing().GetRx(id).Rows);
        }

        [Fact]
        public void X1_SecondRxWithTheSameNumberIsRecordExist()
        {
            long id = Enter(Patient("Bo", "Ng"), Drug("Ibuprofen rx"), Prescriber("Grey"));
            var rx = new Rxprocessing { Procedure = "RXP_Process", Function = "Process.Add", RxID = RxNo(id).ToString() };
            long again;
            // Adding a number that is already taken returns RECORD_EXIST, and the out value is the
            // RecordID already holding it.
            Assert.Equal("RECORD_EXIST", rx.Process(rx, out again));
            Assert.Equal(id, again);
            // The first Rx keeps its original image, so the refused add overwrote nothing.
            Assert.Equal(new byte[] { 0x49, 0x49, 0x2A }, new Rxprocessing().GetRx(id).Rows[0]["ScanRx"]);

            // nor may another Rx take it by an update
            long other = Enter(Patient("Cy", "Ng"), Drug("Celecoxib rx"), Prescriber("Grey"));
            rx = new Rxprocessing { Procedure = "RXP_Process", Function = "Process.Update", RecordID = other, RxID = RxNo(id).ToString(), QtyFilled = "1" };
            // An update that would move another Rx onto a taken number is refused the same way.
            // The number stays with id, and the other Rx keeps its quantity of 30.
            Assert.Equal("RECORD_EXIST", rx.Process(rx, out again));
            Assert.Equal(new[] { id }, Ids(new Rxprocessing().Search(RxNo(id).ToString())));
            Assert.Equal(30m, new Rxprocessing().GetRx(other).Rows[0]["QtyFilled"]);
        }

        [Fact]
        public void X1_DeleteDiagnosisCodeClearsTheRxCodes()
        {
            Db.Query("insert into RX_RxDigCode values (880, 'J45.909'), (880, 'E11.9'), (881, 'I10')");
            // DeleteDiagnosisCode runs on the caller's command and transaction, passed by ref. The
            // caller commits and closes the connection afterwards.
            SqlCommand cmd = new SqlCommand { Connection = new ConnManager().OpenDBConnection };
            cmd.Transaction = cmd.Connection.BeginTransaction();
            Assert.True(new Rxprocessing().DeleteDiagnosisCode("880", "", ref cmd));
            cmd.Transaction.Commit();
            cmd.Connection.Close();
            // Only the code for 881 is left; both codes for 880 were removed.
            Assert.Equal(new object[] { 881L }, Db.Query("select RxID from RX_RxDigCode where RxID in (880, 881)").Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void X2_FormTypeOfTwoRxChangesAndSignatureIsSaved()
        {
            long patient = Patient("Cy", "Ho"), drug = Drug("Lisinopril rx"), doc = Prescriber("Wilson");
            long a = Enter(patient, drug, doc), b = Enter(patient, drug, doc), c = Enter(patient, drug, doc);
            var screen = new Rxprocessing { FormType = "Nursing home" };
            // The record ids are given as one comma-separated string, and the form type comes from
            // the instance. Rx c, not listed, stays DBNull.
            Assert.Equal("12345", screen.UpdateFormTypes(a + "," + b));
            Assert.Equal(new object[] { "Nursing home", "Nursing home", DBNull.Value },
                         new[] { a, b, c }.Select(id => new Rxprocessing().GetRx(id).Rows[0]["formType"]));

            Assert.Equal("12345", new Rxprocessing().UpdaterSignature(new Rxprocessing { RecordID = a, Signature = "Cy Ho", EKey = "k-77" }));
            DataRow row = new Rxprocessing().GetRx(a).Rows[0];
            Assert.Equal("Cy Ho", row["Signature"]);
            Assert.Equal("k-77", row["EKey"]);
        }

        [Fact]
        public void X3_LookupsOnThePatientDrugSigAndPayments()
        {
            long patient = Patient("Dee", "Park"), drug = Drug("Oxycodone rx", "2"), doc = Prescriber("Cuddy");
            // Plan "4" matches the first claim below, so GetPaidDetails can filter on it.
            long id = Enter(patient, drug, doc, plan: "4");
            Enter(patient, drug, doc);
            Db.Query("insert into Rx_SigCode values ('1T', 'Take one tablet'), ('BID', 'Twice a day')");
            Db.Query("insert into Rx_Claim (RxRecordID, InsurancePlanId, ClaimStatus, AmountPaid) values (@p0, 4, 'Paid', 30), (@p0, 5, 'Paid', 5)", id);
            var rx = new Rxprocessing();
            string rxNo = RxNo(id).ToString();

            Assert.Equal("Park", rx.GetPatient(patient.ToString()).Rows[0]["LastName"]);
            Assert.Equal("Dee", rx.GetID(patient).Rows[0]["FirstName"]);
            Assert.Equal("Dee Park", rx.GetPatientName(rxNo).Rows[0]["PatientName"]);
            Assert.Equal("Oxycodone rx", rx.GetDrug(drug).Rows[0]["Drug_Name"]);
            Assert.Equal("2", rx.GetDrugControlClass(drug.ToString()).Rows[0]["Control_Class"]);
            // Each sig code is expanded even when the letter case differs ("bid" matches "BID"),
            // and the descriptions are joined with a space.
            Assert.Equal("Take one tablet Twice a day", rx.GetSig("1T bid").Rows[0]["SigDesc"]);
            Assert.Equal(30m, rx.GetPaidDetails(id, "4").Rows.Cast<DataRow>().Single()["AmountPaid"]);
            // The due amount is the 45.00 total minus both paid claims: 45 − 30 − 5 = 10.
            Assert.Equal(10m, rx.GetDueAmt(rxNo).Rows[0]["DueAmt"]);
            // Both Rx entered for this patient are counted.
            Assert.Equal(2L, rx.CountTotalRx(patient.ToString()).Rows[0]["TotalRx"]);
        }

        [Fact]
        public void X4_ListsSearchAndPatientRxHoldTheRightRows()
        {
            long patient = Patient("Eli", "Moss"), other = Patient("Fay", "Moss"), drug = Drug("Metoprolol rx"), doc = Prescriber("Chase");
            long a = Enter(patient, drug, doc), b = Enter(other, drug, doc);
            var rx = new Rxprocessing();
            Assert.Contains(a, Ids(rx.ListofAllRx()));
            Assert.Equal(new[] { a }, Ids(rx.Search(RxNo(a).ToString())));
            // ListBlank is expected to return no rows.
            Assert.Empty(rx.ListBlank().Rows);
            Assert.Equal(new[] { b }, Ids(rx.GetRxOfPatient(other)));
            Assert.Equal(new[] { a }, Ids(rx.GetData(patient.ToString())));
            Assert.Equal(new[] { a }, Ids(rx.GetAllRxofPatient(patient.ToString())));
            // With no refills yet, the record lists only itself.
            Assert.Equal(new[] { a }, Ids(rx.GetAllRxOfID(a)));
        }

        [Fact]
        public void X5_RefillsAreRecordedCountedAndQueued()
        {
            long id = Enter(Patient("Gus", "Roe"), Drug("Atenolol rx"), Prescriber("Foreman"), refills: "1", fill: today.AddDays(-40));
            string rxNo = RxNo(id).ToString();
            var rx = new Rxprocessing();
            // One refill is allowed and none is used, so one is left. GetReillRx reports 1 as the
            // refill number.
            Assert.Equal(1L, rx.RxRefillCheck(id).Rows[0]["RefillsLeft"]);
            Assert.Equal(1L, rx.GetReillRx(rxNo).Rows[0]["RefillNo"]);
            // Filled forty days ago and due ten days ago, the Rx is in today's auto-refill queue.
            Assert.Contains(id, Ids(rx.AutoRefillQueue(today.ToString("MM/dd/yyyy"))));

            var refill = new Rxprocessing { RxID = rxNo, Fill_Date = today.ToString(), Due_Date = today.AddDays(30).ToString() };
            long refillId;
            Assert.Equal("SUCCESS", rx.AddRefill(refill, out refillId));
            // The original and then the new refill are listed under the original's RecordID.
            Assert.Equal(new[] { id, refillId }, Ids(rx.GetAllRxOfID(id)));
            Assert.Equal(today, rx.LastFillDate(rxNo).Rows[0]["LastFillDate"]);
            DataRow check = rx.RxRefillCheck(refillId).Rows[0];
            Assert.Equal(1L, check["RefillsUsed"]);
            // One refill allowed minus one used leaves 0, both for the refill row and for
            // GetRefillRx.
            Assert.Equal(0L, check["RefillsLeft"]);
            Assert.Equal(0L, rx.GetRefillRx(refillId).Rows[0]["RefillsLeft"]);
            // With no refills left, the new refill is not in the queue even forty days later.
            Assert.DoesNotContain(refillId, Ids(rx.AutoRefillQueue(today.AddDays(40).ToString("MM/dd/yyyy"))));
        }
    }
}
