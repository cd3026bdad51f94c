-- Quotations (QuotationDB) and their supplier lines (QuotationDetailDB), with the product's name
-- (305), the people's names (personnel, 205) and the supplier's name (620, which loads after this
-- file, so through optional_lookup_text, 005).

CREATE TABLE IF NOT EXISTS quotation (
    id              serial PRIMARY KEY,
    date            timestamp NOT NULL DEFAULT now(),
    number          integer NOT NULL DEFAULT 0,
    transaction_no  text,
    product_id      integer NOT NULL DEFAULT 0,
    prepared_by_id  integer NOT NULL DEFAULT 0,
    checked_by_id   integer NOT NULL DEFAULT 0,
    approved_by_id  integer NOT NULL DEFAULT 0,
    post            boolean NOT NULL DEFAULT false,
    disable         boolean NOT NULL DEFAULT false,
    user_id         integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS quotation_detail (
    id            serial PRIMARY KEY,
    quotation_id  integer NOT NULL DEFAULT 0,
    supplier_id   integer NOT NULL DEFAULT 0,
    price         numeric NOT NULL DEFAULT 0,
    percentage    numeric NOT NULL DEFAULT 0,
    award         boolean NOT NULL DEFAULT false,
    disable       boolean NOT NULL DEFAULT false,
    user_id       integer NOT NULL DEFAULT 0
);

-- The columns QuotationDB.FillDataRecord reads, text never NULL.
DROP VIEW IF EXISTS quotation_list CASCADE;
CREATE VIEW quotation_list AS
SELECT q.id, q.date, q.number,
       coalesce(p.name, '') AS product_name, q.product_id,
       coalesce(pp.name, '') AS prepared_by_name, q.prepared_by_id,
       coalesce(pc.name, '') AS checked_by_name, q.checked_by_id,
       coalesce(pa.name, '') AS approved_by_name, q.approved_by_id,
       q.post,
       coalesce(q.transaction_no, '') AS transaction_no
FROM quotation q
LEFT JOIN syba_product p ON p.id = q.product_id
LEFT JOIN personnel_list pp ON pp.id = q.prepared_by_id
LEFT JOIN personnel_list pc ON pc.id = q.checked_by_id
LEFT JOIN personnel_list pa ON pa.id = q.approved_by_id;

-- syBa_spQuotationSelectSingleItem: the quotation with the given id.
DROP FUNCTION IF EXISTS syba_spquotationselectsingleitem CASCADE;
CREATE FUNCTION syba_spquotationselectsingleitem(
    INOUT id               integer,
    OUT date               timestamp,
    OUT number             integer,
    OUT product_name       text,
    OUT product_id         integer,
    OUT prepared_by_name   text,
    OUT prepared_by_id     integer,
    OUT checked_by_name    text,
    OUT checked_by_id      integer,
    OUT approved_by_name   text,
    OUT approved_by_id     integer,
    OUT post               boolean,
    OUT transaction_no     text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM quotation_list v WHERE v.id = p_id;
END
$$;

-- syBa_spQuotationSearchList: quotations dated within start_date..end_date (either left out =
-- open); for_pr keeps only the posted ones, those a purchase request may take. With
-- record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spquotationsearchlist CASCADE;
CREATE FUNCTION syba_spquotationsearchlist(
    INOUT record_count     integer DEFAULT NULL,
    start_date             timestamp DEFAULT NULL,
    end_date               timestamp DEFAULT NULL,
    for_pr                 boolean DEFAULT false,
    OUT id                 integer,
    OUT date               timestamp,
    OUT number             integer,
    OUT product_name       text,
    OUT product_id         integer,
    OUT prepared_by_name   text,
    OUT prepared_by_id     integer,
    OUT checked_by_name    text,
    OUT checked_by_id      integer,
    OUT approved_by_name   text,
    OUT approved_by_id     integer,
    OUT post               boolean,
    OUT transaction_no     text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_start date := start_date::date;
    p_end date := end_date::date;
    p_for_pr boolean := coalesce(for_pr, false);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::integer, NULL::text,
               NULL::integer, NULL::text, NULL::integer, NULL::text, NULL::integer, NULL::text,
               NULL::integer, NULL::boolean, NULL::text
        FROM quotation_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (NOT p_for_pr OR v.post);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM quotation_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (NOT p_for_pr OR v.post)
        ORDER BY v.date, v.id;
    END IF;
END
$$;

-- syBa_spQuotationInsertUpdateSingleItem: id 0 inserts a quotation dated now with the next
-- number; any other id updates that quotation. rows_affected is 0 when no quotation has the id.
DROP FUNCTION IF EXISTS syba_spquotationinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spquotationinsertupdatesingleitem(
    product_id         integer,
    prepared_by_id     integer,
    checked_by_id      integer,
    approved_by_id     integer,
    post               boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE
    p_number integer;
BEGIN
    IF id = 0 THEN
        SELECT coalesce(max(q.number), 0) + 1 INTO p_number FROM quotation q;
        INSERT INTO quotation AS q (number, transaction_no, product_id, prepared_by_id,
                                    checked_by_id, approved_by_id, post, user_id)
        VALUES (p_number, p_number::text, product_id, prepared_by_id,
                checked_by_id, approved_by_id, post, user_id)
        RETURNING q.id INTO id;
    ELSE
        UPDATE quotation AS q
        SET product_id = product_id, prepared_by_id = prepared_by_id,
            checked_by_id = checked_by_id, approved_by_id = approved_by_id, post = post,
            user_id = user_id
        WHERE q.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spQuotationDeleteSingleItem: deletes the quotation and its lines; rows_affected counts
-- the quotation (0 for an unknown id).
DROP FUNCTION IF EXISTS syba_spquotationdeletesingleitem CASCADE;
CREATE FUNCTION syba_spquotationdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM quotation AS q WHERE q.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
    DELETE FROM quotation_detail AS d WHERE d.quotation_id = id;
END
$$;

-- The columns QuotationDetailDB.FillDataRecord reads, with the supplier's name.
DROP VIEW IF EXISTS quotation_detail_list CASCADE;
CREATE VIEW quotation_detail_list AS
SELECT d.id, d.quotation_id, optional_lookup_text('supplier', 'name', d.supplier_id) AS supplier_name,
       d.supplier_id, d.price, d.percentage, d.award
FROM quotation_detail d;

-- syBa_spQuotationDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_spquotationdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spquotationdetailselectsingleitem(
    INOUT id            integer,
    OUT quotation_id    integer,
    OUT supplier_name   text,
    OUT supplier_id     integer,
    OUT price           numeric,
    OUT percentage      numeric,
    OUT award           boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM quotation_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spQuotationDetailSearchList: the lines of quotation_id (0 = any). With record_count
-- given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spquotationdetailsearchlist CASCADE;
CREATE FUNCTION syba_spquotationdetailsearchlist(
    INOUT record_count  integer DEFAULT NULL,
    INOUT quotation_id  integer DEFAULT 0,
    OUT id              integer,
    OUT supplier_name   text,
    OUT supplier_id     integer,
    OUT price           numeric,
    OUT percentage      numeric,
    OUT award           boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_quotation_id integer := coalesce(quotation_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::text, NULL::integer,
               NULL::numeric, NULL::numeric, NULL::boolean
        FROM quotation_detail_list v
        WHERE (p_quotation_id = 0 OR v.quotation_id = p_quotation_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.quotation_id, v.id, v.supplier_name, v.supplier_id, v.price,
               v.percentage, v.award
        FROM quotation_detail_list v
        WHERE (p_quotation_id = 0 OR v.quotation_id = p_quotation_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spQuotationDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any other
-- id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_spquotationdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spquotationdetailinsertupdatesingleitem(
    quotation_id       integer,
    supplier_id        integer,
    price              numeric,
    percentage         numeric,
    award              boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO quotation_detail AS d (quotation_id, supplier_id, price, percentage, award,
                                           user_id)
        VALUES (quotation_id, supplier_id, price, percentage, award, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE quotation_detail AS d
        SET quotation_id = quotation_id, supplier_id = supplier_id, price = price,
            percentage = percentage, award = award, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spQuotationDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_spquotationdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spquotationdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM quotation_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
