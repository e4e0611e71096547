-- Drugs. The drug row's columns are named like RXP_Drug's parameters. Kinds:
-- OTC when Drug_Type is 'OTC', narcotic when Control_Class names a schedule, compound when
-- Compound_Drug is 'Y', regular otherwise. Status '1' is active, '0' inactive.

CREATE TABLE Rx_Drug (
    RecordID bigserial PRIMARY KEY,
    DrugID varchar(50),
    Drug_Name varchar(300),
    NDC_ProductID varchar(50),
    Product_ID_Qualifier varchar(20),
    Reference_Qualifier varchar(20),
    ExternalDrug varchar(20),
    Pkg_Size numeric(14, 3),
    Unit_Of_Measure varchar(20),
    Drug_AWP numeric(14, 4),
    Direct_Price numeric(14, 4),
    ODBPrice numeric(14, 4),
    Fed_Mec_Price numeric(14, 4),
    Acquisition_Cost numeric(14, 4),
    UnitCost numeric(14, 4),
    MedicareNo varchar(50),
    MedicaidNo varchar(50),
    UPC varchar(50),
    ItemNO varchar(50),
    SigInfo varchar(500),
    RetailCashPrice numeric(14, 4),
    RetailCashPrice30 numeric(14, 4),
    RetailCashPrice60 numeric(14, 4),
    RetailCashPrice90 numeric(14, 4),
    RetailCashPrice120 numeric(14, 4),
    RetailPrice numeric(14, 4),
    Last_Price_Update timestamp,
    Price_Code varchar(20),
    Default_Daw varchar(10),
    Current_Qty_On_Hand numeric(14, 3) DEFAULT 0,
    Min_Qty_On_Hand numeric(14, 3),
    MaxQtyOnHand numeric(14, 3),
    Drug_Type varchar(20),
    Control_Class varchar(10),
    Quick_Code varchar(50),
    Manufacturer varchar(200),
    Maximum_Refills varchar(10),
    Refills_Expire_In varchar(10),
    Lot_Exp_Date timestamp,
    Lot varchar(50),
    TherapeuticClass varchar(100),
    DrugDosageForm varchar(100),
    DrugStrength varchar(100),
    DrugRoute varchar(100),
    Coating varchar(100),
    UnlistedCompound varchar(20),
    zeromarkup varchar(10),
    PriceForCash varchar(10),
    PriceForCash1 varchar(10),
    PriceForCash2 varchar(20),
    PriceForODB varchar(10),
    PriceForODB1 varchar(10),
    PriceForODB2 varchar(20),
    PriceForOther varchar(10),
    PriceForOther1 varchar(10),
    PriceForOther2 varchar(20),
    Inteven varchar(20),
    Inteven1 varchar(20),
    DrugUpdate varchar(10),
    PriceUpdate varchar(10),
    Schedule varchar(20),
    DrugSupply varchar(10),
    QuickSearchDrug varchar(100),
    DrugShape varchar(50),
    DrugColour varchar(50),
    DrugBColor varchar(50),
    DrugImprint varchar(100),
    DrugBackID varchar(100),
    PotUnitCode varchar(20),
    MonographImage varchar(300),
    DrugImage varchar(300),
    LexiDrugId varchar(50),
    LexiGenProductId varchar(50),
    Barcode varchar(50),
    FSAType varchar(10),
    Others varchar(200),
    Generic_Drug varchar(300),
    Compound_Drug varchar(10),
    NY_DVS_Code varchar(50),
    Category_Of_Service varchar(50),
    "340b_drug" varchar(10),
    Remark varchar(500),
    SideEffect varchar(1000),
    Active_Drug varchar(10),
    Status varchar(10) DEFAULT '1',
    PrintEducMsg int,
    AbbreviatedIngredient varchar(300),
    Intervention_Exception_Code varchar(20),
    IsFormulary varchar(10),
    CompoundTime varchar(20),
    PerMinCharge varchar(20),
    CompoundSubTotal varchar(20),
    CompoundMarkUp varchar(20),
    CompoundTotalMin varchar(20),
    TotalMixCost varchar(20),
    isFormulaDrug varchar(10),
    FormulaName varchar(200),
    ParentDrugID varchar(50),
    CreatedBy varchar(50),
    Created_Date timestamp,
    Modified_Date timestamp
);

-- RXP_Drug: @ErrorCode 12345 on success. Drug.Add answers the new RecordID, or no row (12381)
-- when an active drug has the NDC already (an empty NDC is never taken), which rolls the caller's
-- save back. Drug.Update answers the drug's RecordID.
CREATE FUNCTION RXP_Drug(p jsonb, OUT errorcode bigint, OUT rs refcursor) LANGUAGE plpgsql AS $$
DECLARE
    id bigint := (p->>'recordid')::bigint;
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'drug.add' THEN
        IF p->>'ndc_productid' <> '' AND EXISTS (SELECT 1 FROM Rx_Drug WHERE NDC_ProductID = p->>'ndc_productid' AND Status = '1') THEN
            errorcode := 12381;
            RETURN;
        END IF;
        id := insert_row('Rx_Drug', p);
        OPEN rs FOR SELECT id AS RecordID;
    WHEN 'drug.update' THEN
        PERFORM update_row('Rx_Drug', p, 'recordid', ARRAY['created_date', 'createdby']);
        OPEN rs FOR SELECT id AS RecordID;
    WHEN 'drug.updatestatus' THEN
        UPDATE Rx_Drug SET Status = p->>'status', Modified_Date = (p->>'modified_date')::timestamp WHERE RecordID = id;
    WHEN 'currentquantity.update' THEN
        UPDATE Rx_Drug SET Current_Qty_On_Hand = nullif(p->>'current_qty_on_hand', '')::numeric,
               Modified_Date = (p->>'modified_date')::timestamp WHERE RecordID = id;
    WHEN 'drugallprice.update' THEN
        UPDATE Rx_Drug SET Drug_AWP = nullif(p->>'drug_awp', '')::numeric, Direct_Price = nullif(p->>'direct_price', '')::numeric,
               ODBPrice = nullif(p->>'odbprice', '')::numeric, Fed_Mec_Price = nullif(p->>'fed_mec_price', '')::numeric,
               Acquisition_Cost = nullif(p->>'acquisition_cost', '')::numeric, RetailCashPrice = nullif(p->>'retailcashprice', '')::numeric,
               RetailPrice = nullif(p->>'retailprice', '')::numeric, Price_Code = p->>'price_code',
               Last_Price_Update = coalesce((p->>'last_price_update')::timestamp, (p->>'modified_date')::timestamp),
               Modified_Date = (p->>'modified_date')::timestamp
         WHERE RecordID = id;
    END CASE;
END $$;

-- A compound's detail row (one per drug, RefRecordID) and its ingredient cost rows.
CREATE TABLE Rx_DrugCmpDtl (
    RecordID bigserial PRIMARY KEY,
    RefRecordID bigint UNIQUE,
    DrugID varchar(50),
    Dos_fr_des_code varchar(50),
    Dis_unit_form varchar(50),
    Route_admin varchar(50),
    Status varchar(10),
    CompoundType varchar(50),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

CREATE TABLE Rx_DrugCmpDtlCost (
    RecordID bigserial PRIMARY KEY,
    RefRecordID bigint,
    ProductIDQualif varchar(20),
    strBase varchar(50),
    ProductName varchar(300),
    Cost varchar(50),
    AcqCost varchar(50),
    LotNo varchar(50),
    LotExpDate varchar(50),
    Quantity varchar(50),
    ProductID varchar(50),
    BasisOfCost varchar(50),
    ModifierCode varchar(50),
    Status varchar(10),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

-- Drugcmddtl.Add runs on every save of a drug: it keeps one detail row and clears the cost rows,
-- which the save sends again.
CREATE FUNCTION RXP_Drugcmddtl(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
DECLARE
    ref bigint := (p->>'refrecordid')::bigint;
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'drugcmddtl.add' THEN
        DELETE FROM Rx_DrugCmpDtl WHERE RefRecordID = ref;
        DELETE FROM Rx_DrugCmpDtlCost WHERE RefRecordID = ref;
        PERFORM insert_row('Rx_DrugCmpDtl', p || jsonb_build_object('createddate', p->'currentdate', 'modifieddate', p->'currentdate'));
    WHEN 'drugcmddtl.update' THEN
        PERFORM update_row('Rx_DrugCmpDtl', p || jsonb_build_object('modifieddate', p->'currentdate'), 'recordid', ARRAY['createddate']);
    WHEN 'drugcmddtlcost.add' THEN
        PERFORM insert_row('Rx_DrugCmpDtlCost', p || jsonb_build_object('createddate', p->'currentdate', 'modifieddate', p->'currentdate'));
    WHEN 'drugcmddtlcost.update' THEN
        PERFORM update_row('Rx_DrugCmpDtlCost', p || jsonb_build_object('modifieddate', p->'currentdate'), 'recordid', ARRAY['createddate']);
    WHEN 'drugcmddtlcost.updatestatus' THEN
        UPDATE Rx_DrugCmpDtlCost SET Status = p->>'status', ModifiedDate = (p->>'currentdate')::timestamp
         WHERE RecordID = (p->>'recordid')::bigint;
    END CASE;
END $$;

-- Generic links of a brand drug (DrugID): the generic drug's RecordID, or its name and NDC.
CREATE TABLE Rx_GenericDrug (
    RecordID bigserial PRIMARY KEY,
    DrugID bigint,
    RefRecordID bigint,
    GenericDrug varchar(300),
    NDC varchar(50),
    Status varchar(10),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

CREATE FUNCTION RXP_DeleteGenDrug(p jsonb) RETURNS void LANGUAGE sql AS $$
    DELETE FROM Rx_GenericDrug WHERE DrugID = (p->>'drugid')::bigint;
$$;

-- Called with @DrugID and the generic's @RefRecordID, or (GenericDrugProcess) with the brand's
-- @RecordID and the generic's @GenericDrug name and @NDC.
CREATE FUNCTION RXP_InsertGenDrug(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO Rx_GenericDrug (DrugID, RefRecordID, GenericDrug, NDC, Status, CreatedDate)
    SELECT coalesce(p->>'drugid', p->>'recordid')::bigint, nullif((p->>'refrecordid')::bigint, 0),
           coalesce(p->>'genericdrug', d.Drug_Name), coalesce(p->>'ndc', d.NDC_ProductID), p->>'status',
           coalesce((p->>'currentdate')::timestamp, (p->>'createddate')::timestamp)
      FROM (SELECT 1) one LEFT JOIN Rx_Drug d ON d.RecordID = (p->>'refrecordid')::bigint;
    errorcode := 12345;
END $$;

-- Quantity price tiers of a drug (RefRecordID).
CREATE TABLE Rx_DrugPrice (
    RecordID bigserial PRIMARY KEY,
    RefRecordID bigint,
    DrugID varchar(50),
    RetailCashPrice numeric(14, 4),
    Quantity numeric(14, 3),
    Price numeric(14, 4),
    Status varchar(10),
    CreatedBy varchar(50),
    Created_Date timestamp,
    Modified_Date timestamp
);

CREATE FUNCTION RXP_DrugPrice(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'drugprice.add' THEN
        PERFORM insert_row('Rx_DrugPrice', p);
    WHEN 'drugprice.update' THEN
        PERFORM update_row('Rx_DrugPrice', p, 'recordid', ARRAY['created_date', 'createdby']);
    WHEN 'drugprice.updatestatus' THEN
        UPDATE Rx_DrugPrice SET Status = p->>'status', Modified_Date = (p->>'modified_date')::timestamp
         WHERE RecordID = (p->>'recordid')::bigint;
    WHEN 'drugprice.delete' THEN
        -- Drug.DeleteDrug: every tier of drug @RefRecordID
        DELETE FROM Rx_DrugPrice WHERE RefRecordID = (p->>'refrecordid')::bigint;
    END CASE;
END $$;

CREATE TABLE Rx_DrugPriceHistory (
    RecordID bigserial PRIMARY KEY,
    DrugRecordID bigint,
    NDC varchar(50),
    AcqCost numeric(14, 4),
    AWP numeric(14, 4),
    CreatedBy varchar(50),
    PriceChangedMode varchar(50),
    CreatedDate timestamp
);

CREATE FUNCTION RXP_DrugPriceHistory(p jsonb) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    PERFORM insert_row('Rx_DrugPriceHistory', p || jsonb_build_object('createddate', p->'currentdate'));
END $$;
