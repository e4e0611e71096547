-- Printer settings, print-log entries and print layouts.

CREATE TABLE Rx_Printing (
    RecordID bigint PRIMARY KEY,          -- the workstation's hard-drive id
    POSPrinter varchar(200),
    RegRecPrintNo varchar(10),
    CCRecPrintNo varchar(10),
    ChargeAccCCRecprint varchar(10),
    ChargeAccPayRecPrint varchar(10),
    ChgRecPrintNo varchar(10),
    Remark varchar(500),
    Status varchar(20),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

CREATE FUNCTION RXP_Printing(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
DECLARE
    r Rx_Printing := jsonb_populate_record(null::Rx_Printing, p);
    stamp timestamp := (p->>'currentdate')::timestamp;
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'posprinting.add' THEN
        IF EXISTS (SELECT 1 FROM Rx_Printing WHERE RecordID = r.RecordID) THEN
            errorcode := 12381;
            RETURN;
        END IF;
        INSERT INTO Rx_Printing (RecordID, POSPrinter, RegRecPrintNo, CCRecPrintNo, ChargeAccCCRecprint, ChargeAccPayRecPrint,
                                 ChgRecPrintNo, Remark, Status, CreatedDate, ModifiedDate)
        VALUES (r.RecordID, r.POSPrinter, r.RegRecPrintNo, r.CCRecPrintNo, r.ChargeAccCCRecprint, r.ChargeAccPayRecPrint,
                r.ChgRecPrintNo, r.Remark, r.Status, stamp, stamp);
    WHEN 'posprinting.update' THEN
        UPDATE Rx_Printing SET POSPrinter = r.POSPrinter, RegRecPrintNo = r.RegRecPrintNo, CCRecPrintNo = r.CCRecPrintNo,
               ChargeAccCCRecprint = r.ChargeAccCCRecprint, ChargeAccPayRecPrint = r.ChargeAccPayRecPrint,
               ChgRecPrintNo = r.ChgRecPrintNo, Remark = r.Remark, Status = r.Status, ModifiedDate = stamp
         WHERE RecordID = r.RecordID;
    WHEN 'printing.updateremark' THEN
        UPDATE Rx_Printing SET Remark = r.Remark, ModifiedDate = stamp WHERE RecordID = r.RecordID;
    WHEN 'printing.updatestatus' THEN
        UPDATE Rx_Printing SET Status = r.Status, ModifiedDate = stamp WHERE RecordID = r.RecordID;
    END CASE;
END $$;

CREATE TABLE Rx_PrintingLog (
    RecordId bigserial PRIMARY KEY,
    No varchar(50),                        -- the Rx no. printed
    PatientName varchar(200),
    DrugName varchar(200),
    Type varchar(50),
    Status varchar(20),
    RxStatus varchar(50),
    CreatedBy varchar(50),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

CREATE FUNCTION RXP_PrintingLog(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
DECLARE
    r Rx_PrintingLog := jsonb_populate_record(null::Rx_PrintingLog, p);
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'printinglog.add' THEN
        INSERT INTO Rx_PrintingLog (No, PatientName, DrugName, Type, Status, RxStatus, CreatedBy, CreatedDate, ModifiedDate)
        VALUES (r.No, r.PatientName, r.DrugName, r.Type, r.Status, r.RxStatus, r.CreatedBy,
                (p->>'currentdate')::timestamp, (p->>'currentdate')::timestamp);
    WHEN 'printinglog.delete' THEN
        DELETE FROM Rx_PrintingLog WHERE RecordId = r.RecordId;
    END CASE;
END $$;

CREATE FUNCTION RXP_GetDataPrintingLog(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    CASE lower(p->>'func')
    WHEN 'printinglog.printinglog' THEN
        OPEN rs FOR SELECT * FROM Rx_PrintingLog ORDER BY RecordId;
    WHEN 'printinglog.getrxno' THEN
        OPEN rs FOR SELECT No FROM Rx_PrintingLog WHERE RecordId = (p->>'argument1')::bigint;
    END CASE;
END $$;

CREATE TABLE Rx_PRNSetting (
    Item varchar(100),
    X int,
    Y int,
    CrLeft varchar(20),
    CrTop varchar(20),
    FromType varchar(50)
);

CREATE TABLE Rx_TestPRNReport (
    Item varchar(100),
    X int,
    Y int,
    CrLeft varchar(20),
    CrTop varchar(20)
);

CREATE FUNCTION RXP_InsertPRNSetting(p jsonb) RETURNS void LANGUAGE sql AS $$
    INSERT INTO Rx_PRNSetting SELECT * FROM jsonb_populate_record(null::Rx_PRNSetting, p);
$$;

CREATE FUNCTION RXP_InsertTestPRN(p jsonb) RETURNS void LANGUAGE sql AS $$
    INSERT INTO Rx_TestPRNReport SELECT * FROM jsonb_populate_record(null::Rx_TestPRNReport, p);
$$;
