/*
 * Exercises the POS classes against the database: device and PCCharge settings, departments with
 * categories, one-click items, drawer balances, receipts, stock adjustments and vendor returns.
 * Drug and receipt rows they depend on are inserted with plain SQL through Db. Each test then
 * drives the class methods and reads the results back through the classes' own lists and reports,
 * or through Qoh for stock. Reports take date ranges as MM/dd/yyyy strings built by Day, and most
 * ranges cover today, the day the rows are written.
 */
using System;
using System.Data;
using System.Linq;
using DrateFen.BLL;
using DrateFen.BLL.POS;
using Xunit;

namespace DrateFen.Tests
{
    public class PosTests
    {
        static readonly DateTime today = DateTime.Today;
        /// <summary>
        /// The '/' in the pattern is replaced by the current culture's date separator.
        /// </summary>
        static string Day(DateTime d) => d.ToString("MM/dd/yyyy");

        // Drug rows are written by the drug screens; here they are test data.
        static long TestDrug(string name, string type, string controlClass, int qoh) => Convert.ToInt64(Db.Scalar(
            "insert into Rx_Drug (Drug_Name, NDC_ProductID, Drug_Type, Control_Class, Current_Qty_On_Hand) values (@p0, @p1, @p2, @p3, @p4) returning RecordID",
            name, "NDC-" + name, type, controlClass, qoh));
        /// <summary>
        /// Reads the on-hand quantity straight from Rx_Drug, so each stock call's effect can be
        /// checked by itself.
        /// </summary>
        static decimal Qoh(long drug) => (decimal)Db.Scalar("select Current_Qty_On_Hand from Rx_Drug where RecordID = @p0", drug);

        [Fact]
        public void S1_S2_DeviceIsAddedUpdatedReadAndDeleted()
        {
            var device = new DeviceSetting { Type = "Card reader", DeviceID = "41", CommType = "IP", IPAddress = "10.0.0.41", IPPort = "9100", IPSSL = "1" };
            Assert.Equal("12345", device.AddDevice(device));
            // AddDevice does not return the record id, so the new row is found in the full list by
            // its DeviceID.
            string id = device.List(new DeviceSetting()).Rows.Cast<DataRow>().Single(r => (int)r["DeviceID"] == 41)["RecordID"].ToString();
            device.IPPort = "9200";
            device.UpdateDevice(device, id);
            DataRow row = device.GetDeviceRecord(new DeviceSetting(), id).Rows[0];
            Assert.Equal("9200", row["IPPort"]);
            // IPSSL is sent as the string "1" and comes back as the integer 1.
            Assert.Equal(1, row["IPSSL"]);

            device.DeleteDevice(new DeviceSetting(), id);
            // After the delete, the lookup returns no rows rather than throwing.
            Assert.Empty(device.GetDeviceRecord(new DeviceSetting(), id).Rows);
        }

        [Fact]
        public void S3_S4_PCChargeSettingsOfAPCIDAreSavedAndRead()
        {
            var pc = new PCCharge { PCID = 31, UserName = "store1", CashierName = "Kim", IPAddress = "10.0.0.5", Port = "31419", PcChargeVersion = "5.9" };
            Assert.Equal("12345", pc.AddUser(pc));
            // A second AddUser for the same PCID returns a different result string than the first;
            // UpdateUser then addresses the row by that PCID.
            Assert.Equal("12381", pc.AddUser(pc));
            pc.Port = "31420";
            pc.UpdateUser(pc, 31);
            DataRow row = pc.GetUserRecord(new PCCharge(), 31).Rows[0];
            Assert.Equal("31420", row["Port"]);
            Assert.Equal("5.9", row["PCChargeVersion"]);
            Assert.Contains(pc.List(new PCCharge()).Rows.Cast<DataRow>(), r => (long)r["PCID"] == 31);
        }

        /// <summary>
        /// Builds an active category whose description is derived from its name.
        /// </summary>
        static POSCategory Category(string name) => new POSCategory { CategoryName = name, CategoryDescription = name + " items", Active = "1", Createdby = "3" };

        [Fact]
        public void S5_S6_S8_DepartmentWithCategoriesIsSavedAndUpdatedWithOneCopyEach()
        {
            var dept = new POSDept { DepartmentName = "Cosmetics", DeptDescription = "Beauty", Tax = 8.875m, Active = "1", Createdby = "3",
                                     posCategory = new[] { Category("Lipstick"), Category("Nail polish") } };
            Assert.True(dept.DeptAdd(dept));
            // DeptAdd does not return the id, so it is found by department name in the rows of
            // POSCategory.GetID.
            dept.DepartmantId = new POSCategory().GetID().Rows.Cast<DataRow>().Single(r => (string)r["Dept_Name"] == "Cosmetics")["Department_ID"].ToString();
            Assert.Equal(new[] { "Lipstick", "Nail polish" }, dept.GetDeptinfoID(dept.DepartmantId).Rows.Cast<DataRow>().Select(r => r["Category_Name"]));

            dept.DeptDescription = "Beauty and care";
            dept.ModifiedBy = "9";
            dept.posCategory = new[] { Category("Lipstick"), Category("Mascara") };
            Assert.True(dept.DeptUpdate(dept));
            DataTable info = dept.GetDeptinfoID(dept.DepartmantId);
            Assert.Equal(new[] { "Lipstick", "Mascara" }, info.Rows.Cast<DataRow>().Select(r => r["Category_Name"]));
            Assert.Equal("Beauty and care", info.Rows[0]["Description"]);
            Assert.Equal(8.875m, info.Rows[0]["Tax"]);
            Assert.Equal("9", Db.Scalar("select Modifiedby from POS_Department where Department_ID = @p0", long.Parse(dept.DepartmantId)));
            // Without an argument GetDeptinfoID returns one row per category across all
            // departments, so the department appears twice, once for each of its two categories.
            Assert.Equal(2, dept.GetDeptinfoID().Rows.Cast<DataRow>().Count(r => (string)r["Dept_Name"] == "Cosmetics"));
        }

        [Fact]
        public void S7_S15_OneClickItemIsInsertedUpdatedAndRead()
        {
            var item = new POSDept { OneClickItemName = "Coffee", OneClickItemPrice = "1.50", Active = "1", Tax = 0, Createdby = "3", BarCode = "0001", IsDispalyOnPOS = 1 };
            // The action string picks insert or update; the id argument is "0" for a new item.
            Assert.True(item.OneClickItemAdd(item, "OneClickItem.Add", "0"));
            long id = Convert.ToInt64(Db.Scalar("select RecordID from POS_OneClickItem where BarCode = '0001'"));
            item.OneClickItemPrice = "1.75";
            Assert.True(item.OneClickItemAdd(item, "OneClickItem.Update", id.ToString()));
            DataRow row = new InventoryUpdate().GetIDInventory(id).Rows[0];
            Assert.Equal(1.75m, row["Price"]);
            // The integer display flag reads back as the string "1".
            Assert.Equal("1", row["IsDispalyOnPOS"]);
        }

        [Fact]
        public void S9_A7_S12_DrawerBalancesAreSeenByTheCheckAndTheEndOfDayReports()
        {
            var drawer = new RxPOSOpeningBalence { OpeningBalence = "150.00", PickUpBalance = "60.00", Remark = "safe drop", CreatedBy = "kim" };
            Assert.True(drawer.Process(drawer, "3"));
            Assert.NotEmpty(new Admins().CheckOpeningBalence().Rows);
            Assert.True(drawer.InsertCash(new RxPOSOpeningBalence { OpeningBalence = "20.00", CreatedBy = "kim" }, "3"));
            Assert.True(drawer.Process1(drawer, "3"));
            Assert.True(drawer.ProcessLottoBalance(new RxPOSOpeningBalence { PickUpBalance = "35.00", CreatedBy = "kim" }, "3"));
            Assert.False(drawer.Process(drawer, "not a number"));

            // With one day as the range, each kind of entry is totalled separately: 150 opening,
            // 20 cash equivalent, 60 pick-up, 35 lotto.
            DataRow eod = drawer.GetEODReceiptData(Day(today), Day(today)).Rows[0];
            Assert.Equal(150m, eod["OpeningBalance"]);
            Assert.Equal(20m, eod["CashEquivalent"]);
            Assert.Equal(60m, eod["PickUp"]);
            Assert.Equal(35m, eod["Lotto"]);
            // Four history rows, matching the four calls that returned true; the failed call adds
            // none.
            Assert.Equal(4, drawer.GetEODHistoryData(Day(today), Day(today)).Rows.Count);
            Assert.Equal("safe drop", drawer.GetEODMessageData(Day(today), Day(today)).Rows.Cast<DataRow>().Single()["Remark"]);
            // A range with no entries still yields one row, with zeros.
            Assert.Equal(0m, drawer.GetEODReceiptData(Day(today.AddDays(-2)), Day(today.AddDays(-1))).Rows[0]["OpeningBalance"]);
        }

        [Fact]
        public void S10_S11_ReceiptsAreFoundForReprintAndInTheCashLedger()
        {
            // Receipts are written by the POS sale screens; here they are test data.
            Db.Query("insert into POS_Receipt (BillNo, ReceiptDate, PayMode, Amount) values ('B-77', @p0, 'Cash', 12.5), ('B-78', @p0, 'Card', 9), ('B-70', @p1, 'Cash', 4)",
                     today.AddDays(-20).AddHours(10), today.AddDays(-30));
            var pos = new RxPOSOpeningBalence();
            DateTime day = today.AddDays(-20);
            // The two bills stamped 10:00 on that day are found, in bill order; B-70, ten days
            // earlier, is outside the range.
            Assert.Equal(new[] { "B-77", "B-78" }, pos.GetReceiptReprint(Day(day), Day(day), "").Rows.Cast<DataRow>().Select(r => r["BillNo"]));
            // day minus ten days is exactly B-70's date, so the range includes it, and the bill
            // number narrows the result to that one row.
            Assert.Single(pos.GetReceiptReprint(Day(day.AddDays(-10)), Day(day), "B-70").Rows);
            // a pick-up made after the sale, in the same second
            Db.Query("insert into POS_DrawerBalance (BalanceType, Amount, CreatedDate) values ('PickUp', 5, @p0)", day.AddHours(10));
            // Only the cash receipt and the pick-up appear; the card receipt does not. The running
            // balance goes 12.5, then 12.5 - 5 = 7.5, with the sale listed before the pick-up made
            // in the same second.
            DataTable cash = pos.GetBatchData(Day(day), Day(day));
            Assert.Equal(new object[] { "Receipt B-77", "PickUp" }, cash.Rows.Cast<DataRow>().Select(r => r["Entry"]));
            Assert.Equal(new object[] { 12.5m, 7.5m }, cash.Rows.Cast<DataRow>().Select(r => r["CashInDrawer"]));
        }

        [Fact]
        public void S13_S15_S17_AdjustmentsMoveStockAndShowInTheOtcReport()
        {
            long drug = TestDrug("Ibuprofen 200", "OTC", "", 10);
            // A purchase credits 24 to the 10 on hand, giving 34.
            var inv = new InventoryUpdate { ItemID = drug.ToString(), Type = "Purchase", VendorID = "MCK", AcqCost = "2.50", QtyCrebited = "24", QtyDebited = "0", PurchseDate = today };
            Assert.Equal("12345", inv.AddInventoryUpdateDetail(inv));
            Assert.Equal(34m, Qoh(drug));
            inv.RecordID = (long)inv.List().Rows.Cast<DataRow>().Single(r => (long)r["ItemID"] == drug)["RecordID"];
            inv.QtyCrebited = "20";
            // Changing the credit to 20 applies only the difference: 34 - 24 + 20 = 30.
            inv.UpdateInventoryUpdateDetail(inv);
            Assert.Equal(30m, Qoh(drug));
            Assert.Equal(20m, inv.GetID(inv.RecordID).Tables[0].Rows[0]["QtyCredited"]);

            DataRow otc = inv.GetIDForOTC(drug.ToString(), Day(today), Day(today), "MCK").Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("Ibuprofen 200", otc["Drug_Name"]);
            Assert.Empty(inv.GetIDForOTC(drug.ToString(), Day(today), Day(today), "ABC").Tables[0].Rows);
            Assert.Empty(inv.GetIDForOTC(drug.ToString(), Day(today.AddDays(-9)), Day(today.AddDays(-1)), "").Tables[0].Rows);
            // TotalCost is quantity times cost: 20 × 2.50 = 50.
            Assert.Equal(50m, inv.GetIDForOTCtotal(drug.ToString(), Day(today), Day(today)).Tables[0].Rows[0]["TotalCost"]);
            Assert.Single(inv.GetAllRecordOTC(drug.ToString()).Tables[0].Rows);

            // UpdateStatus toggles the adjustment: the first call takes the 20 back out (30 to
            // 10), and the second puts it back (10 to 30).
            inv.UpdateStatus(inv);
            Assert.Equal(10m, Qoh(drug));
            inv.UpdateStatus(inv);
            Assert.Equal(30m, Qoh(drug));
            // Deleting reverses the 20 once more (30 to 10) and removes the row from the OTC list.
            inv.DeleteInventoryDetail(inv);
            Assert.Equal(10m, Qoh(drug));
            Assert.Empty(inv.GetAllRecordOTC(drug.ToString()).Tables[0].Rows);
        }

        [Fact]
        public void S14_S18_ReturnsToVendorMoveStockAndShowInTheNarcoticReport()
        {
            long drug = TestDrug("Oxycodone 5mg", "", "2", 100);
            // A return debits 30 from the 100 on hand, giving 70.
            var ret = new InventoryUpdate { ItemID = drug.ToString(), VendorID = "MCK", QtyDebited = "30", AcqCost = "0.40", CreatedBy = "kim" };
            ret.ReturnInventory(ret);
            Assert.Equal(70m, Qoh(drug));
            ret.RecordID = Convert.ToInt64(Db.Scalar("select RecordID from POS_InventoryReturn where ItemID = @p0", drug));
            // Edit mode replaces the old quantity: 70 + 30 - 25 = 75.
            ret.IsEditMode = "1";
            ret.QtyDebited = "25";
            ret.ReturnInventory(ret);
            Assert.Equal(75m, Qoh(drug));

            // The narcotic report shows the edited quantity, 25, only for today's range.
            DataRow row = ret.NarcoticDrugDetail(Day(today), Day(today), drug.ToString()).Rows.Cast<DataRow>().Single();
            Assert.Equal(25m, row["QtyOut"]);
            Assert.Empty(ret.NarcoticDrugDetail(Day(today.AddDays(1)), Day(today.AddDays(2)), drug.ToString()).Rows);

            ret.IsDelete = "1";
            // Deleting the return restores all 25, back to 100.
            ret.ReturnInventory(ret);
            Assert.Equal(100m, Qoh(drug));
            // an edit of a return that is not there changes nothing; new returns still save
            ret.IsDelete = "0";
            ret.RecordID++;
            ret.ReturnInventory(ret);
            Assert.Equal(100m, Qoh(drug));
            ret.IsEditMode = "0";
            // With edit mode off, the same values save as a new return: 100 - 25 = 75.
            ret.ReturnInventory(ret);
            Assert.Equal(75m, Qoh(drug));
        }

        [Fact]
        public void S16_DrugSearchFindsByNameStart()
        {
            long drug = TestDrug("Zyrtec 10mg", "OTC", "", 5);
            // "zyrt" in lower case matches the start of the name, while "10mg" from the middle of
            // the name finds nothing, so only the start of the name is matched.
            Assert.Equal(drug, new InventoryUpdate().SearchDrug("zyrt").Rows.Cast<DataRow>().Single()["RecordID"]);
            Assert.Empty(new InventoryUpdate().SearchDrug("10mg").Rows);
        }
    }
}
