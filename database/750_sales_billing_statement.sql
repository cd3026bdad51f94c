-- Sales billing statements (SalesBillingStatementDB), made from a delivery receipt (022, 105). The
-- customer is the delivery receipt's, the people are personnel (205; the approver's signature is
-- theirs) and the shipping method is 601's. A new statement is numbered BS-000001 and so on.

CREATE TABLE IF NOT EXISTS sales_billing_statement (
    id                    serial PRIMARY KEY,
    date                  timestamp,
    number                text,
    payment_terms         text,
    delivery_receipts_id  integer NOT NULL DEFAULT 0,
    prepared_by_id        integer NOT NULL DEFAULT 0,
    approved_by_id        integer NOT NULL DEFAULT 0,
    checked_by_id         integer NOT NULL DEFAULT 0,
    remarks               text,
    vat_inclusive         boolean NOT NULL DEFAULT false,
    is_cwt                boolean NOT NULL DEFAULT false,
    cwt_value             integer NOT NULL DEFAULT 0,
    is_vat                boolean NOT NULL DEFAULT false,
    vat_value             integer NOT NULL DEFAULT 0,
    is_exempt             boolean NOT NULL DEFAULT false,
    discount_type         text,
    discount_value        numeric NOT NULL DEFAULT 0,
    post                  boolean NOT NULL DEFAULT false,
    mode_of_payment_id    integer NOT NULL DEFAULT 0,
    shipping_method_id    integer NOT NULL DEFAULT 0,
    currency_id           integer NOT NULL DEFAULT 0,
    cancelled_by          text,
    cancelled_date        timestamp,
    cancelled_remarks     text,
    disable               boolean NOT NULL DEFAULT false,
    user_id               integer NOT NULL DEFAULT 0
);

-- The columns SalesBillingStatementDB.FillDataRecord reads, text it reads unchecked never NULL.
DROP VIEW IF EXISTS sales_billing_statement_list CASCADE;
CREATE VIEW sales_billing_statement_list AS
SELECT s.id, coalesce(s.date, TIMESTAMP '0001-01-01') AS date, coalesce(s.number, '') AS number,
       coalesce(s.payment_terms, '') AS payment_terms, s.delivery_receipts_id,
       coalesce(d.number, '') AS dr_no,
       s.prepared_by_id, s.approved_by_id, s.checked_by_id,
       pp.name AS prepared_by_name, pa.name AS approved_by_name, pc.name AS checked_by_name,
       coalesce(s.remarks, '') AS remarks, s.vat_inclusive, s.is_cwt, s.cwt_value, s.is_vat,
       s.vat_value, s.is_exempt, coalesce(s.discount_type, '') AS discount_type,
       s.discount_value, s.post, s.disable, s.mode_of_payment_id, s.shipping_method_id,
       s.currency_id, coalesce(c.name, '') AS customer_name,
       coalesce(c.address, '') AS customer_address, coalesce(c.tin_no, '') AS customer_tin_no,
       coalesce(c.contact_no, '') AS customer_tel_no,
       coalesce(m.name, '') AS shipping_method_name,
       pa.signature_img AS approved_signature,
       s.cancelled_by, s.cancelled_date, s.cancelled_remarks
FROM sales_billing_statement s
LEFT JOIN delivery_receipts d ON d.id = s.delivery_receipts_id
LEFT JOIN customer c ON c.id = d.customer_id
LEFT JOIN personnel_list pp ON pp.id = s.prepared_by_id
LEFT JOIN personnel_list pa ON pa.id = s.approved_by_id
LEFT JOIN personnel_list pc ON pc.id = s.checked_by_id
LEFT JOIN shipping_method m ON m.id = s.shipping_method_id;

-- syBa_spSalesBillingStatementSelectSingleItem: the statement with the given id.
DROP FUNCTION IF EXISTS syba_spsalesbillingstatementselectsingleitem CASCADE;
CREATE FUNCTION syba_spsalesbillingstatementselectsingleitem(
    INOUT id                  integer,
    OUT date                  timestamp,
    OUT number                text,
    OUT payment_terms         text,
    OUT delivery_receipts_id  integer,
    OUT dr_no                 text,
    OUT prepared_by_id        integer,
    OUT approved_by_id        integer,
    OUT checked_by_id         integer,
    OUT prepared_by_name      text,
    OUT approved_by_name      text,
    OUT checked_by_name       text,
    OUT remarks               text,
    OUT vat_inclusive         boolean,
    OUT is_cwt                boolean,
    OUT cwt_value             integer,
    OUT is_vat                boolean,
    OUT vat_value             integer,
    OUT is_exempt             boolean,
    OUT discount_type         text,
    OUT discount_value        numeric,
    OUT post                  boolean,
    OUT disable               boolean,
    OUT mode_of_payment_id    integer,
    OUT shipping_method_id    integer,
    OUT currency_id           integer,
    OUT customer_name         text,
    OUT customer_address      text,
    OUT customer_tin_no       text,
    OUT customer_tel_no       text,
    OUT shipping_method_name  text,
    OUT approved_signature    bytea,
    OUT cancelled_by          text,
    OUT cancelled_date        timestamp,
    OUT cancelled_remarks     text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM sales_billing_statement_list v WHERE v.id = p_id;
END
$$;

-- syBa_spSalesBillingStatementSearchList: statements dated from start_date to end_date (days,
-- both ends included; left out = open), newest first; for_si (browsing statements for a sales
-- invoice) keeps the posted ones that are not cancelled. With record_count given, one row whose
-- record_count is the number of them.
DROP FUNCTION IF EXISTS syba_spsalesbillingstatementsearchlist CASCADE;
CREATE FUNCTION syba_spsalesbillingstatementsearchlist(
    INOUT record_count        integer DEFAULT NULL,
    for_si                    boolean DEFAULT false,
    start_date                timestamp DEFAULT NULL,
    end_date                  timestamp DEFAULT NULL,
    OUT id                    integer,
    OUT date                  timestamp,
    OUT number                text,
    OUT payment_terms         text,
    OUT delivery_receipts_id  integer,
    OUT dr_no                 text,
    OUT prepared_by_id        integer,
    OUT approved_by_id        integer,
    OUT checked_by_id         integer,
    OUT prepared_by_name      text,
    OUT approved_by_name      text,
    OUT checked_by_name       text,
    OUT remarks               text,
    OUT vat_inclusive         boolean,
    OUT is_cwt                boolean,
    OUT cwt_value             integer,
    OUT is_vat                boolean,
    OUT vat_value             integer,
    OUT is_exempt             boolean,
    OUT discount_type         text,
    OUT discount_value        numeric,
    OUT post                  boolean,
    OUT disable               boolean,
    OUT mode_of_payment_id    integer,
    OUT shipping_method_id    integer,
    OUT currency_id           integer,
    OUT customer_name         text,
    OUT customer_address      text,
    OUT customer_tin_no       text,
    OUT customer_tel_no       text,
    OUT shipping_method_name  text,
    OUT approved_signature    bytea,
    OUT cancelled_by          text,
    OUT cancelled_date        timestamp,
    OUT cancelled_remarks     text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_for_si boolean := coalesce(for_si, false);
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::text, NULL::text,
               NULL::integer, NULL::text, NULL::integer, NULL::integer, NULL::integer,
               NULL::text, NULL::text, NULL::text, NULL::text, NULL::boolean, NULL::boolean,
               NULL::integer, NULL::boolean, NULL::integer, NULL::boolean, NULL::text,
               NULL::numeric, NULL::boolean, NULL::boolean, NULL::integer, NULL::integer,
               NULL::integer, NULL::text, NULL::text, NULL::text, NULL::text, NULL::text,
               NULL::bytea, NULL::text, NULL::timestamp, NULL::text
        FROM sales_billing_statement_list v
        WHERE (NOT p_for_si OR (v.post AND coalesce(v.cancelled_by, '') = ''))
          AND (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM sales_billing_statement_list v
        WHERE (NOT p_for_si OR (v.post AND coalesce(v.cancelled_by, '') = ''))
          AND (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spSalesBillingStatementInsertUpdateSingleItem: id 0 inserts, numbers the statement
-- (BS-000123) and returns the new id; any other id updates that statement (its number stays).
-- rows_affected is 0 when no statement has the id.
DROP FUNCTION IF EXISTS syba_spsalesbillingstatementinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsalesbillingstatementinsertupdatesingleitem(
    date                  timestamp,
    payment_terms         text,
    delivery_receipts_id  integer,
    prepared_by_id        integer,
    approved_by_id        integer,
    checked_by_id         integer,
    remarks               text,
    vat_inclusive         boolean,
    is_cwt                boolean,
    cwt_value             integer,
    is_vat                boolean,
    vat_value             integer,
    is_exempt             boolean,
    discount_type         text,
    discount_value        numeric,
    post                  boolean,
    mode_of_payment_id    integer,
    shipping_method_id    integer,
    currency_id           integer,
    cancelled_by          text,
    cancelled_date        timestamp,
    cancelled_remarks     text,
    INOUT id              integer,
    user_id               integer,
    OUT rows_affected     integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO sales_billing_statement AS s (date, payment_terms, delivery_receipts_id,
                                                  prepared_by_id, approved_by_id, checked_by_id,
                                                  remarks, vat_inclusive, is_cwt, cwt_value,
                                                  is_vat, vat_value, is_exempt, discount_type,
                                                  discount_value, post, mode_of_payment_id,
                                                  shipping_method_id, currency_id, cancelled_by,
                                                  cancelled_date, cancelled_remarks, user_id)
        VALUES (date, payment_terms, delivery_receipts_id, prepared_by_id, approved_by_id,
                checked_by_id, remarks, vat_inclusive, is_cwt, cwt_value, is_vat, vat_value,
                is_exempt, discount_type, discount_value, post, mode_of_payment_id,
                shipping_method_id, currency_id, cancelled_by, cancelled_date, cancelled_remarks,
                user_id)
        RETURNING s.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE sales_billing_statement AS s SET number = 'BS-' || lpad(id::text, 6, '0')
        WHERE s.id = id;
    ELSE
        UPDATE sales_billing_statement AS s
        SET date = date, payment_terms = payment_terms,
            delivery_receipts_id = delivery_receipts_id, prepared_by_id = prepared_by_id,
            approved_by_id = approved_by_id, checked_by_id = checked_by_id, remarks = remarks,
            vat_inclusive = vat_inclusive, is_cwt = is_cwt, cwt_value = cwt_value,
            is_vat = is_vat, vat_value = vat_value, is_exempt = is_exempt,
            discount_type = discount_type, discount_value = discount_value, post = post,
            mode_of_payment_id = mode_of_payment_id, shipping_method_id = shipping_method_id,
            currency_id = currency_id, cancelled_by = cancelled_by,
            cancelled_date = cancelled_date, cancelled_remarks = cancelled_remarks,
            user_id = user_id
        WHERE s.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spSalesBillingStatementDeleteSingleItem: deletes the statement (its lines stay, as the
-- manager says); rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spsalesbillingstatementdeletesingleitem CASCADE;
CREATE FUNCTION syba_spsalesbillingstatementdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM sales_billing_statement AS s WHERE s.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
