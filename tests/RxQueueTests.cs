/*
 * Exercises the transfer, dispensing, delivery, profile, claim-history and merge queries of
 * Rxprocessing against a live database, building each test's rows through the RxTests helpers or
 * direct Db inserts. Each test first creates its own patients, drugs, prescribers and Rx records.
 * It then changes their state with refills, transfers, status updates or merges and re-runs the
 * queries to see the effect. Several checks intersect query results with the test's own ids, or
 * filter by its patient, so rows from other tests in the same tables do not affect the check. The
 * read queries go through one shared static Rxprocessing instance.
 */
using System;
using System.Data;
using System.Linq;
using DrateFen.BLL;
using Xunit;

namespace DrateFen.Tests
{
    public class RxQueueTests
    {
        /// <summary>
        /// Read once when the class is initialised, so every date argument and expected date in a
        /// run is based on the same day.
        /// </summary>
        static readonly DateTime today = DateTime.Today;
        /// <summary>
        /// Kept free of state: every call that needs field values is given a freshly built
        /// Rxprocessing as its argument.
        /// </summary>
        static readonly Rxprocessing rx = new Rxprocessing();
        /// <summary>
        /// Formats a date as MM/dd/yyyy, the string form that AutoRefillQueue and
        /// DeliveryPresReport take.
        /// </summary>
        static string Day(DateTime d) => d.ToString("MM/dd/yyyy");
        /// <summary>
        /// Keeps row order, so an Assert.Equal on these arrays also checks ordering; a RecordID
        /// value that is not a boxed long throws InvalidCastException here.
        /// </summary>
        static long[] Ids(DataTable t) => t.Rows.Cast<DataRow>().Select(r => (long)r["RecordID"]).ToArray();
        /// <summary>
        /// Returns the Rx number as a string for the string-keyed queries, unlike the
        /// long-returning helper in RxTests.
        /// </summary>
        static string RxNo(long record) => rx.GetRx(record).Rows[0]["RxID"].ToString();

        [Fact]
        public void X6_TransferredRxIsNoLongerActiveAndATransferredRefillCounts()
        {
            long patient = RxTests.Patient("Hal", "Kent"), drug = RxTests.Drug("Sertraline rx"), doc = RxTests.Prescriber("Kutner");
            // Rx a is given three refills; b keeps the helper's default of two.
            long a = RxTests.Enter(patient, drug, doc, refills: "3"), b = RxTests.Enter(patient, drug, doc);
            long fill;
            // The refill is filled and due today, which puts it in today's auto-refill queue.
            rx.AddRefill(new Rxprocessing { RxID = RxNo(a), Fill_Date = today.ToString(), Due_Date = today.ToString() }, out fill);
            // Searching by Rx number lists the original record first and then its refill.
            Assert.Equal(new[] { a, fill }, Ids(rx.TransferRXSearchRx(RxNo(a))));
            Assert.Contains(fill, Ids(rx.AutoRefillQueue(Day(today))));

            // the whole Rx goes, with every fill
            var outgoing = new Rxprocessing { RecordID = a, TransferId = "Lakeside Drugs", TransferredStatus = "Out" };
            long recid;
            // The out value is the RecordID of the transferred Rx itself, and the transfer takes
            // every fill with it: the search by number and the queue both lose the refill.
            Assert.Equal("SUCCESS", rx.TransferedRx(outgoing, out recid));
            Assert.Equal(a, recid);
            Assert.Empty(rx.TransferRXSearchRx(RxNo(a)).Rows);
            Assert.DoesNotContain(fill, Ids(rx.AutoRefillQueue(Day(today))));
            Assert.Equal("Lakeside Drugs", rx.GetRx(a).Rows[0]["TransferredID"]);

            // A single-refill transfer is addressed by RxID rather than RecordID, and the test
            // passes no out record here.
            var refill = new Rxprocessing { RxID = RxNo(b), TransferId = "Hillside Rx", TransferredStatus = "Out", Fill_Date = today.ToString() };
            long refillId;
            Assert.Equal("SUCCESS", rx.TransferedOneRefill(refill, out refillId));
            // Transferring one refill counts it as used, yet the search by number still lists only
            // b, with no new fill row.
            Assert.Equal(1L, rx.RxRefillCheck(b).Rows[0]["RefillsUsed"]);
            Assert.Equal(new[] { b }, Ids(rx.TransferRXSearchRx(RxNo(b))));

            // TransferRx also removes b from the search by number, but RxStatus is checked only
            // after the separate UpdateRxTransfered call.
            Assert.Equal("SUCCESS", rx.TransferRx(new Rxprocessing { RecordID = b, TransferId = "Hillside Rx", TransferredStatus = "Out" }, out recid));
            Assert.Empty(rx.TransferRXSearchRx(RxNo(b)).Rows);
            rx.UpdateRxTransfered(new Rxprocessing { RecordID = b, RxStatus = "Transferred" });
            Assert.Equal("Transferred", rx.GetRx(b).Rows[0]["RxStatus"]);
        }

        [Fact]
        public void X7_DispensingQueueByDateStatusPatientAndDrug()
        {
            long patient = RxTests.Patient("Ivy", "Quill"), drug = RxTests.Drug("Losartan rx"), doc = RxTests.Prescriber("Taub");
            // Rx a was filled three days ago and b one day ago, so each date window below can tell
            // them apart.
            long a = RxTests.Enter(patient, drug, doc, fill: today.AddDays(-3)), b = RxTests.Enter(patient, drug, doc, fill: today.AddDays(-1));
            // The window from three days ago to today holds both Rx. Intersect keeps only this
            // test's ids, in the order the query returned them.
            Assert.Equal(new[] { a, b }, Ids(rx.SearchByFillDate(today.AddDays(-3), today, "Pending")).Intersect(new[] { a, b }));
            // Starting the window two days ago leaves out a.
            Assert.Equal(new[] { b }, Ids(rx.SearchByFillDate(today.AddDays(-2), today, "")).Intersect(new[] { a, b }));

            // The literal is the value this update is expected to return.
            Assert.Equal("12345", rx.UpdaterDisStatus(new Rxprocessing { RecordID = a, Dispense_Status = "Dispensed" }));
            Assert.Contains(a, Ids(rx.SearchByDispenseStatus("Dispensed")));
            Assert.DoesNotContain(b, Ids(rx.SearchByDispenseStatus("Dispensed")));
            // After a is marked Dispensed, the dispensing lookups by patient, drug and name list
            // only b. The name lookup matches the lower-case, partial "ivy q".
            Assert.Equal(new[] { b }, Ids(rx.GetRxOfPatientInDisp(patient.ToString())));
            Assert.Equal(new[] { b }, Ids(rx.GetRxOfDrugInDisp(drug.ToString())));
            Assert.Equal(new[] { b }, Ids(rx.GetRxPatientInf0InDisp("ivy q", "Pending")));
            Assert.Contains(b, Ids(rx.GetRxPatientInf0List()));
            // QueuedRx counts only b, the one Rx still pending for this patient.
            Assert.Equal(1L, rx.GetIDOfPatientInDisp(patient).Rows[0]["QueuedRx"]);
            Assert.Equal(new[] { b }, Ids(rx.GetRxInDisp(long.Parse(RxNo(b)))));
            Assert.Equal("Dispensed", rx.DispenseGetRx(a).Rows[0]["Dispense_Status"]);

            // Sets the dispense status and the remark in one call, moving b from Pending to Ready.
            rx.UpdaterDelGroup(new Rxprocessing { RecordID = b, Dispense_Status = "Ready", LongRemark = "bin 4" });
            Assert.Equal("bin 4", rx.GetRx(b).Rows[0]["LongRemark"]);
            Assert.Equal(new[] { b }, Ids(rx.SearchByDispenseStatus("Ready")).Intersect(new[] { a, b }));
        }

        [Fact]
        public void X8_DeliveryAndDriverShowInTheDeliveryReport()
        {
            long patient = RxTests.Patient("Jon", "Vale"), drug = RxTests.Drug("Insulin rx"), doc = RxTests.Prescriber("Adams");
            // All three Rx are filled two days ago, inside the seven-day report window.
            long a = RxTests.Enter(patient, drug, doc, fill: today.AddDays(-2)), b = RxTests.Enter(patient, drug, doc, fill: today.AddDays(-2));
            long c = RxTests.Enter(patient, drug, doc, fill: today.AddDays(-2));
            // For a, delivery and driver are set by separate calls. For b, both are set by one
            // group update. For c, delivery is set to "NO".
            rx.UpdaterDelivery(new Rxprocessing { RecordID = a, Delivery = "Yes" });
            rx.UpdaterDelDriver(new Rxprocessing { RecordID = a, Delivery_Driver = "Sam" });
            rx.UpdaterDelGroup(new Rxprocessing { RecordID = b, Dispense_Status = "Ready", Delivery = "Yes", Delivery_Driver = "Lou" });
            rx.UpdaterDelivery(new Rxprocessing { RecordID = c, Delivery = "NO" });
            // a status change that sends no delivery keeps it
            rx.UpdaterDisStatus(new Rxprocessing { RecordID = a, Dispense_Status = "Dispensed" });

            // Single throws unless exactly one row matches driver Sam. Delivery still reading
            // "Yes" shows that the later status update kept it.
            DataRow row = rx.DeliveryPresReport("jon", Day(today.AddDays(-7)), Day(today), "Sam").Rows.Cast<DataRow>().Single();
            Assert.Equal(a, row["RecordID"]);
            Assert.Equal("Yes", row["Delivery"]);
            // With no driver given, the full name lists a and b but not c, whose delivery is "NO".
            Assert.Equal(new[] { a, b }, Ids(rx.DeliveryPresReport("Jon Vale", Day(today.AddDays(-7)), Day(today), "")));
            // A window that starts yesterday excludes fills made two days ago.
            Assert.Empty(rx.DeliveryPresReport("jon", Day(today.AddDays(-1)), Day(today), "").Rows);
        }

        [Fact]
        public void X9_ProfileListsThePatientsRxOnly()
        {
            long patient = RxTests.Patient("Kay", "West"), other = RxTests.Patient("Lin", "West"), drug = RxTests.Drug("Levothyroxine rx"), doc = RxTests.Prescriber("Park");
            // Only one refill is allowed, and the first fill is forty days old, outside the print
            // window below.
            long a = RxTests.Enter(patient, drug, doc, refills: "1", fill: today.AddDays(-40));
            long b = RxTests.Enter(other, drug, doc);
            long refillId;
            rx.AddRefill(new Rxprocessing { RxID = RxNo(a), Fill_Date = today.ToString(), Due_Date = today.AddDays(30).ToString() }, out refillId);

            // The other patient, who has the same last name, must not appear in this profile.
            DataTable profile = rx.GetAllRxofPatientDisplayProfile(patient.ToString());
            Assert.Equal(new[] { a }, Ids(profile));
            // One refill allowed minus one refill made leaves 0.
            Assert.Equal(0L, profile.Rows[0]["RefillsLeft"]);
            DataSet byNo = rx.DisplayProfileSearchRx(RxNo(a));
            // Table 0 of the DataSet holds the Rx. Table 1 holds its fill history, with the
            // original first and then the refill.
            Assert.Equal(new[] { a }, Ids(byNo.Tables[0]));
            Assert.Equal(new[] { a, refillId }, Ids(byNo.Tables[1]));
            // Looking up the refill's own RecordID gives the same history as the original Rx.
            Assert.Equal(new[] { a, refillId }, Ids(rx.DisplayProfileByRxID(refillId.ToString()).Tables[1]));
            DataSet print = rx.DisplayPrintProfileRx(patient.ToString(), "", "", Day(today.AddDays(-7)), Day(today));
            Assert.Equal("Kay", print.Tables[0].Rows[0]["FirstName"]);
            // The seven-day print window keeps only the refill, since the original fill is forty
            // days old.
            Assert.Equal(new[] { refillId }, Ids(print.Tables[1]));
            Assert.Equal(new[] { a, refillId }, Ids(rx.GetRXPrintProfile(patient.ToString())));
            Assert.DoesNotContain(b, Ids(rx.GetRXPrintProfile(patient.ToString())));
        }

        [Fact]
        public void X10_HistoryBillingAndClaimsBetweenTwoDates()
        {
            // The group is inserted directly so that SearchPaymentStatus can be filtered by its
            // name.
            long group = Convert.ToInt64(Db.Scalar("insert into Rx_PatientGroup (GroupName) values ('Elm House') returning GroupID"));
            // The patient is inserted directly because the Patient helper sets no GroupID.
            long patient = Convert.ToInt64(Db.Scalar("insert into Rx_Patient (FirstName, LastName, GroupID) values ('Max', 'Orr', @p0) returning RecordID", group));
            long drug = RxTests.Drug("Digoxin rx"), doc = RxTests.Prescriber("Lee");
            long a = RxTests.Enter(patient, drug, doc), b = RxTests.Enter(patient, drug, doc);
            // Claims are written by the billing program; here they are test data.
            Db.Query("insert into Rx_Claim (RxRecordID, ClaimStatus, AmountBilled, AmountPaid, TransmitDate) values " +
                     "(@p0, 'Paid', 40, 35, @p2), (@p0, 'Rejected', 40, 0, @p3), (@p1, 'Paid', 20, 20, @p3)", a, b, today.AddDays(-10), today.AddDays(-1));

            // One history row per claim: two for a and one for b.
            Assert.Equal(3, rx.SearchRxHistory(patient.ToString()).Rows.Count);
            DataRow perRx = rx.SearchRxHistory1(patient.ToString()).Rows.Cast<DataRow>().Single(r => r["RxID"].ToString() == RxNo(a));
            // Rx a has two claims, and its paid total is 35 + 0 = 35.
            Assert.Equal(2L, perRx["Claims"]);
            Assert.Equal(35m, perRx["Paid"]);
            // Both of a's claims are listed, Paid before Rejected.
            Assert.Equal(new[] { "Paid", "Rejected" }, rx.GetHistory(a.ToString()).Rows.Cast<DataRow>().Select(r => r["ClaimStatus"]));
            // Only the two claims sent yesterday fall in the window: a's rejected claim and b's
            // paid claim. The claim from ten days ago is left out.
            Assert.Equal(2, rx.SearchPaymentStatus("Elm House", today.AddDays(-2), today).Rows.Count);
            Assert.Empty(rx.SearchPaymentStatus("Other Home", today.AddDays(-2), today).Rows);
            // Among paid claims in the window only b's remains. The filter on PatientID drops
            // claims written by other tests.
            Assert.Equal(new[] { b }, rx.TransmittedRx("Paid", Day(today.AddDays(-2)), Day(today)).Rows.Cast<DataRow>()
                                        .Where(r => (long)r["PatientID"] == patient).Select(r => (long)r["RxRecordID"]));
        }

        [Fact]
        public void X11_MergeMovesEveryRxAndLeavesNoneOnTheOldPatientOrPrescriber()
        {
            // The two patients share a name, so only the ids tell the kept record from the
            // duplicate.
            long keep = RxTests.Patient("Ned", "Ash"), dup = RxTests.Patient("Ned", "Ash"), drug = RxTests.Drug("Warfarin rx");
            long doc = RxTests.Prescriber("Old"), newDoc = RxTests.Prescriber("New");
            long a = RxTests.Enter(keep, drug, doc), b = RxTests.Enter(dup, drug, doc), c = RxTests.Enter(dup, drug, doc);

            // PatientID names the record merged away, and value names the record that receives its
            // Rx.
            Assert.Equal("12345", rx.MergePatient(new Rxprocessing { PatientID = dup.ToString(), value = keep.ToString(), ModifiedBy = "admin" }));
            Assert.Empty(rx.GetRxOfPatient(dup).Rows);
            // The kept patient now holds its own Rx a and then b and c from the duplicate.
            Assert.Equal(new[] { a, b, c }, Ids(rx.GetRxOfPatient(keep)));

            Assert.Equal("12345", rx.MergePrescriber(new Rxprocessing { PrescriberId = doc.ToString(), value = newDoc.ToString(), ModifiedBy = "admin" }));
            // Every Rx that named the old prescriber, including the one first entered under the
            // duplicate patient, now names the new one.
            Assert.Equal(new[] { newDoc, newDoc, newDoc }, new[] { a, b, c }.Select(id => (long)rx.GetRx(id).Rows[0]["PrescriberId"]));
        }
    }
}
