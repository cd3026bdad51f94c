-- Customer purchase orders (CustomerPODB; the table is in 022_sales_documents.sql) and their
-- lines (CustomerPODetailDB). The people are personnel (205), a line's product, its unit and its
-- currency are the product's (305, 603, 040); 205 and 305 load after this file, so the views read
-- them through optional_lookup_text (005).

CREATE TABLE IF NOT EXISTS customer_po_detail (
    id              serial PRIMARY KEY,
    customer_po_id  integer NOT NULL DEFAULT 0,
    product_id      integer NOT NULL DEFAULT 0,
    quantity        integer NOT NULL DEFAULT 0,
    price           numeric NOT NULL DEFAULT 0,
    vat_on_prices   numeric NOT NULL DEFAULT 0,
    disable         boolean NOT NULL DEFAULT false,
    user_id         integer NOT NULL DEFAULT 0
);

-- The columns CustomerPODB.FillDataRecord reads: the order with its customer's name, address and
-- terms and the names of who received and checked it, text never NULL (cancellation columns may
-- be NULL).
DROP VIEW IF EXISTS customer_po_list CASCADE;
CREATE VIEW customer_po_list AS
SELECT p.id, coalesce(p.number, '') AS number, coalesce(p.date, '0001-01-01'::timestamp) AS date,
       p.customer_id, coalesce(c.name, '') AS customer_name,
       p.received_by_id, optional_lookup_text('personnel_list', 'name', p.received_by_id) AS received_by_name,
       p.checked_by_id, optional_lookup_text('personnel_list', 'name', p.checked_by_id) AS checked_by_name,
       p.vat_prices, coalesce(p.remarks, '') AS remarks, coalesce(c.terms, 0) AS terms, p.post,
       coalesce(p.category_type, '') AS category_type, p.disable, c.address, p.prepared_by_id,
       p.cancelled_by, p.cancelled_date, p.cancelled_remarks
FROM customer_po p
LEFT JOIN customer c ON c.id = p.customer_id;

-- syBa_spCustomerPOSelectSingleItem: the order with the given id.
DROP FUNCTION IF EXISTS syba_spcustomerposelectsingleitem CASCADE;
CREATE FUNCTION syba_spcustomerposelectsingleitem(id integer)
RETURNS SETOF customer_po_list
LANGUAGE sql AS $$
    SELECT * FROM customer_po_list v WHERE v.id = $1;
$$;

-- syBa_spCustomerPOSearchList: orders dated from start_date to end_date (either left out = no
-- bound); for_dr keeps the posted orders that are not cancelled, the ones a delivery receipt is
-- made from. With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spcustomerposearchlist CASCADE;
CREATE FUNCTION syba_spcustomerposearchlist(
    INOUT record_count     integer DEFAULT NULL,
    for_dr                 boolean DEFAULT false,
    start_date             timestamp DEFAULT NULL,
    end_date               timestamp DEFAULT NULL,
    OUT id                 integer,
    OUT number             text,
    OUT date               timestamp,
    OUT customer_id        integer,
    OUT customer_name      text,
    OUT received_by_id     integer,
    OUT received_by_name   text,
    OUT checked_by_id      integer,
    OUT checked_by_name    text,
    OUT vat_prices         boolean,
    OUT remarks            text,
    OUT terms              integer,
    OUT post               boolean,
    OUT category_type      text,
    OUT disable            boolean,
    OUT address            text,
    OUT prepared_by_id     integer,
    OUT cancelled_by       text,
    OUT cancelled_date     timestamp,
    OUT cancelled_remarks  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_for_dr boolean := coalesce(for_dr, false);
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF p_count_only THEN
        SELECT count(*)::integer INTO record_count
        FROM customer_po_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (NOT p_for_dr OR (v.post AND coalesce(v.cancelled_by, '') = ''));
        RETURN NEXT;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM customer_po_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (NOT p_for_dr OR (v.post AND coalesce(v.cancelled_by, '') = ''))
        ORDER BY v.date, v.id;
    END IF;
END
$$;

-- syBa_spCustomerPOInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that order. rows_affected is 0 when no order has the id.
DROP FUNCTION IF EXISTS syba_spcustomerpoinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spcustomerpoinsertupdatesingleitem(
    date               timestamp,
    number             text,
    customer_id        integer,
    received_by_id     integer,
    checked_by_id      integer,
    vat_prices         boolean,
    remarks            text,
    post               boolean,
    category_type      text,
    prepared_by_id     integer,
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
        INSERT INTO customer_po AS p (date, number, customer_id, received_by_id, checked_by_id,
                                      vat_prices, remarks, post, category_type, prepared_by_id,
                                      cancelled_by, cancelled_date, cancelled_remarks, user_id)
        VALUES (date, number, customer_id, received_by_id, checked_by_id,
                vat_prices, remarks, post, category_type, prepared_by_id,
                cancelled_by, cancelled_date, cancelled_remarks, user_id)
        RETURNING p.id INTO id;
    ELSE
        UPDATE customer_po AS p
        SET date = date, number = number, customer_id = customer_id,
            received_by_id = received_by_id, checked_by_id = checked_by_id,
            vat_prices = vat_prices, remarks = remarks, post = post,
            category_type = category_type, prepared_by_id = prepared_by_id,
            cancelled_by = cancelled_by, cancelled_date = cancelled_date,
            cancelled_remarks = cancelled_remarks, user_id = user_id
        WHERE p.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spCustomerPODeleteSingleItem: deletes the order; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spcustomerpodeletesingleitem CASCADE;
CREATE FUNCTION syba_spcustomerpodeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM customer_po AS p WHERE p.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns CustomerPODetailDB.FillDataRecord reads: the product's code, name, unit and
-- currency, amount = quantity x price, net_amount = amount + vat_on_prices.
DROP VIEW IF EXISTS customer_po_detail_list CASCADE;
CREATE VIEW customer_po_detail_list AS
SELECT d.id, d.customer_po_id, optional_lookup_text('syba_product', 'code', d.product_id) AS product_code,
       d.product_id,
       optional_lookup_text('syba_product', '(SELECT u.name FROM unit u WHERE u.id = syba_product.unit_id)',
                            d.product_id) AS unit_name,
       optional_lookup_text('syba_product', 'name', d.product_id) AS product_name,
       d.price, d.vat_on_prices, d.quantity,
       optional_lookup_text('syba_product', '(SELECT c.name FROM currency c WHERE c.id = syba_product.currency_id)',
                            d.product_id) AS currency_name,
       d.quantity * d.price AS amount, d.quantity * d.price + d.vat_on_prices AS net_amount,
       d.disable
FROM customer_po_detail d;

-- syBa_spCustomerPODetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_spcustomerpodetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spcustomerpodetailselectsingleitem(id integer)
RETURNS SETOF customer_po_detail_list
LANGUAGE sql AS $$
    SELECT * FROM customer_po_detail_list v WHERE v.id = $1;
$$;

-- syBa_spCustomerPODetailSearchList: lines of an order, of a product, and with an id (each 0 =
-- any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spcustomerpodetailsearchlist CASCADE;
CREATE FUNCTION syba_spcustomerpodetailsearchlist(
    INOUT record_count    integer DEFAULT NULL,
    INOUT customer_po_id  integer DEFAULT 0,
    INOUT product_id      integer DEFAULT 0,
    INOUT id              integer DEFAULT 0,
    OUT product_code      text,
    OUT unit_name         text,
    OUT product_name      text,
    OUT price             numeric,
    OUT vat_on_prices     numeric,
    OUT quantity          integer,
    OUT currency_name     text,
    OUT amount            numeric,
    OUT net_amount        numeric,
    OUT disable           boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_customer_po_id integer := coalesce(customer_po_id, 0);
    p_product_id integer := coalesce(product_id, 0);
    p_id integer := coalesce(id, 0);
BEGIN
    IF p_count_only THEN
        SELECT count(*)::integer INTO record_count
        FROM customer_po_detail_list v
        WHERE (p_customer_po_id = 0 OR v.customer_po_id = p_customer_po_id)
          AND (p_product_id = 0 OR v.product_id = p_product_id)
          AND (p_id = 0 OR v.id = p_id);
        customer_po_id := NULL;
        product_id := NULL;
        id := NULL;
        RETURN NEXT;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.customer_po_id, v.product_id, v.id, v.product_code, v.unit_name,
               v.product_name, v.price, v.vat_on_prices, v.quantity, v.currency_name, v.amount,
               v.net_amount, v.disable
        FROM customer_po_detail_list v
        WHERE (p_customer_po_id = 0 OR v.customer_po_id = p_customer_po_id)
          AND (p_product_id = 0 OR v.product_id = p_product_id)
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.customer_po_id, v.id;
    END IF;
END
$$;

-- syBa_spCustomerPODetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any other
-- id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_spcustomerpodetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spcustomerpodetailinsertupdatesingleitem(
    customer_po_id     integer,
    product_id         integer,
    quantity           integer,
    price              numeric,
    vat_on_prices      numeric,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO customer_po_detail AS d (customer_po_id, product_id, quantity, price,
                                             vat_on_prices, user_id)
        VALUES (customer_po_id, product_id, quantity, price, vat_on_prices, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE customer_po_detail AS d
        SET customer_po_id = customer_po_id, product_id = product_id, quantity = quantity,
            price = price, vat_on_prices = vat_on_prices, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spCustomerPODetailDeleteSingleItem: deletes the line; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_spcustomerpodetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spcustomerpodetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM customer_po_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
