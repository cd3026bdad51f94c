-- Sales quotations (SalesQuotationDB; table sales_quotation from 022_sales_documents.sql) and
-- their items (SalesQuotationDetailDB). The preparer's name comes from personnel (205), a
-- product's from 305_product.sql (product_lookup); statuses live in a table outside these files:
-- their names are returned empty.

CREATE TABLE IF NOT EXISTS sales_quotation_detail (
    id                  serial PRIMARY KEY,
    sales_quotation_id  integer NOT NULL DEFAULT 0,
    product_id          integer NOT NULL DEFAULT 0,
    quantity            numeric NOT NULL DEFAULT 0,
    price               numeric NOT NULL DEFAULT 0,
    discount            numeric NOT NULL DEFAULT 0,
    remarks             text,
    disable             boolean NOT NULL DEFAULT false,
    user_id             integer NOT NULL DEFAULT 0
);

-- The columns SalesQuotationDB.FillDataRecord reads, with the customer's name.
DROP VIEW IF EXISTS sales_quotation_list CASCADE;
CREATE VIEW sales_quotation_list AS
SELECT q.id, coalesce(q.number, '') AS number, q.date, q.expiry_date, q.is_expiry_date,
       q.customer_id, coalesce(q.scope, '') AS scope,
       coalesce(q.technologies, '') AS technologies, q.currency_by_id,
       coalesce(q.amounts_are, '') AS amounts_are, q.prepared_by_id, q.with_quote,
       q.status_by_id, coalesce(q.subject_for_email, '') AS subject_for_email,
       coalesce(q.notes, '') AS notes, q.post, q.disable,
       coalesce(p.name, '') AS prepared_by_name, coalesce(c.name, '') AS customer_name,
       ''::text AS status_by_name, q.cancelled_by, q.cancelled_date, q.cancelled_remarks
FROM sales_quotation q
LEFT JOIN customer c ON c.id = q.customer_id
LEFT JOIN personnel_list p ON p.id = q.prepared_by_id;

-- syBa_spSalesQuotationSelectSingleItem: the quotation with the given id.
DROP FUNCTION IF EXISTS syba_spsalesquotationselectsingleitem CASCADE;
CREATE FUNCTION syba_spsalesquotationselectsingleitem(
    INOUT id               integer,
    OUT number             text,
    OUT date               timestamp,
    OUT expiry_date        timestamp,
    OUT is_expiry_date     boolean,
    OUT customer_id        integer,
    OUT scope              text,
    OUT technologies       text,
    OUT currency_by_id     integer,
    OUT amounts_are        text,
    OUT prepared_by_id     integer,
    OUT with_quote         boolean,
    OUT status_by_id       integer,
    OUT subject_for_email  text,
    OUT notes              text,
    OUT post               boolean,
    OUT disable            boolean,
    OUT prepared_by_name   text,
    OUT customer_name      text,
    OUT status_by_name     text,
    OUT cancelled_by       text,
    OUT cancelled_date     timestamp,
    OUT cancelled_remarks  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM sales_quotation_list v WHERE v.id = p_id;
END
$$;

-- syBa_spSalesQuotationSearchList: quotations dated from start_date to end_date (either left out
-- = open), newest first. With record_count given, one row whose record_count is the number of
-- them.
DROP FUNCTION IF EXISTS syba_spsalesquotationsearchlist CASCADE;
CREATE FUNCTION syba_spsalesquotationsearchlist(
    INOUT record_count     integer DEFAULT NULL,
    start_date             timestamp DEFAULT NULL,
    end_date               timestamp DEFAULT NULL,
    OUT id                 integer,
    OUT number             text,
    OUT date               timestamp,
    OUT expiry_date        timestamp,
    OUT is_expiry_date     boolean,
    OUT customer_id        integer,
    OUT scope              text,
    OUT technologies       text,
    OUT currency_by_id     integer,
    OUT amounts_are        text,
    OUT prepared_by_id     integer,
    OUT with_quote         boolean,
    OUT status_by_id       integer,
    OUT subject_for_email  text,
    OUT notes              text,
    OUT post               boolean,
    OUT disable            boolean,
    OUT prepared_by_name   text,
    OUT customer_name      text,
    OUT status_by_name     text,
    OUT cancelled_by       text,
    OUT cancelled_date     timestamp,
    OUT cancelled_remarks  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::text, NULL::timestamp, NULL::timestamp,
               NULL::boolean, NULL::integer, NULL::text, NULL::text, NULL::integer, NULL::text,
               NULL::integer, NULL::boolean, NULL::integer, NULL::text, NULL::text,
               NULL::boolean, NULL::boolean, NULL::text, NULL::text, NULL::text, NULL::text,
               NULL::timestamp, NULL::text
        FROM sales_quotation_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM sales_quotation_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spSalesQuotationInsertUpdateSingleItem: id 0 inserts, dated now and numbered
-- (SQ-000123), and returns the new id; any other id updates that quotation. rows_affected is 0
-- when no quotation has the id.
DROP FUNCTION IF EXISTS syba_spsalesquotationinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsalesquotationinsertupdatesingleitem(
    expiry_date        timestamp,
    is_expiry_date     boolean,
    customer_id        integer,
    scope              text,
    technologies       text,
    currency_by_id     integer,
    amounts_are        text,
    prepared_by_id     integer,
    with_quote         boolean,
    status_by_id       integer,
    subject_for_email  text,
    notes              text,
    post               boolean,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO sales_quotation AS q (date, expiry_date, is_expiry_date, customer_id, scope,
                                          technologies, currency_by_id, amounts_are,
                                          prepared_by_id, with_quote, status_by_id,
                                          subject_for_email, notes, post, cancelled_by,
                                          cancelled_date, cancelled_remarks, user_id)
        VALUES (localtimestamp, expiry_date, is_expiry_date, customer_id, scope, technologies,
                currency_by_id, amounts_are, prepared_by_id, with_quote, status_by_id,
                subject_for_email, notes, post, cancelled_by, cancelled_date, cancelled_remarks,
                user_id)
        RETURNING q.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE sales_quotation AS q SET number = 'SQ-' || lpad(id::text, 6, '0') WHERE q.id = id;
    ELSE
        UPDATE sales_quotation AS q
        SET expiry_date = expiry_date, is_expiry_date = is_expiry_date,
            customer_id = customer_id, scope = scope, technologies = technologies,
            currency_by_id = currency_by_id, amounts_are = amounts_are,
            prepared_by_id = prepared_by_id, with_quote = with_quote,
            status_by_id = status_by_id, subject_for_email = subject_for_email, notes = notes,
            post = post, cancelled_by = cancelled_by, cancelled_date = cancelled_date,
            cancelled_remarks = cancelled_remarks, user_id = user_id
        WHERE q.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spSalesQuotationDeleteSingleItem: deletes the quotation; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spsalesquotationdeletesingleitem CASCADE;
CREATE FUNCTION syba_spsalesquotationdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM sales_quotation AS q WHERE q.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns SalesQuotationDetailDB.FillDataRecord reads.
DROP VIEW IF EXISTS sales_quotation_detail_list CASCADE;
CREATE VIEW sales_quotation_detail_list AS
SELECT d.id, d.sales_quotation_id, d.product_id, d.quantity, d.price, d.discount, d.disable,
       p.name AS product_name, coalesce(d.remarks, '') AS remarks
FROM sales_quotation_detail d
CROSS JOIN LATERAL product_lookup(d.product_id) p;

-- syBa_spSalesQuotationDetailSelectSingleItem: the item with the given id.
DROP FUNCTION IF EXISTS syba_spsalesquotationdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spsalesquotationdetailselectsingleitem(
    INOUT id                integer,
    OUT sales_quotation_id  integer,
    OUT product_id          integer,
    OUT quantity            numeric,
    OUT price               numeric,
    OUT discount            numeric,
    OUT disable             boolean,
    OUT product_name        text,
    OUT remarks             text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM sales_quotation_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spSalesQuotationDetailSearchList: items matching the quotation, product and id (0 = any).
-- With record_count given, one row whose record_count is the number of them.
DROP FUNCTION IF EXISTS syba_spsalesquotationdetailsearchlist CASCADE;
CREATE FUNCTION syba_spsalesquotationdetailsearchlist(
    INOUT record_count        integer DEFAULT NULL,
    INOUT sales_quotation_id  integer DEFAULT 0,
    INOUT product_id          integer DEFAULT 0,
    INOUT id                  integer DEFAULT 0,
    OUT quantity              numeric,
    OUT price                 numeric,
    OUT discount              numeric,
    OUT disable               boolean,
    OUT product_name          text,
    OUT remarks               text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_sq_id integer := coalesce(sales_quotation_id, 0);
    p_product_id integer := coalesce(product_id, 0);
    p_id integer := coalesce(id, 0);
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::numeric,
               NULL::numeric, NULL::numeric, NULL::boolean, NULL::text, NULL::text
        FROM sales_quotation_detail_list v
        WHERE (p_sq_id = 0 OR v.sales_quotation_id = p_sq_id)
          AND (p_product_id = 0 OR v.product_id = p_product_id)
          AND (p_id = 0 OR v.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.sales_quotation_id, v.product_id, v.id, v.quantity, v.price,
               v.discount, v.disable, v.product_name, v.remarks
        FROM sales_quotation_detail_list v
        WHERE (p_sq_id = 0 OR v.sales_quotation_id = p_sq_id)
          AND (p_product_id = 0 OR v.product_id = p_product_id)
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spSalesQuotationDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that item. rows_affected is 0 when no item has the id.
DROP FUNCTION IF EXISTS syba_spsalesquotationdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsalesquotationdetailinsertupdatesingleitem(
    sales_quotation_id  integer,
    product_id          integer,
    quantity            numeric,
    price               numeric,
    discount            numeric,
    remarks             text,
    INOUT id            integer,
    user_id             integer,
    OUT rows_affected   integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO sales_quotation_detail AS d (sales_quotation_id, product_id, quantity, price,
                                                 discount, remarks, user_id)
        VALUES (sales_quotation_id, product_id, quantity, price, discount, remarks, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE sales_quotation_detail AS d
        SET sales_quotation_id = sales_quotation_id, product_id = product_id,
            quantity = quantity, price = price, discount = discount, remarks = remarks,
            user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spSalesQuotationDetailDeleteSingleItem: deletes the item; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spsalesquotationdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spsalesquotationdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM sales_quotation_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
