-- Inventory: adjustments and returns to vendor move a drug's quantity on hand
-- (ItemID is the drug's RecordID); the OTC and narcotic reports read them.

CREATE TABLE POS_InventoryUpdate (
    RecordID bigserial PRIMARY KEY,
    Type varchar(50),
    ItemID bigint,
    PurchaseDate timestamp,
    VendorID varchar(50),
    Remark varchar(500),
    Particular varchar(500),
    InvoiceNo varchar(50),
    AcqCost numeric(14, 4),
    QtyCredited numeric(14, 3) DEFAULT 0,
    QtyDebited numeric(14, 3) DEFAULT 0,
    RefRecordID varchar(50),
    CreatedBy varchar(50),
    Reason varchar(200),
    InventoryType varchar(10),
    Status varchar(10) DEFAULT 'Active',
    CreatedDate timestamp,
    ModifiedDate timestamp
);

CREATE FUNCTION move_stock(drug bigint, qty numeric) RETURNS void LANGUAGE sql AS $$
    UPDATE Rx_Drug SET Current_Qty_On_Hand = coalesce(Current_Qty_On_Hand, 0) + coalesce(qty, 0) WHERE RecordID = drug;
$$;

-- InventoryUpdate.Status voids an active entry (or restores a void one), with its stock.
CREATE FUNCTION POSP_InventoryUpdate(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
DECLARE
    id bigint := (p->>'recordid')::bigint;
    old POS_InventoryUpdate;
    new POS_InventoryUpdate;
BEGIN
    errorcode := 12345;
    SELECT * INTO old FROM POS_InventoryUpdate WHERE RecordID = id;
    IF old.Status = 'Active' THEN
        PERFORM move_stock(old.ItemID, old.QtyDebited - old.QtyCredited);
    END IF;
    CASE lower(p->>'func')
    WHEN 'inventoryupdate.add' THEN
        id := insert_row('POS_InventoryUpdate', p);
    WHEN 'inventoryupdate.update' THEN
        PERFORM update_row('POS_InventoryUpdate', p, 'recordid', ARRAY['createddate', 'status']);
    WHEN 'inventoryupdate.status' THEN
        UPDATE POS_InventoryUpdate SET Status = CASE WHEN Status = 'Active' THEN 'Inactive' ELSE 'Active' END,
               ModifiedDate = (p->>'modifieddate')::timestamp WHERE RecordID = id;
    WHEN 'inventoryupdate.delete' THEN
        DELETE FROM POS_InventoryUpdate WHERE RecordID = id;
    END CASE;
    SELECT * INTO new FROM POS_InventoryUpdate WHERE RecordID = id;
    IF new.Status = 'Active' THEN
        PERFORM move_stock(new.ItemID, new.QtyCredited - new.QtyDebited);
    END IF;
END $$;

CREATE TABLE POS_InventoryReturn (
    RecordID bigserial PRIMARY KEY,
    VendorID varchar(50),
    ItemID bigint,
    Particular varchar(500),
    InvoiceNo varchar(50),
    QtyDebited numeric(14, 3),
    AcqCost numeric(14, 4),
    CreatedBy varchar(50),
    InventoryType varchar(10),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

-- A return to vendor (@IsEditMode '1' edits return @Recordid, @IsDelete '1' deletes it; neither
-- changes anything when there is no such return).
CREATE FUNCTION RXP_POSInventoryReturn(p jsonb) RETURNS void LANGUAGE plpgsql AS $$
DECLARE
    old POS_InventoryReturn;
    id bigint := (p->>'recordid')::bigint;
BEGIN
    SELECT * INTO old FROM POS_InventoryReturn WHERE RecordID = id;
    IF p->>'isdelete' = '1' OR p->>'iseditmode' = '1' THEN
        IF NOT FOUND THEN
            RETURN;
        END IF;
        PERFORM move_stock(old.ItemID, old.QtyDebited);
        DELETE FROM POS_InventoryReturn WHERE RecordID = id;
    END IF;
    IF coalesce(p->>'isdelete', '0') <> '1' THEN
        IF p->>'iseditmode' <> '1' THEN
            id := NULL;
        END IF;
        INSERT INTO POS_InventoryReturn (RecordID, VendorID, ItemID, Particular, InvoiceNo, QtyDebited, AcqCost, CreatedBy, InventoryType, CreatedDate, ModifiedDate)
        VALUES (coalesce(id, nextval(pg_get_serial_sequence('pos_inventoryreturn', 'recordid'))), p->>'vendorid', nullif(p->>'itemid', '')::bigint,
                p->>'particular', p->>'invoiceno', nullif(p->>'qtydebited', '')::numeric, nullif(p->>'acqcost', '')::numeric, p->>'createdby',
                p->>'inventorytype', coalesce(old.CreatedDate, (p->>'currentdate')::timestamp), (p->>'currentdate')::timestamp);
        PERFORM move_stock(nullif(p->>'itemid', '')::bigint, -nullif(p->>'qtydebited', '')::numeric);
    END IF;
END $$;

-- Purchases (credited adjustments) of OTC drugs, for the OTC reports.
CREATE VIEW POS_OTCPurchase AS
SELECT i.*, d.Drug_Name, d.NDC_ProductID, d.Current_Qty_On_Hand
  FROM POS_InventoryUpdate i JOIN Rx_Drug d ON d.RecordID = i.ItemID
 WHERE upper(d.Drug_Type) = 'OTC' AND i.Status = 'Active';

-- Process.Narcotic: stock movements of narcotic drugs between two days (argument3: one drug).
CREATE FUNCTION RXP_NarcoticInvMgmt(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
DECLARE
    drug text := nullif(nullif(p->>'argument3', ''), '0');
BEGIN
    IF lower(p->>'func') = 'process.narcotic' THEN
        OPEN rs FOR SELECT d.RecordID AS DrugRecordID, d.Drug_Name, d.NDC_ProductID, d.Control_Class, m.EntryDate, m.Entry,
                           m.QtyIn, m.QtyOut, d.Current_Qty_On_Hand
          FROM (SELECT ItemID, PurchaseDate AS EntryDate, coalesce(Type, 'Adjustment') AS Entry, QtyCredited AS QtyIn, QtyDebited AS QtyOut
                  FROM POS_InventoryUpdate WHERE Status = 'Active'
                UNION ALL
                SELECT ItemID, CreatedDate, 'Return to vendor', 0, QtyDebited FROM POS_InventoryReturn) m
          JOIN Rx_Drug d ON d.RecordID = m.ItemID
         WHERE coalesce(d.Control_Class, '') NOT IN ('', '0') AND (drug IS NULL OR d.RecordID = drug::bigint)
           AND m.EntryDate::date BETWEEN (p->>'argument1')::date AND (p->>'argument2')::date
         ORDER BY m.EntryDate, d.Drug_Name;
    END IF;
END $$;
