-- Charge accounts: one ledger of a patient's charges, payments and opening balance.
-- A charge (AmtDebited) raises the balance, a payment (AmtCredited) lowers it. A payment lists the
-- Rx ids it settles in RxID_Adjusted ('0' when none); a charge for an Rx carries its RxID.

CREATE TABLE Rx_ChargeAccount (
    RecordID bigserial PRIMARY KEY,
    PatientID bigint,
    TransactionType varchar(20),           -- Charge, Payment or Opening
    TransactionDate timestamp,
    FamilyID varchar(50),
    FamilyName varchar(200),
    Address varchar(200),
    Perticular varchar(500),
    Remark varchar(500),
    Status varchar(20),
    CurrentBalance varchar(50),
    RxID varchar(50),
    AmtDebited numeric(12, 2) DEFAULT 0,
    AmtCredited numeric(12, 2) DEFAULT 0,
    BillingID varchar(50),
    CreatedBy varchar(50),
    rphid bigint,
    PayMode varchar(50),
    PaymentRemark varchar(500),
    RxID_Adjusted varchar(500),
    AmountUnAdjusted numeric(12, 2),
    RxIDsTotalAdustedAmt numeric(12, 2),
    CreditCardTransInfo varchar(500),
    CCRouteID varchar(50),
    CardNo varchar(50),
    CreatedDate timestamp,
    ModifiedDate timestamp
);

-- Re-adjustments of payments (RXP_AccountSetting): what a payment was before it changed.
CREATE TABLE Rx_ChargeAccAdjustment (
    RecordID bigserial PRIMARY KEY,
    ChargeAccID bigint,
    PatientID bigint,
    BeforeAdustment numeric(12, 2),
    OldRxIDsAdjusted varchar(500),
    BillingID varchar(50),
    TransactionType varchar(50),
    UserID varchar(50),
    Currentdate timestamp,
    TroutID varchar(50),
    ChargeCardNo varchar(50),
    Amount numeric(12, 2),
    paymentMode varchar(50)
);

-- A charge on the account of patient @RecordID.
CREATE FUNCTION RXP_ChargeAccTransaction(p jsonb, OUT errorcode bigint) LANGUAGE plpgsql AS $$
BEGIN
    IF lower(p->>'func') = 'chargeacctransaction.add' THEN
        PERFORM insert_row('Rx_ChargeAccount', p - 'recordid' || jsonb_build_object('patientid', p->'recordid',
            'transactiontype', 'Charge', 'amtdebited', p->'transactionamount'));
        errorcode := 12345;
    END IF;
END $$;

-- A payment; answers the saved payment.
CREATE FUNCTION RXP_AccountUpdate(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
DECLARE
    id bigint := insert_row('Rx_ChargeAccount', p || jsonb_build_object('transactiontype', 'Payment',
        'amtcredited', p->'amtcredited', 'transactiondate', p->'currentdate', 'createddate', p->'currentdate'));
BEGIN
    OPEN rs FOR SELECT * FROM Rx_ChargeAccount WHERE RecordID = id;
END $$;

-- Edit payment @RecordID.
CREATE FUNCTION RXP_AccountEdit(p jsonb) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    PERFORM update_row('Rx_ChargeAccount', p - 'patientid' - 'currentdate' || jsonb_build_object('paymode', p->'paymentmode',
        'transactiondate', p->'currentdate', 'modifieddate', p->'currentdate'));
END $$;

-- Re-adjust payment @ChargeAccID to @Amount, keeping what it was.
CREATE FUNCTION RXP_AccountSetting(p jsonb) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO Rx_ChargeAccAdjustment (ChargeAccID, PatientID, BeforeAdustment, OldRxIDsAdjusted, BillingID, TransactionType,
                                        UserID, Currentdate, TroutID, ChargeCardNo, Amount, paymentMode)
    SELECT (p->>'chargeaccid')::bigint, (p->>'patientid')::bigint, nullif(p->>'beforeadustment', '')::numeric, p->>'oldrxidsadjusted',
           p->>'billingid', p->>'transactiontype', p->>'userid', (p->>'currentdate')::timestamp, p->>'troutid', p->>'chargecardno',
           nullif(p->>'amount', '')::numeric, p->>'paymentmode';
    UPDATE Rx_ChargeAccount SET AmtCredited = nullif(p->>'amount', '')::numeric, PayMode = p->>'paymentmode', CardNo = p->>'chargecardno',
           CCRouteID = p->>'troutid', BillingID = p->>'billingid', ModifiedDate = (p->>'currentdate')::timestamp
     WHERE RecordID = (p->>'chargeaccid')::bigint AND PatientID = (p->>'patientid')::bigint;
END $$;

-- The opening balance of patient @RecordID, which comes before every other entry.
CREATE FUNCTION RXP_CharAccOpeningBalence(p jsonb) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM Rx_ChargeAccount WHERE PatientID = (p->>'recordid')::bigint AND TransactionType = 'Opening';
    INSERT INTO Rx_ChargeAccount (PatientID, TransactionType, TransactionDate, Perticular, AmtDebited, AmtCredited, CreatedDate)
    VALUES ((p->>'recordid')::bigint, 'Opening', '1900-01-01', 'Opening balance', coalesce(nullif(p->>'amtdebited', '')::numeric, 0),
            coalesce(nullif(p->>'amtcredited', '')::numeric, 0), (p->>'currentdate')::timestamp);
END $$;

-- Every ledger row with the patient's running balance after it.
CREATE VIEW Rx_ChargeAccLedger AS
SELECT c.RecordID, c.PatientID, concat_ws(' ', pt.FirstName, pt.LastName) AS PatientName, g.GroupName AS LTCName,
       pt.PatientType, pt.CreditCardOnFile, c.TransactionDate, c.TransactionType, c.Perticular, c.RxID, c.RxID_Adjusted,
       c.PayMode, c.AmtDebited, c.AmtCredited,
       sum(c.AmtDebited - c.AmtCredited) OVER (PARTITION BY c.PatientID ORDER BY c.TransactionDate, c.RecordID) AS Balance
  FROM Rx_ChargeAccount c
  LEFT JOIN Rx_Patient pt ON pt.RecordID = c.PatientID
  LEFT JOIN Rx_PatientGroup g ON g.GroupID = pt.GroupID;

-- The balance of a patient's entries dated before a day.
CREATE FUNCTION charge_balance(patient bigint, before date) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT coalesce(sum(AmtDebited - AmtCredited), 0) FROM Rx_ChargeAccount WHERE PatientID = patient AND TransactionDate < before
$$;

-- Statements, the aged balance and the ledger checks. The arguments are positional (@argument1 ...); an empty or '0' patient id means all.
CREATE FUNCTION RXP_AccountReceivable(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
DECLARE
    a1 text := nullif(nullif(p->>'argument1', ''), '0');
BEGIN
    CASE lower(p->>'func')
    WHEN 'accountreceivable.chargeaccountstatement' THEN
        OPEN rs FOR SELECT * FROM Rx_ChargeAccLedger
         WHERE (a1 IS NULL OR PatientID = a1::bigint)
           AND (coalesce(p->>'argument2', '') = '' OR LTCName = p->>'argument2')
           AND (coalesce(p->>'argument3', '') IN ('', 'All') OR PatientType = p->>'argument3')
           AND TransactionDate::date BETWEEN (p->>'argument4')::date AND (p->>'argument5')::date
           AND (coalesce(p->>'argument6', '0') = '0' OR CreditCardOnFile = 1)
         ORDER BY PatientID, TransactionDate, RecordID;
    WHEN 'accountreceivable.chargeaccviewstatement' THEN
        OPEN rs FOR SELECT * FROM Rx_ChargeAccLedger
         WHERE PatientID = a1::bigint AND TransactionDate::date BETWEEN (p->>'argument2')::date AND (p->>'argument3')::date
         ORDER BY TransactionDate, RecordID;
    WHEN 'accountreceivable.chargeaccbalance' THEN
        OPEN rs FOR SELECT c.PatientID, concat_ws(' ', pt.FirstName, pt.LastName) AS PatientName,
               sum(c.AmtDebited) FILTER (WHERE c.TransactionDate::date BETWEEN (p->>'argument2')::date AND (p->>'argument7')::date) AS Charges,
               sum(c.AmtCredited) FILTER (WHERE c.TransactionDate::date BETWEEN (p->>'argument2')::date AND (p->>'argument7')::date) AS Payments,
               charge_balance(c.PatientID, (p->>'argument7')::date + 1) AS Balance,
               charge_balance(c.PatientID, (p->>'argument3')::date) AS Before1Month,
               charge_balance(c.PatientID, (p->>'argument4')::date) AS Before2Month,
               charge_balance(c.PatientID, (p->>'argument5')::date) AS Before3Month,
               charge_balance(c.PatientID, (p->>'argument6')::date) AS Before4Month
          FROM Rx_ChargeAccount c LEFT JOIN Rx_Patient pt ON pt.RecordID = c.PatientID
         WHERE a1 IS NULL OR c.PatientID = a1::bigint
         GROUP BY c.PatientID, pt.FirstName, pt.LastName ORDER BY c.PatientID;
    WHEN 'accountreceivable.chargeaccreport' THEN
        OPEN rs FOR SELECT * FROM Rx_ChargeAccLedger
         WHERE PatientID = a1::bigint AND TransactionDate::date BETWEEN (p->>'argument2')::date AND (p->>'argument3')::date;
    WHEN 'accountreceivable.blankreport' THEN
        -- a payment that settles no Rx
        OPEN rs FOR SELECT * FROM Rx_ChargeAccLedger
         WHERE PatientID = a1::bigint AND TransactionType = 'Payment' AND coalesce(RxID_Adjusted, '0') IN ('0', '')
           AND TransactionDate::date BETWEEN (p->>'argument2')::date AND (p->>'argument3')::date;
    END CASE;
END $$;

-- The Rx charges of a group's patients up to @ToDate that no payment has settled yet.
CREATE FUNCTION RXP_AccountReceivableGroupPayment(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN rs FOR SELECT l.* FROM Rx_ChargeAccLedger l JOIN Rx_Patient pt ON pt.RecordID = l.PatientID
     WHERE pt.GroupID = (p->>'groupid')::bigint AND l.TransactionType = 'Charge' AND l.RxID IS NOT NULL
       AND l.TransactionDate::date <= (p->>'todate')::date
       AND NOT EXISTS (SELECT 1 FROM Rx_ChargeAccount pay
                        WHERE pay.PatientID = l.PatientID AND pay.TransactionType = 'Payment'
                          AND l.RxID = ANY (string_to_array(replace(pay.RxID_Adjusted, ' ', ''), ',')))
     ORDER BY l.PatientID, l.TransactionDate;
END $$;
