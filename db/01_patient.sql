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

-- Prescribers and insurance plans, kept by other programs.
CREATE TABLE Rx_Prescriber (
    RecordID bigserial PRIMARY KEY,
    FirstName varchar(100),
    LastName varchar(100),
    NPI varchar(20),
    DEA varchar(20),
    Phone varchar(50),
    Address varchar(200)
);

CREATE TABLE Rx_InsurancePlan (
    RecordID bigserial PRIMARY KEY,
    PlanName varchar(200),
    BIN varchar(20),
    PCN varchar(20)
);
