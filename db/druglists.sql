-- Drug lists, searches and reports (the OTC purchase reports among them), the education
-- messages and vendor items of a drug, and the warning and sig codes.

-- A drug's kind: compound, otc, narcotic or regular.
CREATE FUNCTION drug_kind(d Rx_Drug) RETURNS text LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE WHEN upper(d.Compound_Drug) = 'Y' THEN 'compound'
                WHEN upper(d.Drug_Type) = 'OTC' THEN 'otc'
                WHEN coalesce(d.Control_Class, '') NOT IN ('', '0') THEN 'narcotic'
                ELSE 'regular' END
$$;

-- The filter text of the lists and searches names a status (Active, Inactive) or a kind
-- (Narcotic, Regular, OTC, Compound); without one, and with a kind, only active drugs are listed.
CREATE FUNCTION drug_listed(d Rx_Drug, filter text) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE lower(coalesce(filter, ''))
           WHEN '' THEN d.Status = '1'
           WHEN 'active' THEN d.Status = '1'
           WHEN 'inactive' THEN d.Status = '0'
           ELSE d.Status = '1' AND drug_kind(d) = lower(filter) END
$$;

-- An NDC matches the text given when it starts with its digits, dashes aside.
CREATE FUNCTION ndc_starts(ndc text, digits text) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$
    SELECT replace(digits, '-', '') <> '' AND replace(ndc, '-', '') LIKE replace(digits, '-', '') || '%'
$$;

CREATE FUNCTION RXP_GetDrugData(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
DECLARE
    a1 text := p->>'argument1';
BEGIN
    CASE lower(p->>'func')
    WHEN 'drug.list' THEN
        OPEN rs FOR SELECT * FROM Rx_Drug d WHERE drug_kind(d) <> 'compound' AND drug_listed(d, a1) ORDER BY Drug_Name;
    WHEN 'drugcompound.list' THEN
        OPEN rs FOR SELECT * FROM Rx_Drug d WHERE drug_kind(d) = 'compound' AND drug_listed(d, CASE WHEN lower(a1) = 'compound' THEN '' ELSE a1 END)
         ORDER BY Drug_Name;
    WHEN 'drug.listblank' THEN
        -- the columns of the list with no rows, for an empty grid
        OPEN rs FOR SELECT * FROM Rx_Drug WHERE false;
    WHEN 'drug.checkqoh' THEN
        OPEN rs FOR SELECT RecordID, Drug_Name, NDC_ProductID, Current_Qty_On_Hand, a1::numeric AS RequestedQty,
                           coalesce(Current_Qty_On_Hand, 0) >= a1::numeric AS InStock
          FROM Rx_Drug WHERE replace(NDC_ProductID, '-', '') = replace(p->>'argument2', '-', '') AND Status = '1';
    END CASE;
END $$;

-- Dispensed prescriptions of drugs between two fill days, counted per drug.
CREATE FUNCTION dispensed(drug text, class text, from_day text, to_day text, type text, plan text, rxtype int)
RETURNS TABLE (RecordID bigint, Drug_Name varchar, NDC_ProductID varchar, Control_Class varchar, RxCount bigint, QtyDispensed numeric)
LANGUAGE sql STABLE AS $$
    SELECT d.RecordID, d.Drug_Name, d.NDC_ProductID, d.Control_Class, count(*), sum(rx.QtyFilled)
      FROM tbl_Prescription rx JOIN Rx_Drug d ON d.RecordID = rx.DrugId
     WHERE rx.Dispense_Status = 'Dispensed' AND rx.Fill_Date::date BETWEEN from_day::date AND to_day::date
       AND (coalesce(drug, '') IN ('', '0') OR d.RecordID::text = drug)
       AND (coalesce(class, '') = '' OR d.Control_Class = class)
       AND (coalesce(type, '') = '' OR d.Drug_Type = type)
       AND (coalesce(plan, '') IN ('', '0') OR rx.InsurancePlanId::text = plan)
       AND (coalesce(rxtype, 0) = 0 OR (rxtype = 1) = (coalesce(rx.InsurancePlanId, 0) = 0))
     GROUP BY d.RecordID, d.Drug_Name, d.NDC_ProductID, d.Control_Class ORDER BY d.Drug_Name
$$;

-- RxType of the dispense report: 0 every Rx, 1 cash (no plan), 2 billed to a plan.
CREATE FUNCTION RXP_GetDrugDispenseReport(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    IF lower(p->>'func') = 'drugdispensereport' THEN
        OPEN rs FOR SELECT * FROM dispensed(p->>'argument1', p->>'argument2', p->>'argument3', p->>'argument4',
                                            p->>'argument5', p->>'argument6', (p->>'argument7')::int);
    END IF;
END $$;

-- Search, lists by kind and the OTC reports (an empty or '0' record id means every OTC drug).
CREATE FUNCTION RXP_GetdataDrug(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
DECLARE
    a1 text := p->>'argument1';
    id text := nullif(nullif(p->>'argument1', ''), '0');
    kind text := split_part(lower(p->>'func'), 'drug.', 1);
BEGIN
    CASE lower(p->>'func')
    WHEN 'drug.search' THEN
        OPEN rs FOR SELECT * FROM Rx_Drug d WHERE drug_kind(d) <> 'compound' AND drug_listed(d, p->>'argument2')
           AND Drug_Name ILIKE a1 || '%' ORDER BY Drug_Name;
    WHEN 'drugcompound.search' THEN
        OPEN rs FOR SELECT * FROM Rx_Drug d WHERE drug_kind(d) = 'compound' AND drug_listed(d, nullif(lower(p->>'argument2'), 'compound'))
           AND Drug_Name ILIKE a1 || '%' ORDER BY Drug_Name;
    WHEN 'drug.searchbynameorndc' THEN
        OPEN rs FOR SELECT * FROM Rx_Drug d WHERE drug_kind(d) <> 'compound' AND drug_listed(d, p->>'argument2')
           AND (Drug_Name ILIKE a1 || '%' OR ndc_starts(NDC_ProductID, a1)) ORDER BY Drug_Name;
    WHEN 'drugcompound.searchbynameorndc' THEN
        OPEN rs FOR SELECT * FROM Rx_Drug d WHERE drug_kind(d) = 'compound' AND drug_listed(d, nullif(lower(p->>'argument2'), 'compound'))
           AND (Drug_Name ILIKE a1 || '%' OR ndc_starts(NDC_ProductID, a1)) ORDER BY Drug_Name;
    WHEN 'drug.alldrugsearch' THEN
        OPEN rs FOR SELECT * FROM Rx_Drug WHERE Drug_Name ILIKE a1 || '%' OR ndc_starts(NDC_ProductID, a1) ORDER BY Drug_Name;
    WHEN 'narcoticdrug.list', 'regulardrug.list', 'otcdrug.list' THEN
        -- active drugs of the kind with at least the quantity on hand given
        OPEN rs FOR SELECT * FROM Rx_Drug d WHERE drug_listed(d, kind)
           AND (coalesce(a1, '') = '' OR coalesce(Current_Qty_On_Hand, 0) >= a1::numeric) ORDER BY Drug_Name;
    WHEN 'narcoticdrug.commonlist', 'regulardrug.commonlist', 'otcdrug.commonlist' THEN
        OPEN rs FOR SELECT RecordID, Drug_Name, NDC_ProductID FROM Rx_Drug d WHERE drug_listed(d, kind)
           AND (coalesce(a1, '') = '' OR ndc_starts(NDC_ProductID, a1)) ORDER BY Drug_Name;
    WHEN 'drugdispensereport' THEN
        OPEN rs FOR SELECT * FROM dispensed(a1, p->>'argument2', p->>'argument3', p->>'argument4', NULL, NULL, 0);
    WHEN 'inventory.getidforotcdrug' THEN
        OPEN rs FOR SELECT * FROM POS_OTCPurchase
         WHERE (id IS NULL OR ItemID = id::bigint) AND QtyCredited > 0
           AND PurchaseDate::date BETWEEN (p->>'argument2')::date AND (p->>'argument3')::date
           AND (coalesce(p->>'argument4', '') = '' OR VendorID = p->>'argument4')
         ORDER BY PurchaseDate, RecordID;
    WHEN 'inventory.getidforotcdrugtotal' THEN
        OPEN rs FOR SELECT ItemID, Drug_Name, NDC_ProductID, sum(QtyCredited) AS QtyPurchased, sum(QtyCredited * AcqCost) AS TotalCost
          FROM POS_OTCPurchase
         WHERE (id IS NULL OR ItemID = id::bigint) AND QtyCredited > 0
           AND PurchaseDate::date BETWEEN (p->>'argument2')::date AND (p->>'argument3')::date
         GROUP BY ItemID, Drug_Name, NDC_ProductID ORDER BY Drug_Name;
    WHEN 'inventory.getallotcdrug' THEN
        OPEN rs FOR SELECT * FROM POS_OTCPurchase WHERE id IS NULL OR ItemID = id::bigint ORDER BY PurchaseDate, RecordID;
    END CASE;
END $$;

-- The inventory report; every argument may be empty: 1 name start, 2 NDC start, 3 status or
-- kind (as in the lists), 4 manufacturer, 5 and 6 the least and most quantity on hand.
CREATE FUNCTION RXP_DrugReport(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT RecordID, Drug_Name, NDC_ProductID, Drug_Type, Control_Class, Manufacturer, Current_Qty_On_Hand,
                       Acquisition_Cost, Current_Qty_On_Hand * Acquisition_Cost AS StockValue
      FROM Rx_Drug d
     WHERE Drug_Name ILIKE coalesce(p->>'argument1', '') || '%'
       AND (coalesce(p->>'argument2', '') = '' OR ndc_starts(NDC_ProductID, p->>'argument2'))
       AND drug_listed(d, p->>'argument3')
       AND (coalesce(p->>'argument4', '') = '' OR Manufacturer ILIKE p->>'argument4' || '%')
       AND (coalesce(p->>'argument5', '') = '' OR Current_Qty_On_Hand >= (p->>'argument5')::numeric)
       AND (coalesce(p->>'argument6', '') = '' OR Current_Qty_On_Hand <= (p->>'argument6')::numeric)
     ORDER BY Drug_Name;
END $$;

-- The re-order report: active drugs under their minimum quantity (argument3: one drug), with what
-- was dispensed of them between the two days and the quantity that fills them up to their maximum.
CREATE FUNCTION RXP_InventoryReport(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT d.RecordID, d.Drug_Name, d.NDC_ProductID, d.Current_Qty_On_Hand, d.Min_Qty_On_Hand, d.MaxQtyOnHand,
                       coalesce(u.QtyDispensed, 0) AS QtyDispensed,
                       greatest(coalesce(d.MaxQtyOnHand, d.Min_Qty_On_Hand) - coalesce(d.Current_Qty_On_Hand, 0), 0) AS ReorderQty
      FROM Rx_Drug d
      LEFT JOIN dispensed(nullif(p->>'argument3', ''), NULL, p->>'argument1', p->>'argument2', NULL, NULL, 0) u ON u.RecordID = d.RecordID
     WHERE d.Status = '1' AND coalesce(d.Current_Qty_On_Hand, 0) < d.Min_Qty_On_Hand
       AND (coalesce(p->>'argument3', '') IN ('', '0') OR d.RecordID::text = p->>'argument3')
     ORDER BY d.Drug_Name;
END $$;

-- A drug by record id (or DrugID), for the drug screen.
CREATE FUNCTION RXP_GetTempDrug(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT * FROM Rx_Drug WHERE RecordID::text = p->>'recordid' OR DrugID = p->>'recordid';
END $$;

CREATE FUNCTION RXP_GetDataPatient(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    CASE lower(p->>'func')
    WHEN 'drug.docinfo' THEN
        OPEN rs FOR SELECT * FROM Rx_Prescriber WHERE RecordID::text = p->>'argument1';
    END CASE;
END $$;

CREATE TABLE Rx_DrugEduMsg (
    RecordID bigserial PRIMARY KEY,
    RefRecordID bigint,
    DrugID varchar(50),
    EducationMsg text,
    Status varchar(10),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

CREATE FUNCTION RXP_EducationMsg(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'edumsg.add' THEN
        PERFORM insert_row('Rx_DrugEduMsg', p);
    WHEN 'edumsg.update' THEN
        PERFORM update_row('Rx_DrugEduMsg', p, 'recordid', ARRAY['createddate']);
    END CASE;
END $$;

CREATE TABLE Rx_DrugVendorItem (
    RecordID bigserial PRIMARY KEY,
    RefRecordID bigint,
    DrugID varchar(50),
    Vendor varchar(100),
    Vendor_Rem varchar(500),
    Package_Size varchar(50),
    Default_package varchar(50),
    Default_Unit varchar(50),
    Package_Acq_Cost numeric(14, 4),
    Primary_Vendor varchar(10),
    Status varchar(10),
    Created_Date timestamp,
    Modified_Date timestamp
);

CREATE FUNCTION RXP_VendorItem(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'vendor.add' THEN
        PERFORM insert_row('Rx_DrugVendorItem', p);
    WHEN 'vendor.update' THEN
        PERFORM update_row('Rx_DrugVendorItem', p, 'recordid', ARRAY['created_date']);
    WHEN 'vendor.updatestatus' THEN
        UPDATE Rx_DrugVendorItem SET Status = p->>'status', Modified_Date = (p->>'modified_date')::timestamp
         WHERE RecordID = (p->>'recordid')::bigint;
    END CASE;
END $$;

-- Warning codes and sig codes, kept by other programs.
CREATE TABLE Rx_WarningCode (
    Code varchar(20) PRIMARY KEY,
    Description varchar(500)
);

CREATE TABLE Rx_SigCode (
    Code varchar(20) PRIMARY KEY,
    Description varchar(500)
);
