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
    END CASE;
END $$;
