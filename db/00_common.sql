-- Helpers shared by the procedures. A procedure gets its parameters as one JSON object p (keys are
-- the parameter names in lower case); these write a row from p where the columns are named like
-- the parameters. Identifiers come from the catalog, values travel as parameters.

-- p with '' turned into NULL for the columns of tbl that are not text (SQL Server reads '' as 0).
CREATE FUNCTION clean_row(tbl regclass, p jsonb) RETURNS jsonb LANGUAGE sql STABLE AS $$
    SELECT coalesce(jsonb_object_agg(key, CASE WHEN value = '""' AND a.atttypid NOT IN ('text'::regtype, 'varchar'::regtype, 'bpchar'::regtype)
                                               THEN 'null'::jsonb ELSE value END), '{}')
      FROM jsonb_each(p) LEFT JOIN pg_attribute a ON a.attrelid = tbl AND a.attname = key AND NOT a.attisdropped
$$;

-- The columns of tbl that p names, less those in skip, as a list for SQL.
CREATE FUNCTION row_columns(tbl regclass, p jsonb, skip text[]) RETURNS text LANGUAGE sql STABLE AS $$
    SELECT string_agg(quote_ident(attname), ', ' ORDER BY attnum) FROM pg_attribute
     WHERE attrelid = tbl AND attnum > 0 AND NOT attisdropped AND p ? attname AND attname <> ALL (skip)
$$;

-- Inserts a row of tbl from p; columns p doesn't name (and key) take their defaults. Gives the new key.
CREATE FUNCTION insert_row(tbl regclass, p jsonb, key text DEFAULT 'recordid') RETURNS bigint LANGUAGE plpgsql AS $$
DECLARE
    c text;
    id bigint;
BEGIN
    p := clean_row(tbl, p);
    c := row_columns(tbl, p, ARRAY[key]);
    EXECUTE format('INSERT INTO %s (%s) SELECT %s FROM jsonb_populate_record(null::%s, $1) RETURNING %I', tbl, c, c, tbl, key)
       INTO id USING p;
    RETURN id;
END $$;

-- Updates the rows of tbl whose key equals p's, from the columns p names less those in skip.
-- Gives the number of rows changed.
CREATE FUNCTION update_row(tbl regclass, p jsonb, key text DEFAULT 'recordid', skip text[] DEFAULT '{}') RETURNS bigint LANGUAGE plpgsql AS $$
DECLARE
    c text;
    n bigint;
BEGIN
    p := clean_row(tbl, p);
    c := row_columns(tbl, p, skip || key);
    IF c IS NULL THEN
        RETURN 0;
    END IF;
    EXECUTE format('UPDATE %s SET (%s) = (SELECT %s FROM jsonb_populate_record(null::%s, $1)) WHERE %I::text = $1->>%L',
                   tbl, c, c, tbl, key, key) USING p;
    GET DIAGNOSTICS n = ROW_COUNT;
    RETURN n;
END $$;
