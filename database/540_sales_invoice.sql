-- Sales invoices (SalesInvoiceDB; table sales_invoice from 022_sales_documents.sql) and their
-- items (SalesInvoiceDetailDB). People's names come from personnel (205), a product's name and
-- unit from 305_product.sql and 603_unit.sql (product_lookup). Billing statements and collections
-- live in tables outside these files: their numbers are returned empty.

ALTER TABLE sales_invoice ADD COLUMN IF NOT EXISTS category_type text;

CREATE TABLE IF NOT EXISTS sales_invoice_detail (
    id                          serial PRIMARY KEY,
    salesinvoice_id             integer NOT NULL DEFAULT 0,
    deliveryreceipts_detail_id  integer NOT NULL DEFAULT 0,
    product_id                  integer NOT NULL DEFAULT 0,
    quantity                    integer NOT NULL DEFAULT 0,
    price                       numeric NOT NULL DEFAULT 0,
    vat_on_prices               numeric NOT NULL DEFAULT 0,
    vat                         numeric NOT NULL DEFAULT 0,
    discount_amount             numeric NOT NULL DEFAULT 0,
    remarks                     text,
    net_of_vat                  numeric NOT NULL DEFAULT 0,
    atc_code_id                 integer NOT NULL DEFAULT 0,
    currency_id                 integer NOT NULL DEFAULT 0,
    disable                     boolean NOT NULL DEFAULT false,
    user_id                     integer NOT NULL DEFAULT 0
);

-- The columns SalesInvoiceDB.FillDataRecord reads: the delivery receipt's number, the
-- customer's name, address, tax number and telephone, and the gross amount of the items.
DROP VIEW IF EXISTS sales_invoice_list CASCADE;
CREATE VIEW sales_invoice_list AS
SELECT s.id, s.date, s.date_received, coalesce(s.number, '') AS number, s.delivery_receipts_id,
       coalesce(d.number, '') AS dr_no, coalesce(s.po_no, '') AS po_no,
       s.prepared_by_id, pp.name AS prepared_by_name,
       s.approved_by_id, pa.name AS approved_by_name,
       s.checked_by_id, pc.name AS checked_by_name,
       s.creditmemo_by_id, coalesce(s.remarks, '') AS remarks, s.vat_prices,
       s.isbrowsear AS "isBrowseAR", s.post, s.disable, s.is_cwt, s.cwt_value, s.is_vat,
       s.vat_value, s.is_exempt, coalesce(s.discount_type, '') AS discount_type,
       s.discount_value, coalesce(s.category_type, '') AS category_type,
       coalesce(s.browse_ref_table, '') AS browse_ref_table,
       coalesce(c.name, '') AS customer_name, coalesce(c.address, '') AS customer_address,
       coalesce(c.tin_no, '') AS customer_tin_no, coalesce(c.contact_no, '') AS customer_tel_no,
       ''::text AS bs_no, ''::text AS cr_no, ''::text AS ar_no,
       s.cancelled_by, s.cancelled_date, s.cancelled_remarks,
       NULL::bytea AS prepared_by_signature, NULL::bytea AS approved_by_signature,
       NULL::bytea AS noted_by_signature,
       s.company_names_id, s.customer_id,
       coalesce((SELECT sum(i.quantity * i.price) FROM sales_invoice_detail i
                 WHERE i.salesinvoice_id = s.id), 0)::numeric AS gross_amount
FROM sales_invoice s
LEFT JOIN delivery_receipts d ON d.id = s.delivery_receipts_id
LEFT JOIN customer c ON c.id = s.customer_id
LEFT JOIN personnel_list pp ON pp.id = s.prepared_by_id
LEFT JOIN personnel_list pa ON pa.id = s.approved_by_id
LEFT JOIN personnel_list pc ON pc.id = s.checked_by_id;

-- syBa_spSalesInvoiceSelectSingleItem: the invoice with the given id.
DROP FUNCTION IF EXISTS syba_spsalesinvoiceselectsingleitem CASCADE;
CREATE FUNCTION syba_spsalesinvoiceselectsingleitem(
    INOUT id                   integer,
    OUT date                   timestamp,
    OUT date_received          timestamp,
    OUT number                 text,
    OUT delivery_receipts_id   integer,
    OUT dr_no                  text,
    OUT po_no                  text,
    OUT prepared_by_id         integer,
    OUT prepared_by_name       text,
    OUT approved_by_id         integer,
    OUT approved_by_name       text,
    OUT checked_by_id          integer,
    OUT checked_by_name        text,
    OUT creditmemo_by_id       integer,
    OUT remarks                text,
    OUT vat_prices             boolean,
    OUT "isBrowseAR"           boolean,
    OUT post                   boolean,
    OUT disable                boolean,
    OUT is_cwt                 boolean,
    OUT cwt_value              integer,
    OUT is_vat                 boolean,
    OUT vat_value              integer,
    OUT is_exempt              boolean,
    OUT discount_type          text,
    OUT discount_value         numeric,
    OUT category_type          text,
    OUT browse_ref_table       text,
    OUT customer_name          text,
    OUT customer_address       text,
    OUT customer_tin_no        text,
    OUT customer_tel_no        text,
    OUT bs_no                  text,
    OUT cr_no                  text,
    OUT ar_no                  text,
    OUT cancelled_by           text,
    OUT cancelled_date         timestamp,
    OUT cancelled_remarks      text,
    OUT prepared_by_signature  bytea,
    OUT approved_by_signature  bytea,
    OUT noted_by_signature     bytea,
    OUT company_names_id       integer,
    OUT customer_id            integer,
    OUT gross_amount           numeric)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM sales_invoice_list v WHERE v.id = p_id;
END
$$;

-- syBa_spSalesInvoiceSearchList: invoices dated from start_date to end_date (either left out =
-- open), newest first; for_sic, for_dm or for_cm (browsing invoices for a collection, debit memo
-- or credit memo) keep only posted invoices that are not cancelled. With record_count given, one
-- row whose record_count is the number of them.
DROP FUNCTION IF EXISTS syba_spsalesinvoicesearchlist CASCADE;
CREATE FUNCTION syba_spsalesinvoicesearchlist(
    INOUT record_count         integer DEFAULT NULL,
    for_sic                    boolean DEFAULT false,
    for_dm                     boolean DEFAULT false,
    for_cm                     boolean DEFAULT false,
    start_date                 timestamp DEFAULT NULL,
    end_date                   timestamp DEFAULT NULL,
    OUT id                     integer,
    OUT date                   timestamp,
    OUT date_received          timestamp,
    OUT number                 text,
    OUT delivery_receipts_id   integer,
    OUT dr_no                  text,
    OUT po_no                  text,
    OUT prepared_by_id         integer,
    OUT prepared_by_name       text,
    OUT approved_by_id         integer,
    OUT approved_by_name       text,
    OUT checked_by_id          integer,
    OUT checked_by_name        text,
    OUT creditmemo_by_id       integer,
    OUT remarks                text,
    OUT vat_prices             boolean,
    OUT "isBrowseAR"           boolean,
    OUT post                   boolean,
    OUT disable                boolean,
    OUT is_cwt                 boolean,
    OUT cwt_value              integer,
    OUT is_vat                 boolean,
    OUT vat_value              integer,
    OUT is_exempt              boolean,
    OUT discount_type          text,
    OUT discount_value         numeric,
    OUT category_type          text,
    OUT browse_ref_table       text,
    OUT customer_name          text,
    OUT customer_address       text,
    OUT customer_tin_no        text,
    OUT customer_tel_no        text,
    OUT bs_no                  text,
    OUT cr_no                  text,
    OUT ar_no                  text,
    OUT cancelled_by           text,
    OUT cancelled_date         timestamp,
    OUT cancelled_remarks      text,
    OUT prepared_by_signature  bytea,
    OUT approved_by_signature  bytea,
    OUT noted_by_signature     bytea,
    OUT company_names_id       integer,
    OUT customer_id            integer,
    OUT gross_amount           numeric)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_browse boolean := coalesce(for_sic, false) OR coalesce(for_dm, false) OR coalesce(for_cm, false);
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::timestamp, NULL::text,
               NULL::integer, NULL::text, NULL::text, NULL::integer, NULL::text, NULL::integer,
               NULL::text, NULL::integer, NULL::text, NULL::integer, NULL::text, NULL::boolean,
               NULL::boolean, NULL::boolean, NULL::boolean, NULL::boolean, NULL::integer,
               NULL::boolean, NULL::integer, NULL::boolean, NULL::text, NULL::numeric,
               NULL::text, NULL::text, NULL::text, NULL::text, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::text, NULL::text, NULL::timestamp, NULL::text,
               NULL::bytea, NULL::bytea, NULL::bytea, NULL::integer, NULL::integer,
               NULL::numeric
        FROM sales_invoice_list v
        WHERE (NOT p_browse OR (v.post AND coalesce(v.cancelled_by, '') = ''))
          AND (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM sales_invoice_list v
        WHERE (NOT p_browse OR (v.post AND coalesce(v.cancelled_by, '') = ''))
          AND (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spSalesInvoiceInsertUpdateSingleItem: id 0 inserts, numbers the invoice (SI-000123) and
-- returns the new id; any other id updates that invoice. rows_affected is 0 when no invoice has
-- the id.
DROP FUNCTION IF EXISTS syba_spsalesinvoiceinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsalesinvoiceinsertupdatesingleitem(
    date                  timestamp,
    date_received         timestamp,
    delivery_receipts_id  integer,
    prepared_by_id        integer,
    approved_by_id        integer,
    checked_by_id         integer,
    creditmemo_by_id      integer,
    remarks               text,
    vat_prices            boolean,
    "isBrowseAR"          boolean,
    post                  boolean,
    is_cwt                boolean,
    cwt_value             integer,
    is_vat                boolean,
    vat_value             integer,
    is_exempt             boolean,
    discount_type         text,
    discount_value        numeric,
    browse_ref_table      text,
    cancelled_by          text,
    cancelled_date        timestamp,
    cancelled_remarks     text,
    company_names_id      integer,
    customer_id           integer,
    po_no                 text,
    INOUT id              integer,
    user_id               integer,
    OUT rows_affected     integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO sales_invoice AS s (date, date_received, delivery_receipts_id, prepared_by_id,
                                        approved_by_id, checked_by_id, creditmemo_by_id, remarks,
                                        vat_prices, isbrowsear, post, is_cwt, cwt_value, is_vat,
                                        vat_value, is_exempt, discount_type, discount_value,
                                        browse_ref_table, cancelled_by, cancelled_date,
                                        cancelled_remarks, company_names_id, customer_id, po_no,
                                        user_id)
        VALUES (date, date_received, delivery_receipts_id, prepared_by_id, approved_by_id,
                checked_by_id, creditmemo_by_id, remarks, vat_prices, "isBrowseAR", post, is_cwt,
                cwt_value, is_vat, vat_value, is_exempt, discount_type, discount_value,
                browse_ref_table, cancelled_by, cancelled_date, cancelled_remarks,
                company_names_id, customer_id, po_no, user_id)
        RETURNING s.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE sales_invoice AS s SET number = 'SI-' || lpad(id::text, 6, '0') WHERE s.id = id;
    ELSE
        UPDATE sales_invoice AS s
        SET date = date, date_received = date_received,
            delivery_receipts_id = delivery_receipts_id, prepared_by_id = prepared_by_id,
            approved_by_id = approved_by_id, checked_by_id = checked_by_id,
            creditmemo_by_id = creditmemo_by_id, remarks = remarks, vat_prices = vat_prices,
            isbrowsear = "isBrowseAR", post = post, is_cwt = is_cwt, cwt_value = cwt_value,
            is_vat = is_vat, vat_value = vat_value, is_exempt = is_exempt,
            discount_type = discount_type, discount_value = discount_value,
            browse_ref_table = browse_ref_table, cancelled_by = cancelled_by,
            cancelled_date = cancelled_date, cancelled_remarks = cancelled_remarks,
            company_names_id = company_names_id, customer_id = customer_id, po_no = po_no,
            user_id = user_id
        WHERE s.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spSalesInvoiceDeleteSingleItem: deletes the invoice; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spsalesinvoicedeletesingleitem CASCADE;
CREATE FUNCTION syba_spsalesinvoicedeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM sales_invoice AS s WHERE s.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns SalesInvoiceDetailDB.FillDataRecord reads: amount is quantity times price, with
-- the product's name and unit and the currency's name.
DROP VIEW IF EXISTS sales_invoice_detail_list CASCADE;
CREATE VIEW sales_invoice_detail_list AS
SELECT d.id, d.salesinvoice_id, d.deliveryreceipts_detail_id, d.product_id,
       p.name AS product_name, p.unit_name, c.name AS currency_name,
       d.quantity, d.price, d.vat_on_prices, d.vat, (d.quantity * d.price)::numeric AS amount,
       coalesce(d.remarks, '') AS remarks, d.disable, d.discount_amount, d.net_of_vat,
       0::numeric AS withholding_tax, d.atc_code_id, d.currency_id
FROM sales_invoice_detail d
CROSS JOIN LATERAL product_lookup(d.product_id) p
LEFT JOIN currency c ON c.id = d.currency_id;

-- syBa_spSalesInvoiceDetailSelectSingleItem: the item with the given id.
DROP FUNCTION IF EXISTS syba_spsalesinvoicedetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spsalesinvoicedetailselectsingleitem(
    INOUT id                        integer,
    OUT salesinvoice_id             integer,
    OUT deliveryreceipts_detail_id  integer,
    OUT product_id                  integer,
    OUT product_name                text,
    OUT unit_name                   text,
    OUT currency_name               text,
    OUT quantity                    integer,
    OUT price                       numeric,
    OUT vat_on_prices               numeric,
    OUT vat                         numeric,
    OUT amount                      numeric,
    OUT remarks                     text,
    OUT disable                     boolean,
    OUT discount_amount             numeric,
    OUT net_of_vat                  numeric,
    OUT withholding_tax             numeric,
    OUT atc_code_id                 integer,
    OUT currency_id                 integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM sales_invoice_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spSalesInvoiceDetailSearchList: items matching the invoice, product and id (0 = any).
-- With record_count given, one row whose record_count is the number of them.
DROP FUNCTION IF EXISTS syba_spsalesinvoicedetailsearchlist CASCADE;
CREATE FUNCTION syba_spsalesinvoicedetailsearchlist(
    INOUT record_count              integer DEFAULT NULL,
    INOUT salesinvoice_id           integer DEFAULT 0,
    INOUT product_id                integer DEFAULT 0,
    INOUT id                        integer DEFAULT 0,
    OUT deliveryreceipts_detail_id  integer,
    OUT product_name                text,
    OUT unit_name                   text,
    OUT currency_name               text,
    OUT quantity                    integer,
    OUT price                       numeric,
    OUT vat_on_prices               numeric,
    OUT vat                         numeric,
    OUT amount                      numeric,
    OUT remarks                     text,
    OUT disable                     boolean,
    OUT discount_amount             numeric,
    OUT net_of_vat                  numeric,
    OUT withholding_tax             numeric,
    OUT atc_code_id                 integer,
    OUT currency_id                 integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_si_id integer := coalesce(salesinvoice_id, 0);
    p_product_id integer := coalesce(product_id, 0);
    p_id integer := coalesce(id, 0);
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::text, NULL::text, NULL::text, NULL::integer, NULL::numeric, NULL::numeric,
               NULL::numeric, NULL::numeric, NULL::text, NULL::boolean, NULL::numeric,
               NULL::numeric, NULL::numeric, NULL::integer, NULL::integer
        FROM sales_invoice_detail_list v
        WHERE (p_si_id = 0 OR v.salesinvoice_id = p_si_id)
          AND (p_product_id = 0 OR v.product_id = p_product_id)
          AND (p_id = 0 OR v.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.salesinvoice_id, v.product_id, v.id,
               v.deliveryreceipts_detail_id, v.product_name, v.unit_name, v.currency_name,
               v.quantity, v.price, v.vat_on_prices, v.vat, v.amount, v.remarks, v.disable,
               v.discount_amount, v.net_of_vat, v.withholding_tax, v.atc_code_id, v.currency_id
        FROM sales_invoice_detail_list v
        WHERE (p_si_id = 0 OR v.salesinvoice_id = p_si_id)
          AND (p_product_id = 0 OR v.product_id = p_product_id)
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spSalesInvoiceDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any other
-- id updates that item. rows_affected is 0 when no item has the id.
DROP FUNCTION IF EXISTS syba_spsalesinvoicedetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spsalesinvoicedetailinsertupdatesingleitem(
    salesinvoice_id             integer,
    deliveryreceipts_detail_id  integer,
    product_id                  integer,
    quantity                    integer,
    price                       numeric,
    vat_on_prices               numeric,
    vat                         numeric,
    discount_amount             numeric,
    remarks                     text,
    net_of_vat                  numeric,
    atc_code_id                 integer,
    currency_id                 integer,
    INOUT id                    integer,
    user_id                     integer,
    OUT rows_affected           integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO sales_invoice_detail AS d (salesinvoice_id, deliveryreceipts_detail_id,
                                               product_id, quantity, price, vat_on_prices, vat,
                                               discount_amount, remarks, net_of_vat, atc_code_id,
                                               currency_id, user_id)
        VALUES (salesinvoice_id, deliveryreceipts_detail_id, product_id, quantity, price,
                vat_on_prices, vat, discount_amount, remarks, net_of_vat, atc_code_id,
                currency_id, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE sales_invoice_detail AS d
        SET salesinvoice_id = salesinvoice_id,
            deliveryreceipts_detail_id = deliveryreceipts_detail_id, product_id = product_id,
            quantity = quantity, price = price, vat_on_prices = vat_on_prices, vat = vat,
            discount_amount = discount_amount, remarks = remarks, net_of_vat = net_of_vat,
            atc_code_id = atc_code_id, currency_id = currency_id, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spSalesInvoiceDetailDeleteSingleItem: deletes the item; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_spsalesinvoicedetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spsalesinvoicedetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM sales_invoice_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
