-- Purchase orders (PurchaseOrderDB) and their lines (PurchaseOrderDetailDB). The header table
-- keeps the name the DAL's SQL text uses (syBa_PurchaseOrder); PrintUpdate's text sets
-- is_reprinted = 1, so is_reprinted is a smallint. A new order gets its number
-- (PO-000001, ...) from its id. Names of suppliers, personnel, modes of payment and transaction
-- books come from the tables other files make, through optional_lookup_text (005).

CREATE TABLE IF NOT EXISTS syba_purchaseorder (
    id                      serial PRIMARY KEY,
    date                    timestamp,
    number                  text,
    delivery_date           timestamp,
    purchase_request_id     integer NOT NULL DEFAULT 0,
    supplier_id             integer NOT NULL DEFAULT 0,
    prepared_by_id          integer NOT NULL DEFAULT 0,
    checked_by_id           integer NOT NULL DEFAULT 0,
    approved_by_id          integer NOT NULL DEFAULT 0,
    approved_by_date        timestamp,
    currency_by_id          integer NOT NULL DEFAULT 0,
    incoterms_by_id         integer NOT NULL DEFAULT 0,
    shipment_date           timestamp,
    transaction_type        text,
    category_type           text,
    mode_of_payment_by_id   integer NOT NULL DEFAULT 0,
    transaction_book_by_id  integer NOT NULL DEFAULT 0,
    purpose                 text,
    payment_terms           text,
    post                    boolean NOT NULL DEFAULT false,
    isbrowseap              boolean NOT NULL DEFAULT false,
    cancelled_by            text,
    cancelled_date          timestamp,
    cancelled_remarks       text,
    is_reprinted            smallint NOT NULL DEFAULT 0,
    is_vat_inclusive        boolean NOT NULL DEFAULT false,
    is_add_vat              boolean NOT NULL DEFAULT false,
    add_vat_value           numeric NOT NULL DEFAULT 0,
    is_exempt               boolean NOT NULL DEFAULT false,
    department_id           integer NOT NULL DEFAULT 0,
    noted_by_id             integer NOT NULL DEFAULT 0,
    with_quote              boolean NOT NULL DEFAULT false,
    subject_for_email       text,
    notes                   text,
    good_thru_date          timestamp,
    pr_number               text,
    canvass_no              text,
    disapproved_by_id       integer NOT NULL DEFAULT 0,
    disapproved_remarks     text,
    addtl_charges           numeric NOT NULL DEFAULT 0,
    disable                 boolean NOT NULL DEFAULT false,
    user_id                 integer NOT NULL DEFAULT 0
);

-- The columns PurchaseOrderDB.FillDataRecord reads, text never NULL (the cancel columns stay NULL
-- until an order is cancelled).
DROP VIEW IF EXISTS purchase_order_list CASCADE;
-- A database made while is_reprinted was a boolean gets the smallint.
ALTER TABLE syba_purchaseorder ALTER COLUMN is_reprinted DROP DEFAULT,
    ALTER COLUMN is_reprinted TYPE smallint USING is_reprinted::integer,
    ALTER COLUMN is_reprinted SET DEFAULT 0;
CREATE VIEW purchase_order_list AS
SELECT p.id,
       p.date,
       p.delivery_date,
       p.purchase_request_id,
       coalesce(p.number, '') AS number,
       optional_lookup_text('supplier', 'name', p.supplier_id) AS supplier_name,
       p.supplier_id,
       optional_lookup_text('personnel', 'concat_ws('' '', first_name, middle_name, last_name)', p.prepared_by_id) AS prepared_by_name,
       p.prepared_by_id,
       optional_lookup_text('personnel', 'concat_ws('' '', first_name, middle_name, last_name)', p.checked_by_id) AS checked_by_name,
       p.checked_by_id,
       optional_lookup_text('personnel', 'concat_ws('' '', first_name, middle_name, last_name)', p.approved_by_id) AS approved_by_name,
       p.approved_by_id,
       p.currency_by_id,
       p.incoterms_by_id,
       p.shipment_date,
       coalesce(p.transaction_type, '') AS transaction_type,
       coalesce(p.category_type, '') AS category_type,
       optional_lookup_text('mode_of_payment', 'name', p.mode_of_payment_by_id) AS mode_of_payment_by_name,
       p.mode_of_payment_by_id,
       optional_lookup_text('transaction_book', 'name', p.transaction_book_by_id) AS transaction_book_by_name,
       p.transaction_book_by_id,
       coalesce(p.purpose, '') AS concat_remarks,
       coalesce(p.payment_terms, '') AS payment_terms,
       p.post,
       nullif(p.cancelled_by, '') AS cancelled_by,
       p.cancelled_date,
       nullif(p.cancelled_remarks, '') AS cancelled_remarks,
       p.is_reprinted <> 0 AS is_reprinted,
       p.is_vat_inclusive,
       p.is_add_vat,
       p.add_vat_value,
       p.is_exempt,
       p.department_id,
       p.noted_by_id,
       optional_lookup_text('personnel', 'concat_ws('' '', first_name, middle_name, last_name)', p.noted_by_id) AS noted_by_name,
       coalesce(p.pr_number, '') AS pr_no,
       p.with_quote,
       coalesce(p.subject_for_email, '') AS subject_for_email,
       coalesce(p.notes, '') AS notes,
       p.good_thru_date,
       coalesce(p.canvass_no, '') AS canvass_no,
       p.disapproved_by_id,
       optional_lookup_text('personnel', 'concat_ws('' '', first_name, middle_name, last_name)', p.disapproved_by_id) AS disapproved_by_name,
       coalesce(p.disapproved_remarks, '') AS disapproved_remarks,
       p.addtl_charges,
       p.approved_by_date
FROM syba_purchaseorder p;

-- syBa_spPurchaseOrderSelectSingleItem: the order with the given id.
DROP FUNCTION IF EXISTS syba_sppurchaseorderselectsingleitem CASCADE;
CREATE FUNCTION syba_sppurchaseorderselectsingleitem(
    INOUT id                        integer,
    OUT date                        timestamp,
    OUT delivery_date               timestamp,
    OUT purchase_request_id         integer,
    OUT number                      text,
    OUT supplier_name               text,
    OUT supplier_id                 integer,
    OUT prepared_by_name            text,
    OUT prepared_by_id              integer,
    OUT checked_by_name             text,
    OUT checked_by_id               integer,
    OUT approved_by_name            text,
    OUT approved_by_id              integer,
    OUT currency_by_id              integer,
    OUT incoterms_by_id             integer,
    OUT shipment_date               timestamp,
    OUT transaction_type            text,
    OUT category_type               text,
    OUT mode_of_payment_by_name     text,
    OUT mode_of_payment_by_id       integer,
    OUT transaction_book_by_name    text,
    OUT transaction_book_by_id      integer,
    OUT concat_remarks              text,
    OUT payment_terms               text,
    OUT post                        boolean,
    OUT cancelled_by                text,
    OUT cancelled_date              timestamp,
    OUT cancelled_remarks           text,
    OUT is_reprinted                boolean,
    OUT is_vat_inclusive            boolean,
    OUT is_add_vat                  boolean,
    OUT add_vat_value               numeric,
    OUT is_exempt                   boolean,
    OUT department_id               integer,
    OUT noted_by_id                 integer,
    OUT noted_by_name               text,
    OUT pr_no                       text,
    OUT with_quote                  boolean,
    OUT subject_for_email           text,
    OUT notes                       text,
    OUT good_thru_date              timestamp,
    OUT canvass_no                  text,
    OUT disapproved_by_id           integer,
    OUT disapproved_by_name         text,
    OUT disapproved_remarks         text,
    OUT addtl_charges               numeric,
    OUT approved_by_date            timestamp)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM purchase_order_list v WHERE v.id = p_id;
END
$$;

-- syBa_spPurchaseOrderSearchList: orders dated and due for delivery within the dates given
-- (any left out = no limit); for_rr: posted, not cancelled orders only (those a receiving report
-- may take); for_cm: posted orders only. current_user is taken and not used. With record_count
-- given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_sppurchaseordersearchlist CASCADE;
CREATE FUNCTION syba_sppurchaseordersearchlist(
    INOUT record_count   integer DEFAULT NULL,
    start_date           timestamp DEFAULT NULL,
    end_date             timestamp DEFAULT NULL,
    start_delivery_date  timestamp DEFAULT NULL,
    end_delivery_date    timestamp DEFAULT NULL,
    for_rr               boolean DEFAULT false,
    for_cm               boolean DEFAULT false,
    "current_user"       integer DEFAULT 0,
    OUT id                          integer,
    OUT date                        timestamp,
    OUT delivery_date               timestamp,
    OUT purchase_request_id         integer,
    OUT number                      text,
    OUT supplier_name               text,
    OUT supplier_id                 integer,
    OUT prepared_by_name            text,
    OUT prepared_by_id              integer,
    OUT checked_by_name             text,
    OUT checked_by_id               integer,
    OUT approved_by_name            text,
    OUT approved_by_id              integer,
    OUT currency_by_id              integer,
    OUT incoterms_by_id             integer,
    OUT shipment_date               timestamp,
    OUT transaction_type            text,
    OUT category_type               text,
    OUT mode_of_payment_by_name     text,
    OUT mode_of_payment_by_id       integer,
    OUT transaction_book_by_name    text,
    OUT transaction_book_by_id      integer,
    OUT concat_remarks              text,
    OUT payment_terms               text,
    OUT post                        boolean,
    OUT cancelled_by                text,
    OUT cancelled_date              timestamp,
    OUT cancelled_remarks           text,
    OUT is_reprinted                boolean,
    OUT is_vat_inclusive            boolean,
    OUT is_add_vat                  boolean,
    OUT add_vat_value               numeric,
    OUT is_exempt                   boolean,
    OUT department_id               integer,
    OUT noted_by_id                 integer,
    OUT noted_by_name               text,
    OUT pr_no                       text,
    OUT with_quote                  boolean,
    OUT subject_for_email           text,
    OUT notes                       text,
    OUT good_thru_date              timestamp,
    OUT canvass_no                  text,
    OUT disapproved_by_id           integer,
    OUT disapproved_by_name         text,
    OUT disapproved_remarks         text,
    OUT addtl_charges               numeric,
    OUT approved_by_date            timestamp)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::timestamp,
               NULL::integer, NULL::text, NULL::text, NULL::integer, NULL::text,
               NULL::integer, NULL::text, NULL::integer, NULL::text, NULL::integer,
               NULL::integer, NULL::integer, NULL::timestamp, NULL::text, NULL::text,
               NULL::text, NULL::integer, NULL::text, NULL::integer, NULL::text,
               NULL::text, NULL::boolean, NULL::text, NULL::timestamp, NULL::text,
               NULL::boolean, NULL::boolean, NULL::boolean, NULL::numeric, NULL::boolean,
               NULL::integer, NULL::integer, NULL::text, NULL::text, NULL::boolean,
               NULL::text, NULL::text, NULL::timestamp, NULL::text, NULL::integer,
               NULL::text, NULL::text, NULL::numeric, NULL::timestamp
        FROM purchase_order_list v
        WHERE (start_date IS NULL OR v.date >= start_date)
          AND (end_date IS NULL OR v.date < end_date + interval '1 day')
          AND (start_delivery_date IS NULL OR v.delivery_date >= start_delivery_date)
          AND (end_delivery_date IS NULL OR v.delivery_date < end_delivery_date + interval '1 day')
          AND (NOT coalesce(for_rr, false) OR (v.post AND v.cancelled_by IS NULL))
          AND (NOT coalesce(for_cm, false) OR v.post);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM purchase_order_list v
        WHERE (start_date IS NULL OR v.date >= start_date)
          AND (end_date IS NULL OR v.date < end_date + interval '1 day')
          AND (start_delivery_date IS NULL OR v.delivery_date >= start_delivery_date)
          AND (end_delivery_date IS NULL OR v.delivery_date < end_delivery_date + interval '1 day')
          AND (NOT coalesce(for_rr, false) OR (v.post AND v.cancelled_by IS NULL))
          AND (NOT coalesce(for_cm, false) OR v.post)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spPurchaseOrderInsertUpdateSingleItem: id 0 inserts, numbers the order from its id and
-- returns the id; any other id updates that order. rows_affected is 0 when no order has the id.
DROP FUNCTION IF EXISTS syba_sppurchaseorderinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sppurchaseorderinsertupdatesingleitem(
    date                    timestamp,
    delivery_date           timestamp,
    purchase_request_id     integer,
    supplier_id             integer,
    prepared_by_id          integer,
    checked_by_id           integer,
    approved_by_id          integer,
    currency_by_id          integer,
    incoterms_by_id         integer,
    shipment_date           timestamp,
    transaction_type        text,
    category_type           text,
    mode_of_payment_by_id   integer,
    transaction_book_by_id  integer,
    purpose                 text,
    payment_terms           text,
    post                    boolean,
    "isBrowseAP"            boolean,
    cancelled_by            text,
    cancelled_date          timestamp,
    cancelled_remarks       text,
    is_vat_inclusive        boolean,
    is_add_vat              boolean,
    add_vat_value           numeric,
    is_exempt               boolean,
    department_id           integer,
    noted_by_id             integer,
    with_quote              boolean,
    subject_for_email       text,
    notes                   text,
    good_thru_date          timestamp,
    pr_number               text,
    canvass_no              text,
    disapproved_by_id       integer,
    disapproved_remarks     text,
    addtl_charges           numeric,
    INOUT id                integer,
    user_id                 integer,
    OUT rows_affected       integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_purchaseorder AS p (
            date, delivery_date, purchase_request_id, supplier_id, prepared_by_id, checked_by_id,
            approved_by_id, currency_by_id, incoterms_by_id, shipment_date, transaction_type,
            category_type, mode_of_payment_by_id, transaction_book_by_id, purpose, payment_terms,
            post, isbrowseap, cancelled_by, cancelled_date, cancelled_remarks, is_vat_inclusive,
            is_add_vat, add_vat_value, is_exempt, department_id, noted_by_id, with_quote,
            subject_for_email, notes, good_thru_date, pr_number, canvass_no, disapproved_by_id,
            disapproved_remarks, addtl_charges, user_id)
        VALUES (
            date, delivery_date, purchase_request_id, supplier_id, prepared_by_id, checked_by_id,
            approved_by_id, currency_by_id, incoterms_by_id, shipment_date, transaction_type,
            category_type, mode_of_payment_by_id, transaction_book_by_id, purpose, payment_terms,
            post, "isBrowseAP", cancelled_by, cancelled_date, cancelled_remarks, is_vat_inclusive,
            is_add_vat, add_vat_value, is_exempt, department_id, noted_by_id, with_quote,
            subject_for_email, notes, good_thru_date, pr_number, canvass_no, disapproved_by_id,
            disapproved_remarks, addtl_charges, user_id)
        RETURNING p.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE syba_purchaseorder AS p SET number = 'PO-' || lpad(id::text, 6, '0') WHERE p.id = id;
    ELSE
        UPDATE syba_purchaseorder AS p
        SET date = date, delivery_date = delivery_date, purchase_request_id = purchase_request_id,
            supplier_id = supplier_id, prepared_by_id = prepared_by_id,
            checked_by_id = checked_by_id, approved_by_id = approved_by_id,
            currency_by_id = currency_by_id, incoterms_by_id = incoterms_by_id,
            shipment_date = shipment_date, transaction_type = transaction_type,
            category_type = category_type, mode_of_payment_by_id = mode_of_payment_by_id,
            transaction_book_by_id = transaction_book_by_id, purpose = purpose,
            payment_terms = payment_terms, post = post, isbrowseap = "isBrowseAP",
            cancelled_by = cancelled_by, cancelled_date = cancelled_date,
            cancelled_remarks = cancelled_remarks, is_vat_inclusive = is_vat_inclusive,
            is_add_vat = is_add_vat, add_vat_value = add_vat_value, is_exempt = is_exempt,
            department_id = department_id, noted_by_id = noted_by_id, with_quote = with_quote,
            subject_for_email = subject_for_email, notes = notes,
            good_thru_date = good_thru_date, pr_number = pr_number, canvass_no = canvass_no,
            disapproved_by_id = disapproved_by_id, disapproved_remarks = disapproved_remarks,
            addtl_charges = addtl_charges, user_id = user_id
        WHERE p.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spPurchaseOrderDeleteSingleItem: deletes the order and its lines; rows_affected is 0 for
-- an unknown id.
DROP FUNCTION IF EXISTS syba_sppurchaseorderdeletesingleitem CASCADE;
CREATE FUNCTION syba_sppurchaseorderdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM purchase_order_detail AS d WHERE d.purchase_order_id = id;
    DELETE FROM syba_purchaseorder AS p WHERE p.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

CREATE TABLE IF NOT EXISTS purchase_order_detail (
    id                          serial PRIMARY KEY,
    purchase_order_id           integer NOT NULL DEFAULT 0,
    purchase_request_detail_id  integer NOT NULL DEFAULT 0,
    product_id                  integer NOT NULL DEFAULT 0,
    quantity                    numeric NOT NULL DEFAULT 0,
    price                       numeric NOT NULL DEFAULT 0,
    vat_amount                  numeric NOT NULL DEFAULT 0,
    discount_amount             numeric NOT NULL DEFAULT 0,
    purchasecharge_amount       numeric NOT NULL DEFAULT 0,
    remarks                     text,
    allowance                   numeric NOT NULL DEFAULT 0,
    is_close                    boolean NOT NULL DEFAULT false,
    closed_by                   text,
    closed_date                 timestamp,
    closed_remarks              text,
    net_amount_vat              numeric NOT NULL DEFAULT 0,
    net_of_discount             numeric NOT NULL DEFAULT 0,
    purchasecharge_id           integer NOT NULL DEFAULT 0,
    purchase_request_id         integer NOT NULL DEFAULT 0,
    atc_code_id                 integer NOT NULL DEFAULT 0,
    canvass_detail_id           integer NOT NULL DEFAULT 0,
    canvass_detail_supplier_id  integer NOT NULL DEFAULT 0,
    disable                     boolean NOT NULL DEFAULT false,
    user_id                     integer NOT NULL DEFAULT 0
);

-- purchase_order_detail_received: the quantity the receiving lines (syba_receivingdetail, made
-- by another file) took of a purchase order line; 0 when that table is not loaded.
DROP FUNCTION IF EXISTS purchase_order_detail_received CASCADE;
CREATE FUNCTION purchase_order_detail_received(
    p_purchase_order_detail_id  integer)
RETURNS numeric
LANGUAGE plpgsql STABLE AS $$
DECLARE
    p_result numeric;
BEGIN
    IF to_regclass('syba_receivingdetail') IS NULL THEN
        RETURN 0;
    END IF;
    EXECUTE 'SELECT sum(r.quantity) FROM syba_receivingdetail r WHERE r.purchase_order_detail_id = $1'
    INTO p_result USING p_purchase_order_detail_id;
    RETURN coalesce(p_result, 0);
END
$$;

-- The columns PurchaseOrderDetailDB.FillDataRecord reads: the product's code, name and unit, the
-- order's currency, the purchase charge, the amount (quantity x price), the total (amount less
-- discount plus VAT and charge), the quantity received so far and the purchase request's number.
DROP VIEW IF EXISTS purchase_order_detail_list CASCADE;
CREATE VIEW purchase_order_detail_list AS
SELECT d.id,
       d.purchase_order_id,
       d.purchase_request_detail_id,
       coalesce(pr.name, '') AS product_name,
       coalesce(pr.code, '') AS product_code,
       d.product_id,
       d.quantity,
       d.price,
       coalesce(d.remarks, '') AS remarks,
       optional_lookup_text('unit', 'name', pr.unit_id) AS unit_name,
       c.name AS currency_name,
       d.quantity * d.price AS amount,
       d.allowance,
       ch.name AS purchase_charge_name,
       d.vat_amount,
       d.discount_amount,
       d.purchasecharge_amount,
       d.quantity * d.price - d.discount_amount + d.vat_amount + d.purchasecharge_amount AS total_amount,
       d.is_close,
       d.closed_by,
       d.closed_date,
       d.closed_remarks,
       d.net_amount_vat,
       d.net_of_discount,
       d.purchasecharge_id,
       purchase_order_detail_received(d.id) AS rr_quantity,
       d.purchase_request_id,
       optional_lookup_text('syba_purchaserequest', 'number', d.purchase_request_id) AS pr_no,
       d.atc_code_id,
       d.canvass_detail_id,
       d.canvass_detail_supplier_id
FROM purchase_order_detail d
LEFT JOIN syba_product pr ON pr.id = d.product_id
LEFT JOIN syba_purchaseorder h ON h.id = d.purchase_order_id
LEFT JOIN currency c ON c.id = h.currency_by_id
LEFT JOIN purchase_charges ch ON ch.id = d.purchasecharge_id;

-- syBa_spPurchaseOrderDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_sppurchaseorderdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_sppurchaseorderdetailselectsingleitem(
    INOUT id                          integer,
    OUT purchase_order_id             integer,
    OUT purchase_request_detail_id    integer,
    OUT product_name                  text,
    OUT product_code                  text,
    OUT product_id                    integer,
    OUT quantity                      numeric,
    OUT price                         numeric,
    OUT remarks                       text,
    OUT unit_name                     text,
    OUT currency_name                 text,
    OUT amount                        numeric,
    OUT allowance                     numeric,
    OUT purchase_charge_name          text,
    OUT vat_amount                    numeric,
    OUT discount_amount               numeric,
    OUT purchasecharge_amount         numeric,
    OUT total_amount                  numeric,
    OUT is_close                      boolean,
    OUT closed_by                     text,
    OUT closed_date                   timestamp,
    OUT closed_remarks                text,
    OUT net_amount_vat                numeric,
    OUT net_of_discount               numeric,
    OUT purchasecharge_id             integer,
    OUT rr_quantity                   numeric,
    OUT purchase_request_id           integer,
    OUT pr_no                         text,
    OUT atc_code_id                   integer,
    OUT canvass_detail_id             integer,
    OUT canvass_detail_supplier_id    integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM purchase_order_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spPurchaseOrderDetailSearchList: the lines of an order and/or of a purchase request line
-- (0 = any), in entry order. With record_count given, one row whose record_count is the number of
-- matches.
DROP FUNCTION IF EXISTS syba_sppurchaseorderdetailsearchlist CASCADE;
CREATE FUNCTION syba_sppurchaseorderdetailsearchlist(
    INOUT record_count                integer DEFAULT NULL,
    INOUT purchase_order_id           integer DEFAULT 0,
    INOUT purchase_request_detail_id  integer DEFAULT 0,
    OUT id                            integer,
    OUT product_name                  text,
    OUT product_code                  text,
    OUT product_id                    integer,
    OUT quantity                      numeric,
    OUT price                         numeric,
    OUT remarks                       text,
    OUT unit_name                     text,
    OUT currency_name                 text,
    OUT amount                        numeric,
    OUT allowance                     numeric,
    OUT purchase_charge_name          text,
    OUT vat_amount                    numeric,
    OUT discount_amount               numeric,
    OUT purchasecharge_amount         numeric,
    OUT total_amount                  numeric,
    OUT is_close                      boolean,
    OUT closed_by                     text,
    OUT closed_date                   timestamp,
    OUT closed_remarks                text,
    OUT net_amount_vat                numeric,
    OUT net_of_discount               numeric,
    OUT purchasecharge_id             integer,
    OUT rr_quantity                   numeric,
    OUT purchase_request_id           integer,
    OUT pr_no                         text,
    OUT atc_code_id                   integer,
    OUT canvass_detail_id             integer,
    OUT canvass_detail_supplier_id    integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_purchase_order_id integer := coalesce(purchase_order_id, 0);
    p_purchase_request_detail_id integer := coalesce(purchase_request_detail_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::text, NULL::text, NULL::integer, NULL::numeric, NULL::numeric,
               NULL::text, NULL::text, NULL::text, NULL::numeric, NULL::numeric,
               NULL::text, NULL::numeric, NULL::numeric, NULL::numeric, NULL::numeric,
               NULL::boolean, NULL::text, NULL::timestamp, NULL::text, NULL::numeric,
               NULL::numeric, NULL::integer, NULL::numeric, NULL::integer, NULL::text,
               NULL::integer, NULL::integer, NULL::integer
        FROM purchase_order_detail_list v
        WHERE (p_purchase_order_id = 0 OR v.purchase_order_id = p_purchase_order_id)
          AND (p_purchase_request_detail_id = 0 OR v.purchase_request_detail_id = p_purchase_request_detail_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.purchase_order_id, v.purchase_request_detail_id, v.id,
               v.product_name, v.product_code, v.product_id, v.quantity, v.price,
               v.remarks, v.unit_name, v.currency_name, v.amount, v.allowance,
               v.purchase_charge_name, v.vat_amount, v.discount_amount,
               v.purchasecharge_amount, v.total_amount, v.is_close, v.closed_by,
               v.closed_date, v.closed_remarks, v.net_amount_vat, v.net_of_discount,
               v.purchasecharge_id, v.rr_quantity, v.purchase_request_id, v.pr_no,
               v.atc_code_id, v.canvass_detail_id, v.canvass_detail_supplier_id
        FROM purchase_order_detail_list v
        WHERE (p_purchase_order_id = 0 OR v.purchase_order_id = p_purchase_order_id)
          AND (p_purchase_request_detail_id = 0 OR v.purchase_request_detail_id = p_purchase_request_detail_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spPurchaseOrderDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_sppurchaseorderdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sppurchaseorderdetailinsertupdatesingleitem(
    purchase_order_id           integer,
    purchase_request_detail_id  integer,
    product_id                  integer,
    quantity                    numeric,
    price                       numeric,
    vat_amount                  numeric,
    discount_amount             numeric,
    purchasecharge_amount       numeric,
    remarks                     text,
    allowance                   numeric,
    is_close                    boolean,
    closed_by                   text,
    closed_date                 timestamp,
    closed_remarks              text,
    net_amount_vat              numeric,
    net_of_discount             numeric,
    purchasecharge_id           integer,
    purchase_request_id         integer,
    atc_code_id                 integer,
    canvass_detail_id           integer,
    canvass_detail_supplier_id  integer,
    INOUT id                    integer,
    user_id                     integer,
    OUT rows_affected           integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO purchase_order_detail AS d (
            purchase_order_id, purchase_request_detail_id, product_id, quantity, price,
            vat_amount, discount_amount, purchasecharge_amount, remarks, allowance, is_close,
            closed_by, closed_date, closed_remarks, net_amount_vat, net_of_discount,
            purchasecharge_id, purchase_request_id, atc_code_id, canvass_detail_id,
            canvass_detail_supplier_id, user_id)
        VALUES (
            purchase_order_id, purchase_request_detail_id, product_id, quantity, price,
            vat_amount, discount_amount, purchasecharge_amount, remarks, allowance, is_close,
            closed_by, closed_date, closed_remarks, net_amount_vat, net_of_discount,
            purchasecharge_id, purchase_request_id, atc_code_id, canvass_detail_id,
            canvass_detail_supplier_id, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE purchase_order_detail AS d
        SET purchase_order_id = purchase_order_id,
            purchase_request_detail_id = purchase_request_detail_id, product_id = product_id,
            quantity = quantity, price = price, vat_amount = vat_amount,
            discount_amount = discount_amount, purchasecharge_amount = purchasecharge_amount,
            remarks = remarks, allowance = allowance, is_close = is_close, closed_by = closed_by,
            closed_date = closed_date, closed_remarks = closed_remarks,
            net_amount_vat = net_amount_vat, net_of_discount = net_of_discount,
            purchasecharge_id = purchasecharge_id, purchase_request_id = purchase_request_id,
            atc_code_id = atc_code_id, canvass_detail_id = canvass_detail_id,
            canvass_detail_supplier_id = canvass_detail_supplier_id, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spPurchaseOrderDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_sppurchaseorderdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_sppurchaseorderdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM purchase_order_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
