/*
 * Exercises the Drug class against the database. Each test saves drugs, compounds, price tiers or
 * price history through Drug's methods, then reads the rows back through Drug's own queries or
 * through direct SQL via Db and compares columns. SaveDrug is the shared setup path: it calls
 * AddDrugDetail with no ingredients and the given generic links, optionally sets the on-hand
 * quantity in a second call, and returns the new record id parsed from the out string. Each test
 * uses its own names and NDCs, so lookups by name or NDC find only that test's rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DrateFen.BLL;
using Xunit;

namespace DrateFen.Tests
{
    public class DrugTests
    {
        /// <summary>
        /// Serves only as the receiver for calls that take all their data as arguments; its own
        /// fields are never set, so all tests can share it.
        /// </summary>
        static readonly Drug drugs = new Drug();
        /// <summary>
        /// Passed for each of the ten parallel ingredient arrays; empty arrays mean no ingredient
        /// rows are written.
        /// </summary>
        static readonly string[] none = new string[0];

        // Saves a plain drug through the drug screen's call, with its generic links.
        internal static long SaveDrug(string name, string ndc, string type = "", string controlClass = "", GenericDrug[] links = null,
                                      string qoh = null, string minQoh = null, string compound = null)
        {
            // MaxQtyOnHand is "100" only when a minimum is given, otherwise both stay null.
            // PricePerItem is what later reads back as RetailPrice.
            var drug = new Drug { DrugDescruption = name, NDCProductID = ndc, DrugType = type, ControlClass = controlClass, DrugAWP = "10.00", PricePerItem = "1.25",
                                  AcquisitionCost = "2.00", MinimumQtyOnHand = minQoh, MaxQtyOnHand = minQoh == null ? null : "100", CompoundDrug = compound, Manufacturer = "Acme" };
            string id;
            // The second Drug carries the compound detail and the last carries the generic links.
            // A null links argument becomes an empty array, so genericdrug is never null here. The
            // new id comes back as a string through out.
            Assert.True(drug.AddDrugDetail(drug, new Drug(), none, none, none, none, none, none, none, none, none, none,
                                           new Drug { genericdrug = links ?? new GenericDrug[0] }, out id));
            // The quantity is set by a separate call that needs the id from the save, so it can
            // only run afterwards, and only when qoh is given.
            if (qoh != null)
                drugs.UpdateDrugCurrentQOH(new Drug { RecordId = long.Parse(id), DrugDescruption = name, CurrentQtyOnHand = qoh });
            return long.Parse(id);
        }

        /// <summary>
        /// Turns one column into strings in the table's row order; a DBNull cell becomes an empty
        /// string.
        /// </summary>
        static string[] Column(DataTable table, string name) => table.Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToArray();

        [Fact]
        public void D1_D6_D7_DrugIsSavedWithGenericLinksAndUpdatedWithOneDetailRow()
        {
            // The two generics are saved first so that their record ids exist to link to the
            // brand.
            long g1 = SaveDrug("Amoxicillin 500 generic A", "11111-0001-01"), g2 = SaveDrug("Amoxicillin 500 generic B", "11111-0002-01");
            var links = new[] { new GenericDrug { GenericDrugID = g1 }, null, new GenericDrug { GenericDrugID = g2 } };
            long brand = SaveDrug("Amoxil 500", "22222-0001-01", links: links);

            DataRow row = drugs.GetID(brand).Rows[0];
            Assert.Equal("Amoxil 500", row["Drug_Name"]);
            Assert.Equal(1.25m, row["RetailPrice"]);
            Assert.Equal(new[] { "11111-0001-01", "11111-0002-01" }, Column(drugs.GetGenDrugBrand(brand), "NDC"));
            Assert.Single(drugs.SearchDrugCompDetail(brand).Rows);

            var edit = new Drug { RecordId = brand, DrugDescruption = "Amoxil 500 caps", NDCProductID = "22222-0001-01" };
            Assert.True(drugs.UpdateDrugDescription(edit, new Drug { DosageDesriptionCode = "CAP" }, none, none, none, none, none, none, none, none, none, none,
                                                    new Drug { genericdrug = new[] { new GenericDrug { GenericDrugID = g2 } } }));
            Assert.Equal("Amoxil 500 caps", drugs.GetID(brand).Rows[0]["Drug_Name"]);
            Assert.Equal("CAP", drugs.SearchDrugCompDetail(brand).Rows.Cast<DataRow>().Single()["Dos_fr_des_code"]);
            Assert.Equal(new[] { "Amoxicillin 500 generic B" }, Column(drugs.GetGenDrugBrand(brand), "GenericDrug"));
        }

        [Fact]
        public void D1_FailingSaveRollsTheWholeDrugBack()
        {
            var drug = new Drug { DrugDescruption = "Half saved", NDCProductID = "33333-0001-01" };
            string id;
            // an ingredient whose arrays are too short fails after the drug row was written
            Assert.ThrowsAny<Exception>(() => drug.AddDrugDetail(drug, new Drug(), new[] { "44444-0001-01" }, none, none, none, none, none, none, none, none, none,
                                                                 new Drug { genericdrug = new GenericDrug[0] }, out id));
            // The drug row was written before the failure, so finding no row shows the whole save
            // was rolled back.
            Assert.Empty(Db.Query("select * from Rx_Drug where Drug_Name = 'Half saved'").Rows);
            // so does a compound detail the database refuses
            Assert.ThrowsAny<Exception>(() => drug.AddDrugDetail(drug, new Drug { CompoundType = new string('C', 51) }, none, none, none, none, none, none, none, none, none, none,
                                                                 new Drug { genericdrug = new GenericDrug[0] }, out id));
            // A 51-character compound type is refused, and again no drug row is left.
            Assert.Empty(Db.Query("select * from Rx_Drug where Drug_Name = 'Half saved'").Rows);
            // a second active drug with the same NDC gets no id back
            SaveDrug("First", "55555-0001-01");
            // Inside SaveDrug either a false result from AddDrugDetail or an id that does not
            // parse raises, so ThrowsAny covers both.
            Assert.ThrowsAny<Exception>(() => SaveDrug("Second", "55555-0001-01"));
            Assert.Empty(Db.Query("select * from Rx_Drug where Drug_Name = 'Second'").Rows);
        }

        [Fact]
        public void D2_D5_D6_CompoundIsSavedWithItsIngredientsAndEdited()
        {
            var compound = new Drug { DrugDescruption = "Magic mouthwash", NDCProductID = "COMP-0001", CompoundDrug = "Y" };
            var detail = new Drug { CompoundType = "Oral", DispenseUnit = "ML" };
            // The ten arrays are parallel: index i in each describes ingredient i. The blank
            // middle slot is skipped, so only two cost rows come back.
            string[] ids = { "60505-0001-01", "", "60505-0002-01" };
            string id;
            Assert.True(drugs.AddDrugCompoundDetail(compound, detail, ids, new[] { "Lidocaine", "", "Maalox" }, new[] { "4.00", "", "2.50" },
                new[] { "3.00", "", "1.80" }, new[] { "L1", "", "L2" }, new[] { "12/2027", "", "01/2028" }, new[] { "03", "", "03" },
                new[] { "60", "", "120" }, new[] { "4.00", "", "2.50" }, new[] { "", "", "" }, out id));
            long rec = long.Parse(id);
            DataTable cost = drugs.SearchDrugCompDetailCost(rec);
            // ProductID is the NDC with its dashes removed, e.g. 60505-0001-01 becomes
            // 60505000101.
            Assert.Equal(new[] { "6050500010", "6050500020" }.Select(s => s + "1"), Column(cost, "ProductID"));
            // Quantities come from the eighth array, and the blank slot leaves no row.
            Assert.Equal(new[] { "60", "120" }, Column(cost, "Quantity"));
            Assert.Equal("Oral", drugs.GetCompoundID(rec).Rows[0]["CompoundType"]);
            // compounds without an NDC don't take each other's
            foreach (string name in new[] { "Mix A", "Mix B" })
                Assert.True(drugs.AddDrugCompoundDetail(new Drug { DrugDescruption = name, NDCProductID = "", CompoundDrug = "Y" }, new Drug(),
                                                        none, none, none, none, none, none, none, none, none, none, out id));

            // Procedure names the stored procedure the update runs. Row 1 is the second
            // ingredient, and RefRecordId ties it to the compound.
            var costRow = new Drug { Procedure = "RXP_Drugcmddtl", RecordId = (long)cost.Rows[1]["RecordID"], RefRecordId = rec, ProductName = "Maalox plus",
                                     NDCProductID = "60505-0002-01", DPquantity = "100", Status = "1" };
            Assert.Equal("12345", drugs.UpdateDrugCompDetailCost(costRow));
            // Status is not written by UpdateDrugCompDetailCost but by the separate status call
            // that follows.
            costRow.Status = "0";
            drugs.UpdateDrugCompDetailStatus(costRow);
            // The detail row's id is read back first because the update addresses the row by
            // RecordId.
            var detailRow = new Drug { RecordId = (long)drugs.SearchDrugCompDetail(rec).Rows[0]["RecordID"], RefRecordId = rec, CompoundType = "Topical" };
            drugs.UpdateDrugCompDetail(detailRow);

            // Row 1 is still the second ingredient after the edits, so the checks read the row
            // that was changed.
            DataRow edited = drugs.SearchDrugCompDetailCost(rec).Rows[1];
            Assert.Equal("100", edited["Quantity"]);
            Assert.Equal("0", edited["Status"]);
            Assert.Equal("Topical", drugs.SearchDrugCompDetail(rec).Rows[0]["CompoundType"]);
        }

        [Fact]
        public void D3_D4_RowIsSavedWithoutTransactionThenQuantityPricesAndStatusChange()
        {
            // Process dispatches on Function. "Drug.Add" inserts the row and returns the new id
            // both as its result and through out.
            var drug = new Drug { Procedure = "RXP_Drug", Function = "Drug.Add", DrugDescruption = "Loratadine 10", NDCProductID = "66666-0001-01", CurrentQtyOnHand = "12" };
            string id;
            long rec = long.Parse(drug.Process(drug, out id));
            Assert.Equal(id, rec.ToString());
            Assert.Equal(12m, drugs.GetID(rec).Rows[0]["Current_Qty_On_Hand"]);
            drug.Function = "Drug.Update";
            drug.RecordId = rec;
            // The first argument is read before Process runs, so the id from the add is compared
            // with what "Drug.Update" returns.
            Assert.Equal(id, drug.Process(drug, out id));

            // One object carries the quantity and all three prices, so both update calls read
            // their values from it.
            var change = new Drug { RecordId = rec, DrugDescruption = "Loratadine 10", CurrentQtyOnHand = "40", DrugAWP = "21.50", AcquisitionCost = "9.75", PricePerItem = "0.80" };
            Assert.Equal("12345", drugs.UpdateDrugCurrentQOH(change));
            Assert.Equal("12345", drugs.UpdateDrugAllPrice(change));
            change.Status = "0";
            // Status is changed by its own call; it reads back as the string "0".
            drugs.UpdateStatus(change);

            DataRow row = drugs.GetID(rec).Rows[0];
            Assert.Equal(40m, row["Current_Qty_On_Hand"]);
            Assert.Equal(21.5m, row["Drug_AWP"]);
            Assert.Equal(9.75m, row["Acquisition_Cost"]);
            Assert.Equal(0.8m, row["RetailPrice"]);
            Assert.Equal("0", row["Status"]);
        }

        [Fact]
        public void D7_GenericDrugProcessWritesEveryLink()
        {
            long brand = SaveDrug("Zocor 20", "77777-0001-01");
            // The links carry only name and NDC, no GenericDrugID; GenericDrugProcess writes each
            // of them under the brand's RecordId.
            var writer = new Drug { Procedure = "RXP_InsertGenDrug", RecordId = brand, Status = "1",
                                    genericdrug = new[] { new GenericDrug { GenericDrugName = "Simvastatin 20 A", GenericNdcNo = "77777-1001-01" },
                                                          new GenericDrug { GenericDrugName = "Simvastatin 20 B", GenericNdcNo = "77777-1002-01" } } };
            Assert.Equal("12345", writer.GenericDrugProcess(writer));
            // Both links come back, in the order they were given.
            Assert.Equal(new[] { "Simvastatin 20 A", "Simvastatin 20 B" }, Column(drugs.GetGenDrugBrand(brand), "GenericDrug"));
        }

        [Fact]
        public void D8_D9_PriceTierIsFoundByThePriceCheck()
        {
            long rec = SaveDrug("Cetirizine 10", "88888-0001-01");
            // RefRecordId and DrugID both hold the drug's id; DPquantity is the tier's quantity.
            var tier = new Drug { RefRecordId = rec, DrugID = rec.ToString(), DPquantity = "30", DPRetailPrice = "6.99", PricePerItem = "0.25", Status = "1" };
            Assert.Equal("12345", drugs.AddDrugPrice(tier));
            // The tier's own RecordId is looked up so that UpdateDrugPrice addresses the existing
            // row instead of adding one.
            tier.RecordId = (long)drugs.SearchDrugPrice(rec).Rows[0]["RecordID"];
            tier.DPRetailPrice = "5.99";
            drugs.UpdateDrugPrice(tier);
            drugs.AddDrugPrice(new Drug { RefRecordId = rec, DrugID = rec.ToString(), DPquantity = "90", DPRetailPrice = "15.00", Status = "1" });

            Assert.Equal(5.99m, drugs.GetDrugID(tier.RecordId).Rows[0]["Price"]);
            // The string overload matches a lower-case fragment of the name as well as the NDC
            // without dashes; prices come back as strings with four decimals.
            Assert.Equal(new[] { "5.9900", "15.0000" }, Column(drugs.SearchDrugPrice("cetiri"), "Price"));
            Assert.Equal(new[] { "5.9900", "15.0000" }, Column(drugs.SearchDrugPrice("88888000101"), "Price"));
            tier.Status = "0";
            drugs.UpdateStatusDrugPrice(tier);
            // After the 30-unit tier is set to status 0, GetPriceList returns only the active
            // 90-unit tier.
            Assert.Equal(new[] { "90.000" }, Column(drugs.GetPriceList(rec.ToString()), "Quantity"));
        }

        [Fact]
        public void D10_PriceChangeIsRecorded()
        {
            long rec = SaveDrug("Metformin 500", "99999-0001-01");
            // Arguments are drug id, NDC, two prices, user and change mode; the fourth value is
            // stored as AWP.
            drugs.DrugPriceHistory(rec.ToString(), "99999-0001-01", "3.10", "12.40", "tech1", "Manual");
            // Single shows that one call writes exactly one history row.
            DataRow row = Db.Query("select * from Rx_DrugPriceHistory where DrugRecordID = @p0", rec).Rows.Cast<DataRow>().Single();
            Assert.Equal(12.4m, row["AWP"]);
            Assert.Equal("Manual", row["PriceChangedMode"]);
        }
    }
}
