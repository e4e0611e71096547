/*
 * Exercises the Drug lookups and lists: education messages, vendor items, list and search filters,
 * inventory and stock checks, code lookups, quantity-based kind lists, reorder and dispense
 * reports, and deletion of a drug's child rows. Drugs are created through DrugTests.SaveDrug. Rows
 * that other programs write, such as warning and sig codes and dispensed prescriptions, are
 * inserted through Db. Many checks intersect the returned RecordIDs with the drugs a fact created,
 * so rows left by other facts do not disturb them.
 */
using System;
using System.Data;
using System.Linq;
using DrateFen.BLL;
using Xunit;

namespace DrateFen.Tests
{
    public class DrugListTests
    {
        static readonly Drug drugs = new Drug();
        static readonly DateTime today = DateTime.Today;
        static string Day(DateTime d) => d.ToString("MM/dd/yyyy");
        static long Save(string name, string ndc, string type = "", string cls = "", string qoh = null, string min = null, string compound = null) =>
            DrugTests.SaveDrug(name, ndc, type, cls, null, qoh, min, compound);
        /// <summary>
        /// Collects RecordIDs in row order, so equality checks on the array also check the order.
        /// </summary>
        static long[] Ids(DataTable t) => t.Rows.Cast<DataRow>().Select(r => (long)r["RecordID"]).ToArray();

        [Fact]
        public void D11_EducationMessageIsAddedEditedAndFound()
        {
            long rec = Save("Warfarin 5", "10101-0001-01");
            var msg = new Drug { RefRecordId = rec, DrugID = rec.ToString(), EducationMsg = "Avoid vitamin K", Status = "1" };
            Assert.Equal("12345", drugs.AddDrugEduMsg(msg));
            msg.RecordId = (long)drugs.SearchEduMsg(rec).Rows[0]["RecordID"];
            msg.EducationMsg = "Avoid large amounts of vitamin K";
            drugs.UpdateDrugEduMsg(msg);
            // After the update a single message remains, so UpdateDrugEduMsg edits the row found
            // by RecordId instead of adding one.
            Assert.Equal("Avoid large amounts of vitamin K", drugs.SearchEduMsg(rec).Rows.Cast<DataRow>().Single()["EducationMsg"]);
        }

        [Fact]
        public void D12_VendorItemsOfADrugAreAddedEditedAndListed()
        {
            long rec = Save("Atorvastatin 40", "10101-0002-01");
            var item = new Drug { RefRecordId = rec, PSVendor = "McKesson", PSPacketSize = "90", PSPckAcqCost = "12.30", PSPrimaryVendor = "1", Status = "1" };
            Assert.Equal("12345", drugs.AddVendorDetail(item));
            item.RecordId = (long)drugs.SearchVendorDetail(rec).Rows[0]["RecordID"];
            item.PSPckAcqCost = "11.90";
            drugs.UpdateVendorDetail(item);
            item.Status = "0";
            drugs.VendorUpdateStatus(item);
            DataRow row = drugs.VendorItemList().Rows.Cast<DataRow>().Single(r => (long)r["RefRecordID"] == rec);
            // The cost goes in as the string "11.90" and comes back as the decimal 11.9; Drug_Name
            // is joined in from the drug itself.
            Assert.Equal(11.9m, row["Package_Acq_Cost"]);
            Assert.Equal("0", row["Status"]);
            Assert.Equal("Atorvastatin 40", row["Drug_Name"]);
        }

        [Fact]
        public void D13_D14_ListsAndSearchesHoldTheirDrugsAndAnInactiveDrugLeavesThem()
        {
            long plain = Save("Quinapril 10", "20202-0001-01"), otc = Save("Quizzle drops", "20202-0002-01", "OTC");
            long compound = Save("Quick compound", "20202-0003-01", compound: "Y"), gone = Save("Quibron 300", "20202-0004-01");
            // Quibron is set inactive, Quick is a compound and Quizzle is OTC, and this decides
            // where each one shows up below.
            drugs.UpdateStatus(new Drug { RecordId = gone, DrugDescruption = "Quibron 300", Status = "0" });

            Assert.Contains(plain, Ids(drugs.List()));
            Assert.DoesNotContain(gone, Ids(drugs.List()));
            // List leaves out both inactive and compound drugs; ListAll still includes the
            // inactive one, and DrugNameList does not.
            Assert.DoesNotContain(compound, Ids(drugs.List()));
            Assert.Equal(new[] { otc }, Ids(drugs.ListAddedFilter("OTC")).Intersect(new[] { plain, otc, gone }));
            Assert.Contains(gone, Ids(drugs.ListAddedFilter("Inactive")));
            Assert.Contains(compound, Ids(drugs.ListAddedCompoundFilter("")));
            Assert.Empty(drugs.ListBlank().Rows);
            Assert.Contains(gone, Ids(drugs.ListAll()));
            Assert.DoesNotContain(gone, Ids(drugs.DrugNameList()));
            Assert.Equal("Quinapril 10", drugs.GetDrugName(plain.ToString()).Rows[0]["Drug_Name"]);
            Assert.Equal("20202-0001-01", drugs.GetTempDrug(plain.ToString()).Rows[0]["NDC_ProductID"]);

            // The name search returns only the active, non-compound drugs, in this order, while
            // the compound filters return just the compound one.
            Assert.Equal(new[] { plain, otc }, Ids(drugs.SearchDrug("qui")));
            Assert.Equal(new[] { otc }, Ids(drugs.SearchDrugAddedFilter("qui", "OTC")));
            Assert.Equal(new[] { compound }, Ids(drugs.SearchDrugCompoundFilter("qui", "")));
            // The NDC is typed without dashes and only in part, yet it finds the compound, so the
            // search compares NDCs with the dashes dropped.
            Assert.Equal(new[] { compound }, Ids(drugs.SearchDrugByCompoundFilters("2020200030", "")));
            Assert.Equal(new[] { plain, otc }, Ids(drugs.SearchAllDrug("qui")).Except(new[] { compound, gone }));
            Assert.Contains(gone, Ids(drugs.SearchAllDrug("20202-0004")));
        }

        [Fact]
        public void D14_ANameSearchIsNotAnNdcSearch()
        {
            long rec = Save("Naproxen 500", "30303-0001-01");
            // SearchDrug does not look at the NDC, while SearchDrugByName matches both part of the
            // NDC and part of the name regardless of case.
            Assert.Empty(drugs.SearchDrug("30303").Rows);
            Assert.Equal(new[] { rec }, Ids(drugs.SearchDrugByName("30303-0001")));
            Assert.Equal(new[] { rec }, Ids(drugs.SearchDrugByName("naprox")));
            Assert.Empty(drugs.SearchDrugByNameAddedFilters("30303", "Narcotic").Rows);
        }

        [Fact]
        public void D15_InventoryLookupsAndTheStockCheck()
        {
            long rec = Save("Omeprazole 20", "40404-0001-01", qoh: "25");
            var inv = new InventoryUpdate { ItemID = rec.ToString(), Type = "Purchased", QtyCrebited = "5", QtyDebited = "0", AcqCost = "1.10" };
            inv.AddInventoryUpdateDetail(inv);
            inv.Type = "Adjusted";
            // The same object is saved twice, once as a purchase and once as an adjustment, each
            // crediting 5.
            inv.AddInventoryUpdateDetail(inv);

            // Without a type argument only the Purchased entry is listed; naming Adjusted lists
            // only that one.
            Assert.Equal(new[] { "Purchased" }, drugs.SearchInventory("omepra").Rows.Cast<DataRow>().Select(r => r["Type"]));
            Assert.Equal(new[] { "Adjusted" }, drugs.SearchInventory("omepra", "Adjusted").Rows.Cast<DataRow>().Select(r => r["Type"]));
            Assert.Equal(new[] { rec }, Ids(drugs.SearchDrugForInventory("40404")));
            DataRow check = drugs.checkQty(30m, "40404000101").Rows[0];
            // On hand reads 35, that is 25 + 5, so only one of the two 5-unit entries raised the
            // count. A request for 30 is within stock and 36 is not, and the NDC is found with or
            // without dashes.
            Assert.Equal(35m, check["Current_Qty_On_Hand"]);
            Assert.Equal(true, check["InStock"]);
            Assert.Equal(false, drugs.checkQty(36m, "40404-0001-01").Rows[0]["InStock"]);
        }

        [Fact]
        public void D16_WarningAndSigCodesAreLookedUp()
        {
            // Warning and sig codes are reference data kept by other programs.
            Db.Query("insert into Rx_WarningCode values ('W12', 'May cause drowsiness'), ('W30', 'Take with food')");
            Db.Query("insert into Rx_SigCode values ('2T', 'Take two tablets'), ('TID', 'Three times a day')");
            // Warning code search 1 matches the description and search 2 the code; sig code search
            // 1 matches the code and search 2 the description, each regardless of case.
            Assert.Equal("W12", drugs.SearchDrugWarningCode1("may").Rows.Cast<DataRow>().Single()["Code"]);
            Assert.Equal("W30", drugs.SearchDrugWarningCode2("w3").Rows.Cast<DataRow>().Single()["Code"]);
            Assert.Single(drugs.SearchDrugWarningCode3("W").Rows.Cast<DataRow>().Where(r => (string)r["Code"] == "W12"));
            Assert.Equal("Three times a day", drugs.SearchDrugSignCode1("tid").Rows.Cast<DataRow>().Single()["Description"]);
            Assert.Equal("2T", drugs.SearchDrugSignCode2("take two").Rows.Cast<DataRow>().Single()["Code"]);
            Assert.Empty(drugs.SearchDrugsignCode3("zz").Rows);
        }

        [Fact]
        public void D17_KindListsFollowQuantityOnHandAndNdc()
        {
            long narcotic = Save("Hydrocodone 10", "50505-0001-01", cls: "2", qoh: "40"), regular = Save("Lisinopril 10", "50505-0002-01", qoh: "5");
            long otc = Save("Aspirin 81", "50505-0003-01", "OTC", qoh: "300");
            Func<DataTable, long[]> mine = t => Ids(t).Intersect(new[] { narcotic, regular, otc }).ToArray();
            // A quantity on hand of 40 passes the narcotic value 10 but not 41. The OTC drug with
            // 300 passes " 300 ", so spaces around the number are ignored and an equal quantity
            // counts.
            Assert.Equal(new[] { narcotic }, mine(drugs.NarcoticDrugList("10")));
            Assert.Empty(mine(drugs.NarcoticDrugList("41")));
            // Each kind list keeps only its own kind: the class-2 drug is the narcotic, the one
            // without class or type is regular, and the OTC type is OTC.
            Assert.Equal(new[] { regular }, mine(drugs.RegularDrugList("0")));
            Assert.Equal(new[] { otc }, mine(drugs.OTCDrugList(" 300 ")));
            // The name lists take an NDC prefix, and the regular drug's NDC finds nothing in the
            // OTC list.
            Assert.Equal(new[] { narcotic }, mine(drugs.NarcoticDrugNameList("50505")));
            Assert.Equal(new[] { regular }, mine(drugs.RegularDrugNameList("50505-0002")));
            Assert.Empty(mine(drugs.OTCDrugNameList("50505-0002")));
        }

        [Fact]
        public void D18_InventoryReorderAndDispenseReportsGiveTheFigures()
        {
            long low = Save("Furosemide 40", "60606-0001-01", cls: "", qoh: "4", min: "10"), ok = Save("Furosemide 20", "60606-0002-01", qoh: "50", min: "10");
            long narcotic = Save("Fentanyl patch", "60606-0003-01", cls: "2", qoh: "8");
            // The low-stock Furosemide 40 is left out and Furosemide 20 is kept, with its stock
            // value read as 100.
            DataTable inventory = drugs.InventoryReportList("furo", "", "", "Acme", "5", "").Tables[0];
            Assert.Equal(new[] { ok }, Ids(inventory));
            Assert.Equal(100m, inventory.Rows[0]["StockValue"]);

            // Dispensed prescriptions are written by the Rx screens; here they are test data.
            Db.Query("insert into tbl_Prescription (RxID, DrugId, QtyFilled, Fill_Date, Dispense_Status, InsurancePlanId) values " +
                     "(9001, @p0, 30, @p2, 'Dispensed', null), (9002, @p0, 10, @p2, 'Dispensed', 7), (9003, @p0, 5, @p3, 'Dispensed', null), " +
                     "(9004, @p1, 2, @p2, 'Dispensed', null), (9005, @p0, 99, @p2, 'Pending', null)", low, narcotic, today.AddDays(-2), today.AddDays(-20));
            // Within the last seven days Furosemide 40 has prescriptions 9001 and 9002 dispensed,
            // 30 + 10 = 40, while 9003 is older and 9005 still pending. Furosemide 20, with 50 on
            // hand over its minimum of 10 and nothing dispensed, is not reordered.
            DataRow reorder = drugs.ReOrderInventoryReport(Day(today.AddDays(-7)), Day(today), "").Tables[0].Rows.Cast<DataRow>().Single(r => (long)r["RecordID"] == low);
            Assert.Equal(40m, reorder["QtyDispensed"]);
            Assert.Equal(96m, reorder["ReorderQty"]);
            Assert.DoesNotContain(ok, Ids(drugs.ReOrderInventoryReport(Day(today.AddDays(-7)), Day(today), "").Tables[0]));

            // Over thirty days 9003 joins, giving 3 prescriptions and 30 + 10 + 5 = 45, while the
            // pending 9005 stays out.
            DataRow all = drugs.DrugDispenseReport(low.ToString(), "", Day(today.AddDays(-30)), Day(today)).Rows.Cast<DataRow>().Single();
            Assert.Equal(3L, all["RxCount"]);
            Assert.Equal(45m, all["QtyDispensed"]);
            // With the last argument 1, only 9001, which has no insurance plan, is counted; 9002
            // has plan 7.
            DataRow cash = drugs.DrugDispenseReport(low.ToString(), "", Day(today.AddDays(-7)), Day(today), "", "", 1).Rows.Cast<DataRow>().Single();
            Assert.Equal(1L, cash["RxCount"]);
            // Filtered on class 2, the report lists only the fentanyl patch, dispensed as 9004.
            Assert.Equal(new[] { narcotic }, Ids(drugs.DrugDispenseReport("", "2", Day(today.AddDays(-7)), Day(today), "", "", 0)));
        }

        [Fact]
        public void D19_PrescriberDetailsAreRead()
        {
            long doc = Convert.ToInt64(Db.Scalar("insert into Rx_Prescriber (FirstName, LastName, NPI) values ('Ana', 'Ruiz', '1234567893') returning RecordID"));
            Assert.Equal("1234567893", drugs.GetDocInfo(doc.ToString()).Rows[0]["NPI"]);
        }

        [Fact]
        public void D20_ChildRowsOfADrugAreDeletedByItsId()
        {
            long rec = Save("Prednisone 10", "70707-0001-01");
            drugs.AddDrugPrice(new Drug { RefRecordId = rec, DPquantity = "10", DPRetailPrice = "3.00", Status = "1" });
            drugs.AddDrugPrice(new Drug { RefRecordId = rec, DPquantity = "20", DPRetailPrice = "5.00", Status = "1" });
            // DeleteDrug runs the named procedure and function with the drug's RefRecordId,
            // removing both price rows at once.
            Assert.Equal("12345", drugs.DeleteDrug(new Drug { Procedure = "RXP_DrugPrice", Function = "DrugPrice.Delete", RefRecordId = rec }));
            Assert.Empty(drugs.SearchDrugPrice(rec).Rows);
        }
    }
}
