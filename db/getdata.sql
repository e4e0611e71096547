-- RXP_GetData (also called as RXP_Getdata): the shared reader. @func picks the branch; the values
-- come in @argument1 to @argument7.

CREATE FUNCTION RXP_GetData(p jsonb, OUT rs refcursor) LANGUAGE plpgsql AS $$
DECLARE
    a1 text := p->>'argument1';
BEGIN
    CASE lower(p->>'func')
    WHEN 'printing.getid' THEN
        OPEN rs FOR SELECT * FROM Rx_Printing WHERE RecordID::text = a1;
    WHEN 'printing.list' THEN
        OPEN rs FOR SELECT * FROM Rx_Printing ORDER BY RecordID;
    WHEN 'printing.search' THEN
        OPEN rs FOR SELECT * FROM Rx_Printing WHERE POSPrinter ILIKE '%' || a1 || '%' ORDER BY RecordID;
    END CASE;
END $$;
