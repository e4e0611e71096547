-- Prescriptions: the Rx table with its e-signature and dispense status, and the patients' HIPAA
-- signatures (jobs P7 to P9).

CREATE TABLE tbl_Prescription (
    RecordID bigserial PRIMARY KEY,
    Signature text,
    EKey varchar(200),
    Dispense_Status varchar(50),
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
