/*
 * Exercises the AccReceivable charge-account methods: opening balances, charges, payments and
 * their edits, statements, aging and ledger checks. Patients and groups are inserted directly
 * through Db, then charges and payments go through the library, and the figures are read back from
 * the statement and report tables. Amounts go in as strings and come back as decimals, and each
 * fact works only on patients it has just created.
 */
using System;
using System.Data;
using System.Linq;
using DrateFen;
using Xunit;

namespace DrateFen.Tests
{
    public class ChargeAccountTests
    {
        static readonly AccReceivable acc = new AccReceivable();
        static readonly DateTime today = DateTime.Today;

        // Patients and groups are test data: nothing in the library registers them.
        static long Group(string name) => Convert.ToInt64(Db.Scalar("insert into Rx_PatientGroup (GroupName) values (@p0) returning GroupID", name));
        static long Patient(string name, long group = 0, int cardOnFile = 0) =>
            Convert.ToInt64(Db.Scalar("insert into Rx_Patient (FirstName, LastName, GroupID, CreditCardOnFile) values (@p0, 'Test', @p1, @p2) returning RecordID", name, group, cardOnFile));

        /// <summary>
        /// Posts a cash payment. RxID_Adjusted lists the Rx the payment is set against, and a blank
        /// or whitespace list is stored as "0", as the facts below expect.
        /// </summary>
        static DataTable Pay(long pid, string amount, string rxIds) =>
            acc.Patientpayment(new AccReceivable { PatientId = pid.ToString(), AmountCredited = amount, Paymode = "Cash", RxID_Adjusted = rxIds, PayDate = DateTime.Now.ToString() }, "", "7");

        static string Day(DateTime d) => d.ToString("MM/dd/yyyy");

        [Fact]
        public void R1_R2_R4_R5_R7_OpeningChargesAndPaymentGiveTheBalance()
        {
            long pid = Patient("Olga");
            acc.ChargeAccOpeningBal(new AccReceivable { RecordID = pid, AmtDebited = "100.00", AmountCredited = "0" });
            Assert.Equal("12345", acc.Add(new AccReceivable { RecordID = pid, TransactionAmount = "50.00", Perticular = "Vitamins", TransactionDate = today.AddMonths(-2).AddDays(-1) }));
            acc.Add(new AccReceivable { RecordID = pid, TransactionAmount = "30.00", Perticular = "Bandages" });
            DataRow payment = Pay(pid, "40.00", " ").Rows[0];
            Assert.Equal(40m, payment["AmtCredited"]);
            Assert.Equal("0", payment["RxID_Adjusted"]);

            var view = new AccReceivable { fromDate = Day(today.AddDays(-1)), toDate = Day(today) };
            DataTable statement = view.ChargeAccViewStatement(pid.ToString()).Tables[0];
            Assert.Equal(new[] { "Charge", "Payment" }, statement.Rows.Cast<DataRow>().Select(r => (string)r["TransactionType"]));
            // The statement covers yesterday to today, so it shows only today's 30.00 charge and
            // the 40.00 payment. Its running balance still carries the earlier amounts: 100 + 50 +
            // 30 − 40 = 140.
            Assert.Equal(140m, statement.Rows[1]["Balance"]);
            // Called on the shared instance, which has no dates set, the detail lists all four
            // entries: the opening balance, both charges and the payment.
            Assert.Equal(4, acc.ChargeAccViewStatementDetail(pid.ToString()).Tables[0].Rows.Count);

            DataRow aged = acc.AccBalanceReport(pid.ToString(), today.AddMonths(-1), today, today.AddMonths(-1), today.AddMonths(-2), today.AddMonths(-3), today.AddMonths(-4)).Tables[0].Rows[0];
            Assert.Equal(140m, aged["Balance"]);
            Assert.Equal(30m, aged["Charges"]);
            Assert.Equal(40m, aged["Payments"]);
            // The 50.00 charge is dated one day before the two-month cutoff. It is therefore
            // counted with the opening 100 in the one- and two-month figures (150) but not in the
            // three-month figure (100).
            Assert.Equal(150m, aged["Before1Month"]);
            Assert.Equal(150m, aged["Before2Month"]);
            Assert.Equal(100m, aged["Before3Month"]);
        }

        [Fact]
        public void R3_EditedAndReadjustedPaymentChangesTheBalance()
        {
            long pid = Patient("Ivan");
            acc.Add(new AccReceivable { RecordID = pid, TransactionAmount = "80.00" });
            long paymentId = (long)Pay(pid, "30.00", "").Rows[0]["RecordID"];
            Func<object> balance = () => acc.ChargeAccViewStatementDetail(pid.ToString()).Tables[0].Rows.Cast<DataRow>().Last()["Balance"];
            Assert.Equal(50m, balance());

            acc.PatientEditPayment(new AccReceivable { RecordID = paymentId, PatientId = pid.ToString(), AmountCredited = "60.00", Paymode = "Check", RxID_Adjusted = "" });
            // Editing the payment from 30 to 60 moves the balance from 50 to 20, so the edit
            // replaces the old amount rather than adding to it.
            Assert.Equal(20m, balance());

            Assert.True(acc.PatientEditPaymentSetting("60.00", "", "B1", "Payment", paymentId.ToString(), "7", DateTime.Now, "R9", "4111", "25.00", "Card", pid.ToString()));
            // The readjustment sets the payment to 25.00, so the balance becomes 80 − 25 = 55, and
            // the adjustment row keeps the 60.00 it had before.
            Assert.Equal(55m, balance());
            Assert.Equal(60m, Db.Scalar("select BeforeAdustment from Rx_ChargeAccAdjustment where ChargeAccID = @p0", paymentId));
        }

        [Fact]
        public void R5_StatementFiltersByGroupCardOnFileAndDates()
        {
            long group = Group("Maple Court");
            long withCard = Patient("Ada", group, 1), noCard = Patient("Bo", group);
            acc.Add(new AccReceivable { RecordID = withCard, TransactionAmount = "10.00" });
            acc.Add(new AccReceivable { RecordID = noCard, TransactionAmount = "20.00" });
            acc.Add(new AccReceivable { RecordID = noCard, TransactionAmount = "5.00", TransactionDate = today.AddDays(-10) });

            Func<string, string, int, long[]> patients = (from, to, card) => acc.ChargeAccountStatement("", "Maple Court", "", from, to, card)
                .Tables[0].Rows.Cast<DataRow>().Select(r => (long)r["PatientID"]).ToArray();
            // All three charges belong to the Maple Court group. For today both patients show,
            // with card filter 1 only the patient with a card on file, and for the ten days before
            // today only the patient with the 5.00 charge.
            Assert.Equal(new[] { withCard, noCard }, patients(Day(today), Day(today), 0));
            Assert.Equal(new[] { withCard }, patients(Day(today), Day(today), 1));
            Assert.Equal(new[] { noCard }, patients(Day(today.AddDays(-10)), Day(today.AddDays(-1)), 0));
            DataRow row = acc.ChargeAccountStatement(noCard.ToString(), "", "All", Day(today), Day(today), 0).Tables[0].Rows.Cast<DataRow>().Single();
            // For one patient the balance is 20 + 5 = 25, so it includes the charge dated before
            // the requested day.
            Assert.Equal(25m, row["Balance"]);
        }

        [Fact]
        public void R6_GroupOpenChargesExcludePaidAndLaterOnes()
        {
            long group = Group("Oak Manor");
            long a = Patient("Cy", group), b = Patient("Di", group);
            // Charges for dispensed Rx come from billing, outside this library.
            Db.Query("insert into Rx_ChargeAccount (PatientID, TransactionType, TransactionDate, RxID, AmtDebited) values " +
                     "(@p0, 'Charge', @p2, '501', 12), (@p1, 'Charge', @p2, '502', 8), (@p1, 'Charge', @p3, '503', 9)", a, b, today.AddDays(-3), today);
            Pay(a, "12.00", "501");

            // Rx 501 is paid in full and 503 is dated after the cutoff of yesterday, so only 502
            // is still open.
            DataTable open = acc.ChargeAccountGroupStatementForPayment(Day(today.AddDays(-1)), group.ToString());
            Assert.Equal(new[] { "502" }, open.Rows.Cast<DataRow>().Select(r => (string)r["RxID"]));
        }

        [Fact]
        public void R8_LedgerChecksFindRowsAndPaymentsWithoutRx()
        {
            long pid = Patient("Eve"), empty = Patient("Fay");
            acc.Add(new AccReceivable { RecordID = pid, TransactionAmount = "15.00" });
            Pay(pid, "15.00", "640");
            // Today's ledger holds the charge and the payment; a patient with no entries, or a
            // range before today, gives no rows.
            Assert.Equal(2, acc.ChargeAccReport(pid.ToString(), today, today).Rows.Count);
            Assert.Empty(acc.ChargeAccReport(empty.ToString(), today, today).Rows);
            Assert.Empty(acc.ChargeAccReport(pid.ToString(), today.AddDays(-5), today.AddDays(-1)).Rows);
            // A payment set against Rx 640 is not blank, so the blank check finds nothing until a
            // whitespace-only payment is stored as "0".
            Assert.Empty(acc.ChargeAccReportBlank(pid.ToString(), today, today).Rows);

            Pay(pid, "1.00", "  ");
            Assert.Equal("0", acc.ChargeAccReportBlank(pid.ToString(), today, today).Rows.Cast<DataRow>().Single()["RxID_Adjusted"]);
        }
    }
}
