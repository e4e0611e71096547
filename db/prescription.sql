-- Prescriptions: the Rx table with its e-signature and dispense status, and the patients' HIPAA
-- signatures.

-- One Rx (or refill) row; columns named like RXP_Process's parameters.
CREATE TABLE tbl_Prescription (
    RecordID bigserial PRIMARY KEY,
    UserID bigint,
    RxID bigint,                           -- the Rx number
    PatientID bigint,
    InsurancePlanId bigint,
    PrescriberId bigint,
    DrugId bigint,
    Orderedqty numeric(14, 3),
    QtyFilled numeric(14, 3),
    Cost numeric(12, 2),
    Fee numeric(12, 2),
    total numeric(12, 2),
    Copay numeric(12, 2),
    Basic_of_cost varchar(20),
    U_C_Charges numeric(12, 2),
    Refill_Exp_Date timestamp,
    Refills int,                           -- refills allowed
    Sig varchar(500),
    Prior_Auth_Type varchar(20),
    Prior_Auth varchar(50),
    Dispense_Status varchar(50),
    Delivery varchar(50),
    Delivery_Driver varchar(100),
    Other_cov_Code varchar(20),
    Ad varchar(20),
    Lbls varchar(20),
    Rx_Origin varchar(20),
    Rx_Override varchar(50),
    RxStatus varchar(50),
    Status varchar(20),
    LongRemark varchar(1000),
    Remark varchar(1000),
    RefillRxId bigint,                     -- set on a refill: the Rx row it refills
    Fill_Date timestamp,
    Due_Date timestamp,
    Days int,
    Written_Date timestamp,
    IsWorkmen varchar(10),
    Tech varchar(50),
    ScanRx bytea,
    Rph varchar(50),
    CreatedBy varchar(50),
    ModifiedBy varchar(50),
    IsPRN varchar(10),
    IsTreatment varchar(10),
    Timings varchar(200),
    formType varchar(50),
    DiscontinueDate timestamp,
    DAW int,
    Signature text,
    EKey varchar(200),
    Triplicate varchar(50),
    IntermediateAuthID varchar(50),
    IntermediateAuthTypeID varchar(50),
    PrintOnMAR varchar(10),
    TransferredID varchar(50),             -- the pharmacy an Rx or refill was transferred to
    TransferredStatus varchar(50),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

CREATE TABLE Rx_HipaaSignature (
    RecordID bigint PRIMARY KEY,          -- the patient's id
    Signature text,
    HipaaSigImage bytea,
    EKey varchar(200),
    HipaaRemark varchar(500),
    DateSigned timestamp,
    ModifiedDate timestamp
);

CREATE FUNCTION RXP_AddHipaaSignature(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
DECLARE
    r Rx_HipaaSignature := jsonb_populate_record(null::Rx_HipaaSignature, p);
BEGIN
    IF lower(p->>'func') = 'process.addhipaasignature' THEN
        INSERT INTO Rx_HipaaSignature VALUES (r.*)
        ON CONFLICT (RecordID) DO UPDATE SET Signature = excluded.Signature, HipaaSigImage = excluded.HipaaSigImage,
            EKey = excluded.EKey, HipaaRemark = excluded.HipaaRemark, DateSigned = excluded.DateSigned,
            ModifiedDate = excluded.ModifiedDate;
        errorcode := 12345;
    END IF;
END $$;

-- Process.DispenseStatusUpdate puts an Rx whose pick-up signature was removed back to Pending.
CREATE FUNCTION RXP_eSignDeleteSignature(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
DECLARE
    id bigint := (p->>'recordid')::bigint;
    stamp timestamp := coalesce(nullif(p->>'modifieddate', '')::timestamp, localtimestamp(0));
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'esign.deleterxsignature' THEN
        UPDATE tbl_Prescription SET Signature = NULL, EKey = NULL, ModifiedDate = stamp WHERE RecordID = id;
    WHEN 'esign.deletehipaasignature' THEN
        DELETE FROM Rx_HipaaSignature WHERE RecordID = id;
    WHEN 'process.dispensestatusupdate' THEN
        UPDATE tbl_Prescription SET Dispense_Status = 'Pending', ModifiedDate = stamp WHERE RecordID = id;
    END CASE;
END $$;
