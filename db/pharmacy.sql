-- Pharmacy (store) records, the transfer-pharmacy directory, the transfer-in pharmacy of an Rx,
-- and vendors. @ErrorCode: 12345 done, 12381 the record exists already.

CREATE TABLE Rx_Pharmacy (
    RecordID bigserial PRIMARY KEY,
    PharmacyID varchar(50),
    Name varchar(200),
    NickName varchar(100),
    Address varchar(200),
    City varchar(100),
    State varchar(50),
    Zip varchar(20),
    Phone varchar(50),
    Fax varchar(50),
    EmailId varchar(200),
    NCPDP varchar(50),
    NPI varchar(50),
    DEA varchar(50),
    Medicaid_Provider varchar(50),
    Medicaid_Pin varchar(50),
    Contact varchar(100),
    RPH varchar(100),
    State_License_DPS varchar(50),
    NY_Magnetic_Supplier varchar(50),
    NY_Magnetic_Serial varchar(50),
    Next_Ny_Medicaid_Invoice varchar(50),
    Remark varchar(500),
    Status varchar(20),
    ServiceType varchar(50),
    FacilityCode varchar(50),
    SoftwareVenderId varchar(50),
    IsAcceptsAssignment varchar(10),
    StoreNo varchar(50),
    SpecialityID varchar(50),
    SSActiveStrtTime timestamp,
    SSactiveEndTime timestamp,
    Last_Price_Update timestamp,
    CreatedDate timestamp,
    ModifiedDate timestamp
);

CREATE FUNCTION RXP_Pharmacy(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
DECLARE
    id bigint := (p->>'recordid')::bigint;
    stamp timestamp := (p->>'currentdate')::timestamp;
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'pharmacy.add' THEN
        PERFORM insert_row('Rx_Pharmacy', p || jsonb_build_object('createddate', stamp, 'modifieddate', stamp));
    WHEN 'pharmacy.update' THEN
        PERFORM update_row('Rx_Pharmacy', p || jsonb_build_object('modifieddate', stamp), 'recordid', ARRAY['createddate']);
    WHEN 'pharmacy.updateremark' THEN
        UPDATE Rx_Pharmacy SET Remark = p->>'remark', ModifiedDate = stamp WHERE RecordID = id;
    WHEN 'pharmacy.updatestatus' THEN
        UPDATE Rx_Pharmacy SET Status = p->>'status', ModifiedDate = stamp WHERE RecordID = id;
    END CASE;
END $$;

-- RXP_GetTopPharmacyName: the name of the first store record, for screen and label headers.
CREATE FUNCTION RXP_GetTopPharmacyName(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT Name FROM Rx_Pharmacy ORDER BY RecordID LIMIT 1;
END $$;

CREATE TABLE Rx_TransferPharmacy (
    RecordID bigserial PRIMARY KEY,
    PharmacyID varchar(50),
    Name varchar(200),
    Address varchar(200),
    City varchar(100),
    State varchar(50),
    Zip varchar(20),
    EmailId varchar(200),
    Phone varchar(50),
    Fax varchar(50),
    ServiceType varchar(50),
    NCPDP varchar(50),
    Medicaid_Provider varchar(50),
    NPI varchar(50),
    State_License_DPS varchar(50),
    DEA varchar(50),
    Remark varchar(500),
    NY_Magnetic_Serial varchar(50),
    IsAcceptsAssignment varchar(10),
    NY_Magnetic_Supplier varchar(50),
    RPH varchar(100),
    Status varchar(20)
);

CREATE FUNCTION RXP_TransferPharmacy(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'pharmacy.addpharmacy' THEN
        PERFORM insert_row('Rx_TransferPharmacy', p);
    WHEN 'pharmacy.updatepharmacy' THEN
        PERFORM update_row('Rx_TransferPharmacy', p);
    END CASE;
END $$;

-- The pharmacy an Rx was transferred in from; RecordID is the Rx's id.
CREATE TABLE Rx_TransferRX (
    RecordID bigint PRIMARY KEY,
    PharmacyID varchar(50),
    Name varchar(200),
    Address varchar(200),
    City varchar(100),
    State varchar(50),
    Zip varchar(20),
    Phone varchar(50),
    Fax varchar(50),
    EmailId varchar(200),
    NCPDP varchar(50),
    NPI varchar(50),
    Medicaid_Provider varchar(50),
    DEA varchar(50),
    State_License_DPS varchar(50),
    NY_Magnetic_Supplier varchar(50),
    NY_Magnetic_Serial varchar(50),
    Next_Ny_Medicaid_Invoice varchar(50),
    Remark varchar(500),
    Status varchar(20),
    Contact varchar(100),
    RPH varchar(100),
    IsAcceptsAssignment varchar(10),
    ServiceType varchar(50),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

CREATE FUNCTION RXP_TransferRX(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
DECLARE
    stamp timestamp := (p->>'currentdate')::timestamp;
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'pharmacy.addtransferpharmacy' THEN
        IF EXISTS (SELECT 1 FROM Rx_TransferRX WHERE RecordID = (p->>'recordid')::bigint) THEN
            errorcode := 12381;
        ELSE
            INSERT INTO Rx_TransferRX SELECT * FROM jsonb_populate_record(null::Rx_TransferRX,
                p || jsonb_build_object('createddate', stamp, 'modifieddate', stamp));
        END IF;
    WHEN 'pharmacy.updatetransferpharmacy' THEN
        PERFORM update_row('Rx_TransferRX', p || jsonb_build_object('modifieddate', stamp));
    END CASE;
END $$;

CREATE TABLE Rx_Vendor (
    RecordID bigserial PRIMARY KEY,
    VendorID varchar(50),
    VendorName varchar(200),
    VendorAccNo varchar(50),
    CustomerAccNo varchar(50),
    ContactName varchar(100),
    Address varchar(200),
    City varchar(100),
    State varchar(50),
    Phone varchar(50),
    Fax varchar(50),
    Zip varchar(20),
    RepresentativeName varchar(100),
    RepresentativePhone varchar(50),
    RepresentativeFax varchar(50),
    RepresentativeEmail varchar(200),
    Status varchar(20),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

CREATE FUNCTION RXP_Vendor(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'vendor.add' THEN
        IF EXISTS (SELECT 1 FROM Rx_Vendor WHERE VendorID = p->>'vendorid') THEN
            errorcode := 12381;
        ELSE
            PERFORM insert_row('Rx_Vendor', p);
        END IF;
    WHEN 'vendor.update' THEN
        PERFORM update_row('Rx_Vendor', p, 'recordid', ARRAY['createddate']);
    WHEN 'vendor.updatestatus' THEN
        UPDATE Rx_Vendor SET Status = p->>'status', ModifiedDate = (p->>'modifieddate')::timestamp
         WHERE RecordID = (p->>'recordid')::bigint;
    END CASE;
END $$;
