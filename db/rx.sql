-- Prescriptions. A refill is a row of its own: a copy of the Rx with RefillRxId
-- pointing at the original and its own fill and due dates. RXP_Process answers a row whose first
-- column is the record id, with @ErrorCode 12345 on success and 12381 when the Rx no. is taken.
-- TransferredStatus 'Out' marks a fill sent to the pharmacy in TransferredID ('In': received from
-- it); a fill sent out is no longer active here.

-- Diagnosis codes of an Rx, written by the Rx screen.
CREATE TABLE RX_RxDigCode (
    RxID bigint,
    DiagnosisCode varchar(20)
);

-- Insurance claims of an Rx fill, written by the claim (billing) program.
CREATE TABLE Rx_Claim (
    RecordID bigserial PRIMARY KEY,
    RxRecordID bigint,
    InsurancePlanId bigint,
    ClaimStatus varchar(20),               -- Transmitted, Paid or Rejected
    AmountBilled numeric(12, 2),
    AmountPaid numeric(12, 2),
    Copay numeric(12, 2),
    TransmitDate timestamp,
    PaidDate timestamp
);

CREATE VIEW Rx_PrescriptionList AS
SELECT rx.*, coalesce(rx.RefillRxId, rx.RecordID) AS OriginalID, concat_ws(' ', pt.FirstName, pt.LastName) AS PatientName,
          d.Drug_Name, d.NDC_ProductID, d.Control_Class, concat_ws(' ', pr.FirstName, pr.LastName) AS PrescriberName,
       lower(coalesce(rx.TransferredStatus, '')) <> 'out' AS Active, pt.GroupID
  FROM tbl_Prescription rx
  LEFT JOIN Rx_Patient pt ON pt.RecordID = rx.PatientID
  LEFT JOIN Rx_Drug d ON d.RecordID = rx.DrugId
  LEFT JOIN Rx_Prescriber pr ON pr.RecordID = rx.PrescriberId;

-- The refills allowed, used and left of the Rx a record belongs to.
CREATE VIEW Rx_RefillCount AS
SELECT o.RecordID, o.RxID, coalesce(o.Refills, 0) AS RefillsAllowed, count(r.RecordID) AS RefillsUsed,
       greatest(coalesce(o.Refills, 0) - count(r.RecordID), 0) AS RefillsLeft, greatest(max(r.Fill_Date), max(o.Fill_Date)) AS LastFillDate
  FROM tbl_Prescription o LEFT JOIN tbl_Prescription r ON r.RefillRxId = o.RecordID
 WHERE o.RefillRxId IS NULL
 GROUP BY o.RecordID;

CREATE FUNCTION RXP_Process(p jsonb, OUT errorcode bigint, OUT rs refcursor) LANGUAGE plpgsql AS $$
DECLARE
    id bigint := (p->>'recordid')::bigint;
    rx tbl_Prescription;
    taken bigint;
BEGIN
    errorcode := 12345;
    CASE lower(p->>'func')
    WHEN 'process.add' THEN
        SELECT RecordID INTO id FROM tbl_Prescription WHERE RxID = (p->>'rxid')::bigint AND RefillRxId IS NULL;
        IF FOUND THEN
            errorcode := 12381;
        ELSE
            id := insert_row('tbl_Prescription', p);
        END IF;
    WHEN 'process.update' THEN
        -- the Rx no. of another Rx is taken (the fills of this Rx share its no.)
        SELECT RecordID INTO taken FROM tbl_Prescription WHERE RxID = (p->>'rxid')::bigint AND RefillRxId IS NULL
           AND RecordID <> (SELECT coalesce(RefillRxId, RecordID) FROM tbl_Prescription WHERE RecordID = id);
        IF FOUND THEN
            errorcode := 12381;
            id := taken;
        ELSE
            PERFORM update_row('tbl_Prescription', p, 'recordid', ARRAY['createddate', 'createdby']);
        END IF;
    WHEN 'process.delete' THEN
        DELETE FROM tbl_Prescription WHERE RecordID = id OR RefillRxId = id;
    WHEN 'process.getrxno' THEN
        -- the next Rx no.; NULL when there is no Rx yet
        OPEN rs FOR SELECT max(RxID) + 1 AS NextRxNo FROM tbl_Prescription;
        RETURN;
    WHEN 'process.updateformtype' THEN
        UPDATE tbl_Prescription SET formType = p->>'formtype'
         WHERE RecordID = ANY (string_to_array(replace(p->>'records', ' ', ''), ',')::bigint[]);
    WHEN 'process.updatesign' THEN
        UPDATE tbl_Prescription SET Signature = p->>'signature', EKey = p->>'ekey', ModifiedDate = (p->>'modifieddate')::timestamp
         WHERE RecordID = id;
    WHEN 'process.transfer', 'processrefill.transfer', 'processrefill.add' THEN
        IF lower(p->>'func') <> 'processrefill.add' AND coalesce(id, 0) <> 0 THEN
            -- the fill @RecordID (Process.Transfer: its whole Rx, every fill) goes to (or came from)
            -- another pharmacy
            UPDATE tbl_Prescription SET TransferredID = coalesce(p->>'transferredid', TransferredID),
                   TransferredStatus = coalesce(p->>'transferredstatus', TransferredStatus), RxStatus = coalesce(p->>'rxstatus', RxStatus),
                   ModifiedDate = coalesce((p->>'modifieddate')::timestamp, ModifiedDate)
             WHERE RecordID = id OR (lower(p->>'func') = 'process.transfer'
                   AND coalesce(RefillRxId, RecordID) = (SELECT coalesce(RefillRxId, RecordID) FROM tbl_Prescription WHERE RecordID = id));
            OPEN rs FOR SELECT id AS RecordID;
            RETURN;
        END IF;
        -- a refill of Rx no. @RxID, filled here or (with a transfer) at another pharmacy
        SELECT * INTO rx FROM tbl_Prescription WHERE RxID = (p->>'rxid')::bigint AND RefillRxId IS NULL;
        IF NOT FOUND THEN
            RAISE EXCEPTION 'Rx % does not exist', p->>'rxid';
        END IF;
        rx.RefillRxId := rx.RecordID;
        rx.RecordID := nextval(pg_get_serial_sequence('tbl_prescription', 'recordid'));
        rx.InsurancePlanId := coalesce(nullif(p->>'insuranceplanid', '')::bigint, rx.InsurancePlanId);
        rx.RxStatus := coalesce(p->>'rxstatus', rx.RxStatus);
        rx.Status := coalesce(p->>'status', rx.Status);
        rx.Fill_Date := (p->>'fill_date')::timestamp;
        rx.Due_Date := (p->>'due_date')::timestamp;
        rx.TransferredID := p->>'transferredid';
        rx.TransferredStatus := p->>'transferredstatus';
        rx.Dispense_Status := 'Pending';
        rx.Signature := NULL;
        rx.EKey := NULL;
        rx.CreatedDate := (p->>'createddate')::timestamp;
        rx.ModifiedDate := rx.CreatedDate;
        INSERT INTO tbl_Prescription SELECT rx.*;
        id := rx.RecordID;
    WHEN 'processtodispstatus.update' THEN
        UPDATE tbl_Prescription SET Dispense_Status = coalesce(p->>'dispense_status', Dispense_Status), Status = coalesce(p->>'status', Status),
               LongRemark = coalesce(p->>'longremark', LongRemark), Delivery = coalesce(p->>'delivery', Delivery),
               Delivery_Driver = coalesce(p->>'delivery_driver', Delivery_Driver), ModifiedDate = (p->>'modifieddate')::timestamp
         WHERE RecordID = id;
    WHEN 'processtodelivery.update' THEN
        UPDATE tbl_Prescription SET Delivery = p->>'delivery', ModifiedDate = (p->>'modifieddate')::timestamp WHERE RecordID = id;
    WHEN 'processtodeliverydrivery.update' THEN
        UPDATE tbl_Prescription SET Delivery_Driver = p->>'delivery_driver', ModifiedDate = (p->>'modifieddate')::timestamp WHERE RecordID = id;
    END CASE;
    OPEN rs FOR SELECT id AS RecordID;
END $$;

-- Profiles answer two result sets: the Rx (or the patient) first, then the fills.
CREATE FUNCTION RXP_Getdata_RX(p jsonb, OUT rs refcursor, OUT rs2 refcursor) LANGUAGE plpgsql AS $$
DECLARE
    a1 text := p->>'argument1';
    original bigint;
BEGIN
    CASE lower(p->>'func')
    WHEN 'process.getpatient' THEN
        OPEN rs FOR SELECT * FROM Rx_Patient WHERE RecordID::text = a1;
    WHEN 'process.getpatientname' THEN
        OPEN rs FOR SELECT DISTINCT PatientID, PatientName FROM Rx_PrescriptionList WHERE RxID::text = a1;
    WHEN 'process.getdrug' THEN
        OPEN rs FOR SELECT * FROM Rx_Drug WHERE RecordID = a1::bigint;
    WHEN 'process.getdrugcontrolclass' THEN
        OPEN rs FOR SELECT RecordID, Control_Class FROM Rx_Drug WHERE RecordID::text = a1;
    WHEN 'process.getsigdesc' THEN
        -- each word of the sig that is a sig code is spelled out
        OPEN rs FOR SELECT a1 AS Sig, string_agg(coalesce(c.Description, w.word), ' ' ORDER BY w.n) AS SigDesc
          FROM regexp_split_to_table(trim(a1), '\s+') WITH ORDINALITY AS w(word, n)
          LEFT JOIN Rx_SigCode c ON upper(c.Code) = upper(w.word);
    WHEN 'process.getpaiddetails' THEN
        OPEN rs FOR SELECT * FROM Rx_Claim
         WHERE RxRecordID = a1::bigint AND (coalesce(p->>'argument2', '') IN ('', '0') OR InsurancePlanId::text = p->>'argument2')
         ORDER BY RecordID;
    WHEN 'process.getdueamt' THEN
        OPEN rs FOR SELECT rx.RxID, sum(rx.total) AS Total, coalesce(sum(c.Paid), 0) AS Paid,
                           sum(rx.total) - coalesce(sum(c.Paid), 0) AS DueAmt
          FROM tbl_Prescription rx
          LEFT JOIN (SELECT RxRecordID, sum(AmountPaid) AS Paid FROM Rx_Claim GROUP BY RxRecordID) c ON c.RxRecordID = rx.RecordID
         WHERE rx.RxID::text = a1 GROUP BY rx.RxID;
    WHEN 'process.countonpatientid' THEN
        OPEN rs FOR SELECT count(*) AS TotalRx FROM tbl_Prescription WHERE PatientID::text = a1 AND RefillRxId IS NULL;
    WHEN 'process.listofallrx' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList WHERE RefillRxId IS NULL ORDER BY RxID;
    WHEN 'process.searchrx' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList WHERE RefillRxId IS NULL AND RxID::text LIKE a1 || '%' ORDER BY RxID;
    WHEN 'process.listblank' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList WHERE false;
    WHEN 'process.getrx' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList WHERE RecordID = a1::bigint;
    WHEN 'process.getallrxofid' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList WHERE OriginalID = (SELECT coalesce(RefillRxId, RecordID) FROM tbl_Prescription
                                                                          WHERE RecordID = a1::bigint) ORDER BY RecordID;
    WHEN 'process.getrxofpatient' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList WHERE PatientID::text = a1 AND RefillRxId IS NULL ORDER BY RxID;
    WHEN 'process.getdata', 'process.getallrxofpatient' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList WHERE PatientID::text = a1 ORDER BY RxID, RecordID;
    WHEN 'refill.getrefillno' THEN
        -- the number the next refill of Rx no. a1 gets
        OPEN rs FOR SELECT RxID, RefillsUsed + 1 AS RefillNo, RefillsAllowed, RefillsLeft FROM Rx_RefillCount WHERE RxID::text = a1;
    WHEN 'process.getrefillrx' THEN
        OPEN rs FOR SELECT l.*, c.RefillsAllowed, c.RefillsUsed, c.RefillsLeft
          FROM Rx_PrescriptionList l JOIN Rx_RefillCount c ON c.RecordID = l.OriginalID WHERE l.RecordID = a1::bigint;
    WHEN 'process.rxrefillcheck' THEN
        OPEN rs FOR SELECT * FROM Rx_RefillCount
         WHERE RecordID = (SELECT coalesce(RefillRxId, RecordID) FROM tbl_Prescription WHERE RecordID = a1::bigint);
    WHEN 'process.getlastfilldate' THEN
        OPEN rs FOR SELECT RxID, LastFillDate FROM Rx_RefillCount WHERE RxID::text = a1;
    WHEN 'process.autorefillqueue' THEN
        -- the latest fill of every active Rx with refills left that is due by the day given
        OPEN rs FOR SELECT l.* FROM Rx_PrescriptionList l JOIN Rx_RefillCount c ON c.RecordID = l.OriginalID
         WHERE c.RefillsLeft > 0 AND l.Active AND l.Due_Date::date <= a1::date
           AND l.RecordID = (SELECT max(RecordID) FROM tbl_Prescription WHERE coalesce(RefillRxId, RecordID) = l.OriginalID)
         ORDER BY l.Due_Date;
    WHEN 'process.transferrxsearchrx' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList WHERE RxID::text = a1 AND Active ORDER BY RecordID;
    WHEN 'getrxofpatientindisp.getid' THEN
        OPEN rs FOR SELECT pt.*, (SELECT count(*) FROM Rx_DispenseQueue q WHERE q.PatientID = pt.RecordID) AS QueuedRx
          FROM Rx_Patient pt WHERE pt.RecordID = a1::bigint;
    WHEN 'process.getallrxofpatientdisplayprofile' THEN
        OPEN rs FOR SELECT l.*, c.RefillsAllowed, c.RefillsUsed, c.RefillsLeft, c.LastFillDate
          FROM Rx_PrescriptionList l JOIN Rx_RefillCount c ON c.RecordID = l.RecordID WHERE l.PatientID::text = a1 ORDER BY l.RxID;
    WHEN 'process.displayprofilesearchrx', 'process.displayprofilebyrxid' THEN
        -- by Rx no. (SearchRx) or by the record id of one of its fills (ByRxID)
        SELECT coalesce(RefillRxId, RecordID) INTO original FROM tbl_Prescription
         WHERE CASE WHEN lower(p->>'func') = 'process.displayprofilesearchrx' THEN RxID::text = a1 AND RefillRxId IS NULL
                    ELSE RecordID::text = a1 END;
        OPEN rs FOR SELECT l.*, c.RefillsAllowed, c.RefillsUsed, c.RefillsLeft, c.LastFillDate
          FROM Rx_PrescriptionList l JOIN Rx_RefillCount c ON c.RecordID = l.RecordID WHERE l.RecordID = original;
        OPEN rs2 FOR SELECT * FROM Rx_PrescriptionList WHERE OriginalID = original ORDER BY RecordID;
    WHEN 'process.displayprintprofilerx' THEN
        -- patient, plan (or ''), Rx no. (or ''), fill days from and to
        OPEN rs FOR SELECT * FROM Rx_Patient WHERE RecordID::text = a1;
        OPEN rs2 FOR SELECT * FROM Rx_PrescriptionList
         WHERE PatientID::text = a1 AND (coalesce(p->>'argument2', '') IN ('', '0') OR InsurancePlanId::text = p->>'argument2')
           AND (coalesce(p->>'argument3', '') = '' OR RxID::text = p->>'argument3')
           AND Fill_Date::date BETWEEN (p->>'argument4')::date AND (p->>'argument5')::date
         ORDER BY RxID, RecordID;
    WHEN 'process.getrxprintprofile' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList WHERE PatientID::text = a1 ORDER BY RxID, RecordID;
    END CASE;
END $$;

-- Fills waiting to be dispensed here.
CREATE VIEW Rx_DispenseQueue AS
SELECT * FROM Rx_PrescriptionList WHERE coalesce(Dispense_Status, '') <> 'Dispensed' AND Active;

-- Report.DeliveryPres: fills sent out for delivery between two fill days (patient name start and
-- driver may be empty).
CREATE FUNCTION RXP_DeliveryPrescription(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    IF lower(p->>'func') = 'report.deliverypres' THEN
        OPEN rs FOR SELECT * FROM Rx_PrescriptionList
         WHERE upper(coalesce(Delivery, '')) NOT IN ('', 'NO', 'N', '0') AND Fill_Date::date BETWEEN (p->>'argument2')::date AND (p->>'argument3')::date
           AND PatientName ILIKE coalesce(p->>'argument1', '') || '%'
           AND (coalesce(p->>'argument4', '') = '' OR Delivery_Driver = p->>'argument4')
         ORDER BY Fill_Date, RecordID;
    END IF;
END $$;

-- Claims of prescriptions, with the Rx and the patient's group.
CREATE VIEW Rx_ClaimList AS
SELECT c.*, l.RxID, l.PatientID, l.PatientName, l.Drug_Name, l.Fill_Date, g.GroupName AS LTCName
  FROM Rx_Claim c JOIN Rx_PrescriptionList l ON l.RecordID = c.RxRecordID
  LEFT JOIN Rx_PatientGroup g ON g.GroupID = l.GroupID;

-- The billed claims of a patient's prescriptions: every claim, or per Rx for the report.
CREATE FUNCTION RXP_BilledPrescriptionLog(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    CASE lower(p->>'func')
    WHEN 'reporting.searchrxhistory' THEN
        OPEN rs FOR SELECT * FROM Rx_ClaimList WHERE PatientID::text = p->>'argument1' ORDER BY TransmitDate, RecordID;
    WHEN 'reporting.searchrxhistoryreport' THEN
        OPEN rs FOR SELECT RxID, Drug_Name, count(*) AS Claims, sum(AmountBilled) AS Billed, sum(AmountPaid) AS Paid
          FROM Rx_ClaimList WHERE PatientID::text = p->>'argument1' GROUP BY RxID, Drug_Name ORDER BY RxID;
    END CASE;
END $$;

-- Process.GetRXHistory: every fill of the Rx that record @argument2 belongs to, with its claims.
CREATE FUNCTION RXP_GetRXHistory(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    IF lower(p->>'func') = 'process.getrxhistory' THEN
        OPEN rs FOR SELECT l.*, c.ClaimStatus, c.AmountBilled, c.AmountPaid
          FROM Rx_PrescriptionList l LEFT JOIN Rx_Claim c ON c.RxRecordID = l.RecordID
         WHERE l.OriginalID = (SELECT coalesce(RefillRxId, RecordID) FROM tbl_Prescription WHERE RecordID::text = p->>'argument2')
         ORDER BY l.RecordID, c.RecordID;
    END IF;
END $$;

-- Claims of an LTC group's patients (or every patient) transmitted between two days.
CREATE FUNCTION RXP_GetPaymentStatus(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT * FROM Rx_ClaimList
     WHERE (coalesce(p->>'argument1', '') = '' OR LTCName = p->>'argument1')
       AND TransmitDate::date BETWEEN (p->>'argument2')::date AND (p->>'argument3')::date
     ORDER BY TransmitDate, RecordID;
END $$;

-- Every Rx of patient @PatientID goes to patient @value.
CREATE FUNCTION RXP_MergeProcess(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
BEGIN
    IF lower(p->>'func') = 'process.mergepatient' THEN
        UPDATE tbl_Prescription SET PatientID = (p->>'value')::bigint, ModifiedBy = p->>'modifiedby',
               ModifiedDate = (p->>'modifieddate')::timestamp
         WHERE PatientID = (p->>'patientid')::bigint;
        errorcode := 12345;
    END IF;
END $$;

-- Every Rx of prescriber @PrescriberID goes to prescriber @value.
CREATE FUNCTION RXP_MergePrescriber(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
BEGIN
    IF lower(p->>'func') = 'process.mergeprescriber' THEN
        UPDATE tbl_Prescription SET PrescriberId = (p->>'value')::bigint, ModifiedBy = p->>'modifiedby',
               ModifiedDate = (p->>'modifieddate')::timestamp
         WHERE PrescriberId = (p->>'prescriberid')::bigint;
        errorcode := 12345;
    END IF;
END $$;
