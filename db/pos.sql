-- POS: card devices, PCCharge settings, departments and categories,
-- one-click items, drawer balances, receipts and the end-of-day reports.

CREATE TABLE Rx_DeviceSetting (
    RecordID bigserial PRIMARY KEY,
    Type varchar(50),
    DeviceID int,
    CommType varchar(50),
    ComPort varchar(20),
    Baud varchar(20),
    Databits varchar(20),
    Parity varchar(20),
    IPAddress varchar(50),
    IPPort varchar(20),
    IPSSL int,
    SSLCertificate varchar(300),
    SwipeTimeout varchar(20),
    LoggingLevel varchar(20)
);

CREATE FUNCTION Rxp_POS_DeviceSetting(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'adddevice' THEN
        PERFORM insert_row('Rx_DeviceSetting', p);
    WHEN 'updatedevice' THEN
        PERFORM update_row('Rx_DeviceSetting', p);
    WHEN 'deletedevice' THEN
        DELETE FROM Rx_DeviceSetting WHERE RecordID::text = p->>'recordid';
    END CASE;
END $$;

CREATE FUNCTION Rxp_POS_GetDeviceList(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    CASE lower(p->>'func')
    WHEN 'device.getdevicelist' THEN
        OPEN rs FOR SELECT * FROM Rx_DeviceSetting ORDER BY RecordID;
    WHEN 'device.getdevicerecord' THEN
        OPEN rs FOR SELECT * FROM Rx_DeviceSetting WHERE RecordID = (p->>'recordid')::bigint;
    END CASE;
END $$;

CREATE TABLE POS_PCChargeUser (
    PCID bigint PRIMARY KEY,
    UserName varchar(100),
    CashierName varchar(100),
    CashierPassword varchar(100),
    CreditCardProcessorID varchar(50),
    CCMerchantAccountNo varchar(50),
    DebitCardProcessorID varchar(50),
    DCMerchantAccountNo varchar(50),
    IP varchar(50),
    IPAddress varchar(50),
    Port varchar(20),
    EnableSSL varchar(10),
    SSLPort varchar(20),
    Certificate varchar(300),
    Location varchar(100),
    Issuer varchar(100),
    SerialNumber varchar(100),
    IsFileTransfer varchar(10),
    PathToPCcharge varchar(300),
    TimeOutAuth varchar(20),
    TimeOutSettlement varchar(20),
    LastValidDate varchar(50),
    PCChargeVersion varchar(20)
);

-- PCCharge.ADDUser saves the settings of @PCID (a new PCID when it is 0); 12381 when it has them already.
CREATE FUNCTION POS_AddUser(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
DECLARE
    id bigint := nullif((p->>'pcid')::bigint, 0);
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'pccharge.adduser' THEN
        IF EXISTS (SELECT 1 FROM POS_PCChargeUser WHERE PCID = id) THEN
            errorcode := 12381;
        ELSE
            id := coalesce(id, (SELECT coalesce(max(PCID), 0) + 1 FROM POS_PCChargeUser));
            INSERT INTO POS_PCChargeUser SELECT * FROM jsonb_populate_record(null::POS_PCChargeUser, p || jsonb_build_object('pcid', id));
        END IF;
    WHEN 'pccharge.updateuser' THEN
        PERFORM update_row('POS_PCChargeUser', p, 'pcid');
    END CASE;
END $$;

CREATE FUNCTION POS_GetUserList(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    CASE lower(p->>'func')
    WHEN 'pccharge.getlist' THEN
        OPEN rs FOR SELECT * FROM POS_PCChargeUser ORDER BY PCID;
    WHEN 'pccharge.getuserrecord' THEN
        OPEN rs FOR SELECT * FROM POS_PCChargeUser WHERE PCID = (p->>'pcid')::bigint;
    END CASE;
END $$;

CREATE TABLE POS_Department (
    Department_ID bigserial PRIMARY KEY,
    Dept_Name varchar(200),
    Description varchar(500),
    Tax numeric(8, 3),
    Is_Active varchar(10),
    CreatedBy int,
    Modifiedby varchar(50),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

CREATE TABLE POS_Category (
    CategoryID bigserial PRIMARY KEY,
    Department_ID bigint,
    Category_Name varchar(200),
    Description varchar(500),
    Is_Active varchar(10),
    CreatedBy int,
    CreatedDate timestamp,
    UNIQUE (Department_ID, Category_Name)
);

CREATE FUNCTION POS_DepartmentInsert(p jsonb, OUT department_id bigint) LANGUAGE plpgsql AS $$
BEGIN
    department_id := insert_row('POS_Department', p - 'department_id' || jsonb_build_object('createddate', p->'currentdate'), 'department_id');
END $$;

-- A department update sends all its categories again, so the old ones go first.
CREATE FUNCTION POS_DeptUpdate(p jsonb) RETURNS void LANGUAGE plpgsql AS $$
DECLARE
    id bigint := (p->>'deptid')::bigint;
BEGIN
    UPDATE POS_Department SET Dept_Name = p->>'dept_name', Description = p->>'description', Tax = nullif(p->>'tax', '')::numeric,
           Is_Active = p->>'is_active', Modifiedby = p->>'modifiedby', ModifiedDate = (p->>'currentdate')::timestamp
     WHERE Department_ID = id;
    DELETE FROM POS_Category WHERE Department_ID = id;
END $$;

CREATE FUNCTION POS_CategoryInsert(p jsonb) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO POS_Category (Department_ID, Category_Name, Description, Is_Active, CreatedBy, CreatedDate)
    VALUES ((p->>'department_id')::bigint, p->>'category_name', p->>'description', p->>'is_active',
            nullif(p->>'createdby', '')::int, (p->>'currentdate')::timestamp)
    ON CONFLICT (Department_ID, Category_Name) DO UPDATE SET Description = excluded.Description, Is_Active = excluded.Is_Active;
END $$;

CREATE FUNCTION POS_GetDeptId(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT Department_ID, Dept_Name FROM POS_Department ORDER BY Department_ID;
END $$;

CREATE VIEW POS_DeptInfo AS
SELECT d.Department_ID, d.Dept_Name, d.Description, d.Tax, d.Is_Active, c.CategoryID, c.Category_Name,
       c.Description AS CategoryDescription, c.Is_Active AS CategoryActive
  FROM POS_Department d LEFT JOIN POS_Category c ON c.Department_ID = d.Department_ID;

CREATE FUNCTION POS_GetDeptInfo(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT * FROM POS_DeptInfo ORDER BY Department_ID, CategoryID;
END $$;

CREATE FUNCTION POS_GetDeptInfo_byId(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT * FROM POS_DeptInfo WHERE Department_ID::text = p->>'department_id' ORDER BY CategoryID;
END $$;

CREATE TABLE POS_OneClickItem (
    RecordID bigserial PRIMARY KEY,
    ItemName varchar(200),
    Price numeric(12, 2),
    Is_Active varchar(10),
    Tax numeric(8, 3),
    CreatedBy int,
    BarCode varchar(50),
    IsDispalyOnPOS varchar(10),
    ShortItemName varchar(100),
    Manufacturer varchar(200),
    UnitAcqCost numeric(12, 4),
    Discount numeric(12, 2),
    PkgSize varchar(50),
    UPC varchar(50),
    MckessonItemNo varchar(50),
    MinQtyOnHand numeric(12, 2),
    MaxQtyOnHand numeric(12, 2),
    DiscountableItem varchar(10),
    FoodStamp varchar(10),
    Coupons varchar(10),
    FSAType varchar(10),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

-- The caller's tag comes in @fun: OneClickItem.Add, or OneClickItem.Update for item @RecordID.
CREATE FUNCTION POS_OneClickItemInsert(p jsonb) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    CASE lower(p->>'fun')
    WHEN 'oneclickitem.add' THEN
        PERFORM insert_row('POS_OneClickItem', p || jsonb_build_object('createddate', p->'currentdate'));
    WHEN 'oneclickitem.update' THEN
        PERFORM update_row('POS_OneClickItem', p || jsonb_build_object('modifieddate', p->'currentdate'), 'recordid', ARRAY['createdby']);
    END CASE;
END $$;

-- Drawer balances: Opening, Cash (cash equivalent), PickUp and Lotto entries of a pharmacist.
-- Drawer entries and receipts are numbered in the order they are made, across both tables.
CREATE SEQUENCE POS_EntryNo;

CREATE TABLE POS_DrawerBalance (
    RefID bigserial PRIMARY KEY,
    EntryNo bigint DEFAULT nextval('POS_EntryNo'),
    BalanceType varchar(20),
    Amount numeric(12, 2),
    Remark varchar(200),
    CreatedBy varchar(50),
    rphid bigint,
    CreatedDate timestamp
);

CREATE FUNCTION drawer_entry(kind text, amount text, p jsonb) RETURNS bigint LANGUAGE sql AS $$
    INSERT INTO POS_DrawerBalance (BalanceType, Amount, Remark, CreatedBy, rphid, CreatedDate)
    VALUES (kind, nullif(amount, '')::numeric, p->>'remark', p->>'createdby', (p->>'rphid')::bigint, (p->>'currentdate')::timestamp)
    RETURNING RefID;
$$;

CREATE FUNCTION RXP_InsertOpeningBalence(p jsonb, OUT refid bigint) LANGUAGE sql AS $$
    SELECT drawer_entry('Opening', p->>'openingbalence', p);
$$;

CREATE FUNCTION RXP_InsertCash(p jsonb, OUT refid bigint) LANGUAGE sql AS $$
    SELECT drawer_entry('Cash', p->>'openingbalence', p);
$$;

CREATE FUNCTION RXP_InsertPickUpBalance(p jsonb, OUT refid bigint) LANGUAGE sql AS $$
    SELECT drawer_entry('PickUp', p->>'pickupbalance', p);
$$;

CREATE FUNCTION RXP_InsertLottoBalance(p jsonb, OUT refid bigint) LANGUAGE sql AS $$
    SELECT drawer_entry('Lotto', p->>'pickupbalance', p);
$$;

-- Today's opening balance entries; none when it wasn't recorded yet.
CREATE FUNCTION RXP_CheckOpeningBalence(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT * FROM POS_DrawerBalance WHERE BalanceType = 'Opening' AND CreatedDate::date = current_date;
END $$;

-- POS sales receipts; the POS sale screens outside this library write them.
CREATE TABLE POS_Receipt (
    RecordID bigserial PRIMARY KEY,
    EntryNo bigint DEFAULT nextval('POS_EntryNo'),
    BillNo varchar(50),
    ReceiptDate timestamp,
    PayMode varchar(50),
    Amount numeric(12, 2),
    Tax numeric(12, 2),
    CreatedBy varchar(50)
);

CREATE FUNCTION rxp_receiptReprint(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT * FROM POS_Receipt
     WHERE ReceiptDate::date BETWEEN (p->>'argument1')::date AND (p->>'argument2')::date
       AND (coalesce(p->>'argument3', '') = '' OR BillNo = p->>'argument3')
     ORDER BY ReceiptDate;
END $$;

-- The cash ledger: drawer entries and cash receipts, with the cash in the drawer after each.
CREATE FUNCTION RXP_BatchReport(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    IF lower(p->>'func') = 'batchreport.getcashledger' THEN
        OPEN rs FOR SELECT *, sum(CashIn - CashOut) OVER (ORDER BY EntryDate, EntryNo) AS CashInDrawer FROM (
            SELECT CreatedDate AS EntryDate, BalanceType AS Entry, Remark,
                   CASE WHEN BalanceType = 'PickUp' THEN 0 ELSE Amount END AS CashIn,
                   CASE WHEN BalanceType = 'PickUp' THEN Amount ELSE 0 END AS CashOut, EntryNo
              FROM POS_DrawerBalance
            UNION ALL
            SELECT ReceiptDate, 'Receipt ' || BillNo, PayMode, Amount, 0, EntryNo FROM POS_Receipt WHERE PayMode = 'Cash') e
         WHERE EntryDate::date BETWEEN (p->>'argument1')::date AND (p->>'argument2')::date
         ORDER BY EntryDate, EntryNo;
    END IF;
END $$;

-- End of day: the drawer balances and the sales of the days.
CREATE FUNCTION POS_EODReport(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
DECLARE
    f date := (p->>'argument1')::date;
    t date := (p->>'argument2')::date;
BEGIN
    OPEN rs FOR SELECT
        (SELECT coalesce(sum(Amount), 0) FROM POS_DrawerBalance WHERE BalanceType = 'Opening' AND CreatedDate::date BETWEEN f AND t) AS OpeningBalance,
        (SELECT coalesce(sum(Amount), 0) FROM POS_DrawerBalance WHERE BalanceType = 'Cash' AND CreatedDate::date BETWEEN f AND t) AS CashEquivalent,
        (SELECT coalesce(sum(Amount), 0) FROM POS_DrawerBalance WHERE BalanceType = 'PickUp' AND CreatedDate::date BETWEEN f AND t) AS PickUp,
        (SELECT coalesce(sum(Amount), 0) FROM POS_DrawerBalance WHERE BalanceType = 'Lotto' AND CreatedDate::date BETWEEN f AND t) AS Lotto,
        (SELECT coalesce(sum(Amount), 0) FROM POS_Receipt WHERE PayMode = 'Cash' AND ReceiptDate::date BETWEEN f AND t) AS CashSales,
        (SELECT coalesce(sum(Amount), 0) FROM POS_Receipt WHERE ReceiptDate::date BETWEEN f AND t) AS TotalSales,
        (SELECT count(*) FROM POS_Receipt WHERE ReceiptDate::date BETWEEN f AND t) AS Receipts;
END $$;

CREATE FUNCTION POS_EODReport_History(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT * FROM POS_DrawerBalance
     WHERE CreatedDate::date BETWEEN (p->>'argument1')::date AND (p->>'argument2')::date ORDER BY CreatedDate, RefID;
END $$;

-- The notes left with drawer entries.
CREATE FUNCTION POS_EODReport_Message(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT CreatedDate, BalanceType, Remark, CreatedBy FROM POS_DrawerBalance
     WHERE coalesce(Remark, '') <> '' AND CreatedDate::date BETWEEN (p->>'argument1')::date AND (p->>'argument2')::date
     ORDER BY CreatedDate, RefID;
END $$;
