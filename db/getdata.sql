-- RXP_GetData (also called as RXP_Getdata): the shared reader. @func picks the branch; the values
-- come in @argument1 to @argument7.

CREATE FUNCTION RXP_GetData(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
DECLARE
    a1 text := p->>'argument1';
BEGIN
    CASE lower(p->>'func')
    WHEN 'printing.getid' THEN
        OPEN rs FOR SELECT * FROM Rx_Printing WHERE RecordID::text = a1;
    WHEN 'printing.list' THEN
        OPEN rs FOR SELECT * FROM Rx_Printing ORDER BY RecordID;
    WHEN 'printing.search' THEN
        OPEN rs FOR SELECT * FROM Rx_Printing WHERE POSPrinter ILIKE '%' || a1 || '%' ORDER BY RecordID;
    WHEN 'admins.getid' THEN
        OPEN rs FOR SELECT * FROM Rx_User WHERE RecordID = a1::bigint;
    WHEN 'admins.username' THEN
        OPEN rs FOR SELECT RecordID, Username FROM Rx_User ORDER BY Username;
    WHEN 'admins.list' THEN
        OPEN rs FOR SELECT * FROM Rx_User ORDER BY RecordID;
    WHEN 'admins.listcombo' THEN
        OPEN rs FOR SELECT RecordID, concat_ws(' ', FirstName, LastName) AS Name FROM Rx_User
                     WHERE lower(Status) IS DISTINCT FROM 'inactive' ORDER BY 2;
    WHEN 'admins.search' THEN
        OPEN rs FOR SELECT * FROM Rx_User WHERE concat_ws(' ', Username, FirstName, LastName) ILIKE '%' || a1 || '%' ORDER BY Username;
    WHEN 'pharmacy.getid' THEN
        OPEN rs FOR SELECT * FROM Rx_Pharmacy WHERE RecordID = a1::bigint;
    WHEN 'pharmacy.list' THEN
        OPEN rs FOR SELECT * FROM Rx_Pharmacy ORDER BY Name;
    WHEN 'pharmacy.search' THEN
        OPEN rs FOR SELECT * FROM Rx_Pharmacy WHERE Name ILIKE '%' || a1 || '%' ORDER BY Name;
    WHEN 'vendor.list' THEN
        OPEN rs FOR SELECT * FROM Rx_Vendor ORDER BY VendorName;
    WHEN 'vendor.search' THEN
        OPEN rs FOR SELECT * FROM Rx_Vendor WHERE VendorName ILIKE '%' || a1 || '%' ORDER BY VendorName;
    WHEN 'vendor.getid' THEN
        OPEN rs FOR SELECT * FROM Rx_Vendor WHERE VendorID = a1;
    WHEN 'inventory.getid' THEN
        OPEN rs FOR SELECT * FROM POS_InventoryUpdate WHERE RecordID = a1::bigint;
    WHEN 'inventory.list' THEN
        OPEN rs FOR SELECT i.*, d.Drug_Name FROM POS_InventoryUpdate i LEFT JOIN Rx_Drug d ON d.RecordID = i.ItemID ORDER BY i.RecordID;
    WHEN 'inventory.getposoneclick' THEN
        OPEN rs FOR SELECT * FROM POS_OneClickItem WHERE RecordID = a1::bigint;
    WHEN 'inventory.drugsearch' THEN
        OPEN rs FOR SELECT RecordID, Drug_Name, NDC_ProductID, Current_Qty_On_Hand, Acquisition_Cost FROM Rx_Drug
         WHERE Drug_Name ILIKE a1 || '%' ORDER BY Drug_Name;
    WHEN 'drug.getid' THEN
        OPEN rs FOR SELECT * FROM Rx_Drug WHERE RecordID = a1::bigint;
    WHEN 'cmpdtl.search' THEN
        OPEN rs FOR SELECT * FROM Rx_DrugCmpDtl WHERE RefRecordID = a1::bigint;
    WHEN 'cmpdtlcost.search' THEN
        OPEN rs FOR SELECT * FROM Rx_DrugCmpDtlCost WHERE RefRecordID = a1::bigint ORDER BY RecordID;
    WHEN 'drugcompound.getid' THEN
        OPEN rs FOR SELECT d.*, c.Dos_fr_des_code, c.Dis_unit_form, c.Route_admin, c.CompoundType
          FROM Rx_Drug d LEFT JOIN Rx_DrugCmpDtl c ON c.RefRecordID = d.RecordID WHERE d.RecordID = a1::bigint;
    WHEN 'getdrugbrand.search' THEN
        OPEN rs FOR SELECT g.RecordID, g.RefRecordID, coalesce(g.GenericDrug, d.Drug_Name) AS GenericDrug,
                           coalesce(g.NDC, d.NDC_ProductID) AS NDC, g.Status
          FROM Rx_GenericDrug g LEFT JOIN Rx_Drug d ON d.RecordID = g.RefRecordID WHERE g.DrugID = a1::bigint ORDER BY g.RecordID;
    WHEN 'drugprice.search' THEN
        OPEN rs FOR SELECT * FROM Rx_DrugPrice WHERE RefRecordID = a1::bigint ORDER BY Quantity;
    WHEN 'drugprice.getid' THEN
        OPEN rs FOR SELECT * FROM Rx_DrugPrice WHERE RecordID = a1::bigint;
    WHEN 'drug.price' THEN
        OPEN rs FOR SELECT * FROM Rx_DrugPrice WHERE (RefRecordID::text = a1 OR DrugID = a1) AND Status = '1' ORDER BY Quantity;
    WHEN 'drugprice.pricecheck' THEN
        -- the counter's price check: active drugs by name start or NDC, with their active tiers
        OPEN rs FOR SELECT d.RecordID, d.Drug_Name, d.NDC_ProductID, d.RetailPrice, d.RetailCashPrice, t.Quantity, t.Price
          FROM Rx_Drug d LEFT JOIN Rx_DrugPrice t ON t.RefRecordID = d.RecordID AND t.Status = '1'
         WHERE d.Status = '1' AND (d.Drug_Name ILIKE a1 || '%' OR replace(d.NDC_ProductID, '-', '') = replace(a1, '-', ''))
         ORDER BY d.Drug_Name, t.Quantity;
    WHEN 'drug.search' THEN
        -- the inventory look-up: drugs by name start with their inventory entries of a type
        OPEN rs FOR SELECT d.RecordID, d.Drug_Name, d.NDC_ProductID, d.Current_Qty_On_Hand, i.RecordID AS InventoryID, i.Type,
                           i.PurchaseDate, i.QtyCredited, i.AcqCost, i.VendorID
          FROM Rx_Drug d JOIN POS_InventoryUpdate i ON i.ItemID = d.RecordID AND i.Status = 'Active'
         WHERE d.Drug_Name ILIKE a1 || '%' AND i.Type = p->>'argument2' ORDER BY d.Drug_Name, i.PurchaseDate;
    WHEN 'drugforinventory.search' THEN
        OPEN rs FOR SELECT RecordID, Drug_Name, NDC_ProductID, Current_Qty_On_Hand, Acquisition_Cost FROM Rx_Drug d
         WHERE drug_listed(d, '') AND drug_kind(d) <> 'compound' AND (Drug_Name ILIKE a1 || '%' OR ndc_starts(NDC_ProductID, a1))
         ORDER BY Drug_Name;
    WHEN 'drug.listall' THEN
        OPEN rs FOR SELECT * FROM Rx_Drug ORDER BY Drug_Name;
    WHEN 'drugname.list' THEN
        OPEN rs FOR SELECT RecordID, Drug_Name, NDC_ProductID FROM Rx_Drug WHERE Status = '1' ORDER BY Drug_Name;
    WHEN 'drug.getname' THEN
        OPEN rs FOR SELECT RecordID, Drug_Name FROM Rx_Drug WHERE RecordID::text = a1;
    WHEN 'edumsg.search' THEN
        OPEN rs FOR SELECT * FROM Rx_DrugEduMsg WHERE RefRecordID = a1::bigint ORDER BY RecordID;
    WHEN 'vendoritem.list' THEN
        OPEN rs FOR SELECT v.*, d.Drug_Name FROM Rx_DrugVendorItem v LEFT JOIN Rx_Drug d ON d.RecordID = v.RefRecordID ORDER BY v.RecordID;
    WHEN 'vendoritem.search' THEN
        OPEN rs FOR SELECT * FROM Rx_DrugVendorItem WHERE RefRecordID = a1::bigint ORDER BY RecordID;
    WHEN 'drugwarningcode1.search', 'drugwarningcode2.search', 'drugwarningcode3.search' THEN
        OPEN rs FOR SELECT * FROM Rx_WarningCode WHERE Code ILIKE a1 || '%' OR Description ILIKE a1 || '%' ORDER BY Code;
    WHEN 'drugsigncode1.search', 'drugsigncode2.search', 'drugsigncode3.search' THEN
        OPEN rs FOR SELECT * FROM Rx_SigCode WHERE Code ILIKE a1 || '%' OR Description ILIKE a1 || '%' ORDER BY Code;
    WHEN 'dispenseprocess.getrx' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList WHERE RecordID = a1::bigint;
    WHEN 'byfilldate.search' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList WHERE Active AND Fill_Date::date BETWEEN a1::date AND (p->>'argument2')::date
           AND (coalesce(p->>'argument3', '') = '' OR Dispense_Status = p->>'argument3') ORDER BY Fill_Date, RecordID;
    WHEN 'bydispensestatus.search' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList WHERE Active AND Dispense_Status = a1 ORDER BY Fill_Date, RecordID;
    WHEN 'getrxofpatientindisp.search' THEN
        OPEN rs FOR SELECT * FROM Rx_DispenseQueue WHERE PatientID::text = a1 ORDER BY Fill_Date, RecordID;
    WHEN 'getrxofdrugindisp.search' THEN
        OPEN rs FOR SELECT * FROM Rx_DispenseQueue WHERE DrugId::text = a1 ORDER BY Fill_Date, RecordID;
    WHEN 'getrxpatientinf0indisp.search' THEN
        OPEN rs FOR SELECT * FROM Rx_DispenseQueue
         WHERE PatientName ILIKE a1 || '%' AND (coalesce(p->>'argument2', '') = '' OR Dispense_Status = p->>'argument2')
         ORDER BY PatientName, Fill_Date;
    WHEN 'getrxofdrugindisp.list' THEN
        OPEN rs FOR SELECT * FROM Rx_DispenseQueue ORDER BY PatientName, Fill_Date;
    WHEN 'getrxindisp.search' THEN
        OPEN rs FOR SELECT * FROM Rx_DispenseQueue WHERE RxID = a1::bigint ORDER BY RecordID;
    WHEN 'process.transmittedrx' THEN
        -- claims of a status (or every claim) transmitted between two days
        OPEN rs FOR SELECT * FROM Rx_ClaimList WHERE (coalesce(a1, '') = '' OR ClaimStatus = a1)
           AND TransmitDate::date BETWEEN (p->>'argument2')::date AND (p->>'argument3')::date ORDER BY TransmitDate, RecordID;
    WHEN 'patient.getid' THEN
        OPEN rs FOR SELECT * FROM Rx_Patient WHERE RecordID = a1::bigint;
    END CASE;
END $$;
