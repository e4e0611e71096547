-- Patients, with their family and group (a long-term-care facility). Nothing in this library
-- writes patients; the programs that register them do.

CREATE TABLE Rx_PatientGroup (
    GroupID bigserial PRIMARY KEY,
    GroupName varchar(200)                 -- the LTC (facility) name
);

CREATE TABLE Rx_Patient (
    RecordID bigserial PRIMARY KEY,
    FirstName varchar(100),
    LastName varchar(100),
    FamilyID varchar(50),
    GroupID bigint,
    PatientType varchar(50),
    CreditCardOnFile int DEFAULT 0
);
