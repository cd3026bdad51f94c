-- Purchase requests (PurchaseRequestDB) and their lines (PurchaseRequestDetailDB). The header
-- table keeps the name the DAL's own SQL text uses (UPDATE syBa_PurchaseRequest SET
-- is_reprinted = 1 ...), so is_reprinted is a smallint. The department name comes from
-- 050_department.sql, a line's product code and name and its unit's name from 305_product.sql and
-- 603_unit.sql (product_lookup, optional_lookup_text). A request reads the number of the canvass
-- it was made from (its canvass_id, 103) and of the first order made from it (320: the order's
-- purchase_request_id or its lines', orders neither disabled nor cancelled), and the names,
-- designations and signatures of its people from personnel (205). A line reads the price and
-- currency of its canvass quote (canvass_detail_supplier, 103) and what order lines (not
-- disabled, of orders neither disabled nor cancelled) took of it, as 944 does.

CREATE TABLE IF NOT EXISTS syba_purchaserequest (
    id                 serial PRIMARY KEY,
    date               date,
    date_required      date,
    number             text,
    canvass_id         text,
    requested_by_id    integer NOT NULL DEFAULT 0,
    prepared_by_id     integer NOT NULL DEFAULT 0,
    checked_by_id      integer NOT NULL DEFAULT 0,
    approved_by_id     integer NOT NULL DEFAULT 0,
    received_by_id     integer NOT NULL DEFAULT 0,
    department_by_id   integer NOT NULL DEFAULT 0,
    division_by_id     integer NOT NULL DEFAULT 0,
    section_by_id      integer NOT NULL DEFAULT 0,
    purpose            text,
    post               boolean NOT NULL DEFAULT false,
    rsm_ref_id         integer NOT NULL DEFAULT 0,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    supplier_id        integer NOT NULL DEFAULT 0,
    payment_terms      text,
    browse_btn_from    text,
    rsm_psm_no         text,
    is_reprinted       smallint NOT NULL DEFAULT 0,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS syba_purchaserequestdetail (
    id                          serial PRIMARY KEY,
    purchase_request_id         integer NOT NULL DEFAULT 0,
    canvass_detail_id           integer NOT NULL DEFAULT 0,
    canvass_detail_supplier_id  integer NOT NULL DEFAULT 0,
    product_id                  integer NOT NULL DEFAULT 0,
    product_name                text,
    quantity                    numeric NOT NULL DEFAULT 0,
    unit_id                     integer NOT NULL DEFAULT 0,
    remarks                     text,
    is_close                    boolean NOT NULL DEFAULT false,
    closed_by                   text,
    closed_date                 timestamp,
    closed_remarks              text,
    rsm_detail_ref_id           integer NOT NULL DEFAULT 0,
    disable                     boolean NOT NULL DEFAULT false,
    user_id                     integer NOT NULL DEFAULT 0
);

-- The columns PurchaseRequestDB.FillDataRecord reads, text it reads unchecked never NULL.
DROP VIEW IF EXISTS purchase_request_list CASCADE;
CREATE VIEW purchase_request_list AS
SELECT p.id, coalesce(p.canvass_id, '') AS canvass_id, p.date_required::timestamp AS date_required,
       coalesce(c.number, '') AS canvass_no, p.date::timestamp AS date, coalesce(p.number, '') AS number,
       p.prepared_by_id, p.requested_by_id, p.department_by_id, p.division_by_id,
       p.section_by_id, p.checked_by_id, p.approved_by_id, p.received_by_id,
       coalesce(p.purpose, '') AS purpose, p.post, p.rsm_ref_id, p.cancelled_by,
       p.cancelled_date, p.cancelled_remarks, p.is_reprinted <> 0 AS is_reprinted,
       coalesce(d.name, '') AS department_by_name, p.supplier_id,
       coalesce(p.payment_terms, '') AS payment_terms,
       coalesce((SELECT o.number FROM syba_purchaseorder o
                 WHERE NOT o.disable AND coalesce(o.cancelled_by, '') = ''
                   AND (o.purchase_request_id = p.id
                        OR EXISTS (SELECT 1 FROM purchase_order_detail l
                                   JOIN syba_purchaserequestdetail x ON x.id = l.purchase_request_detail_id
                                   WHERE l.purchase_order_id = o.id AND x.purchase_request_id = p.id
                                     AND NOT l.disable))
                 ORDER BY o.id LIMIT 1), '') AS purchase_order_no,
       coalesce(p.rsm_psm_no, '') AS rsm_psm_no, coalesce(p.browse_btn_from, '') AS browse_btn_from,
       coalesce(pr.name, '') AS requested_by_name, coalesce(pp.name, '') AS prepared_by_name,
       coalesce(pc.name, '') AS checked_by_name, coalesce(pa.name, '') AS approved_by_name,
       coalesce(pp.designation, '') AS prepared_by_designation,
       coalesce(pc.designation, '') AS checked_by_designation,
       coalesce(pa.designation, '') AS approved_by_designation
FROM syba_purchaserequest p
LEFT JOIN department d ON d.id = p.department_by_id
LEFT JOIN syba_canvass c ON c.id::text = p.canvass_id
LEFT JOIN personnel_list pr ON pr.id = p.requested_by_id
LEFT JOIN personnel_list pp ON pp.id = p.prepared_by_id
LEFT JOIN personnel_list pc ON pc.id = p.checked_by_id
LEFT JOIN personnel_list pa ON pa.id = p.approved_by_id;

-- syBa_spPurchaseRequestSelectSingleItem: the purchase request with the given id.
DROP FUNCTION IF EXISTS syba_sppurchaserequestselectsingleitem CASCADE;
CREATE FUNCTION syba_sppurchaserequestselectsingleitem(
    INOUT id                     integer,
    OUT canvass_id               text,
    OUT date_required            timestamp,
    OUT canvass_no               text,
    OUT date                     timestamp,
    OUT number                   text,
    OUT prepared_by_id           integer,
    OUT requested_by_id          integer,
    OUT department_by_id         integer,
    OUT division_by_id           integer,
    OUT section_by_id            integer,
    OUT checked_by_id            integer,
    OUT approved_by_id           integer,
    OUT received_by_id           integer,
    OUT purpose                  text,
    OUT post                     boolean,
    OUT rsm_ref_id               integer,
    OUT cancelled_by             text,
    OUT cancelled_date           timestamp,
    OUT cancelled_remarks        text,
    OUT is_reprinted             boolean,
    OUT department_by_name       text,
    OUT supplier_id              integer,
    OUT payment_terms            text,
    OUT purchase_order_no        text,
    OUT rsm_psm_no               text,
    OUT browse_btn_from          text,
    OUT requested_by_name        text,
    OUT prepared_by_name         text,
    OUT checked_by_name          text,
    OUT approved_by_name         text,
    OUT prepared_by_designation  text,
    OUT checked_by_designation   text,
    OUT approved_by_designation  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM purchase_request_list v WHERE v.id = p_id;
END
$$;

-- syBa_spPurchaseRequestSearchList: purchase requests dated from start_date to end_date and
-- needed from start_date_needed to end_date_needed (days, both ends included; any bound left out
-- or NULL = open); for_po and for_canvass keep only the posted ones, those an order or a canvass
-- may take. current_user is taken and filters nothing (the count does not send it, so list and
-- count agree). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_sppurchaserequestsearchlist CASCADE;
CREATE FUNCTION syba_sppurchaserequestsearchlist(
    INOUT record_count           integer DEFAULT NULL,
    start_date                   timestamp DEFAULT NULL,
    end_date                     timestamp DEFAULT NULL,
    start_date_needed            timestamp DEFAULT NULL,
    end_date_needed              timestamp DEFAULT NULL,
    for_po                       boolean DEFAULT false,
    for_canvass                  boolean DEFAULT false,
    "current_user"               integer DEFAULT 0,
    OUT id                       integer,
    OUT canvass_id               text,
    OUT date_required            timestamp,
    OUT canvass_no               text,
    OUT date                     timestamp,
    OUT number                   text,
    OUT prepared_by_id           integer,
    OUT requested_by_id          integer,
    OUT department_by_id         integer,
    OUT division_by_id           integer,
    OUT section_by_id            integer,
    OUT checked_by_id            integer,
    OUT approved_by_id           integer,
    OUT received_by_id           integer,
    OUT purpose                  text,
    OUT post                     boolean,
    OUT rsm_ref_id               integer,
    OUT cancelled_by             text,
    OUT cancelled_date           timestamp,
    OUT cancelled_remarks        text,
    OUT is_reprinted             boolean,
    OUT department_by_name       text,
    OUT supplier_id              integer,
    OUT payment_terms            text,
    OUT purchase_order_no        text,
    OUT rsm_psm_no               text,
    OUT browse_btn_from          text,
    OUT requested_by_name        text,
    OUT prepared_by_name         text,
    OUT checked_by_name          text,
    OUT approved_by_name         text,
    OUT prepared_by_designation  text,
    OUT checked_by_designation   text,
    OUT approved_by_designation  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_start date := start_date::date;
    p_end date := end_date::date;
    p_start_needed date := start_date_needed::date;
    p_end_needed date := end_date_needed::date;
    p_posted_only boolean := coalesce(for_po, false) OR coalesce(for_canvass, false);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::text, NULL::timestamp, NULL::text,
               NULL::timestamp, NULL::text, NULL::integer, NULL::integer, NULL::integer,
               NULL::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::text, NULL::boolean, NULL::integer, NULL::text, NULL::timestamp, NULL::text,
               NULL::boolean, NULL::text, NULL::integer, NULL::text, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::text, NULL::text, NULL::text, NULL::text,
               NULL::text, NULL::text
        FROM purchase_request_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (p_start_needed IS NULL OR v.date_required >= p_start_needed)
          AND (p_end_needed IS NULL OR v.date_required < p_end_needed + 1)
          AND (NOT p_posted_only OR v.post);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM purchase_request_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (p_start_needed IS NULL OR v.date_required >= p_start_needed)
          AND (p_end_needed IS NULL OR v.date_required < p_end_needed + 1)
          AND (NOT p_posted_only OR v.post)
        ORDER BY v.date, v.id;
    END IF;
END
$$;

-- syBa_spPurchaseRequestSearchListSignatories: every purchase request with its signatories'
-- signatures (personnel, 205; NULL where the person has none).
DROP FUNCTION IF EXISTS syba_sppurchaserequestsearchlistsignatories CASCADE;
CREATE FUNCTION syba_sppurchaserequestsearchlistsignatories(
    OUT id                     integer,
    OUT prepared_by_signature  bytea,
    OUT approved_by_signature  bytea,
    OUT checked_by_signature   bytea)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT p.id, pp.signature_img, pa.signature_img, pc.signature_img
    FROM syba_purchaserequest p
    LEFT JOIN personnel pp ON pp.id = p.prepared_by_id
    LEFT JOIN personnel pa ON pa.id = p.approved_by_id
    LEFT JOIN personnel pc ON pc.id = p.checked_by_id
    ORDER BY p.id;
$$;

-- syBa_spPurchaseRequestInsertUpdateSingleItem: id 0 inserts and numbers the request
-- (PR-000001 ...); any other id updates that request. rows_affected is 0 when no request has the
-- id.
DROP FUNCTION IF EXISTS syba_sppurchaserequestinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sppurchaserequestinsertupdatesingleitem(
    canvass_id         text,
    date               date,
    date_required      date,
    requested_by_id    integer,
    prepared_by_id     integer,
    checked_by_id      integer,
    approved_by_id     integer,
    received_by_id     integer,
    department_by_id   integer,
    division_by_id     integer,
    section_by_id      integer,
    purpose            text,
    post               boolean,
    rsm_ref_id         integer,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    supplier_id        integer,
    payment_terms      text,
    browse_btn_from    text,
    rsm_psm_no         text,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_purchaserequest AS p (canvass_id, date, date_required, requested_by_id,
                                               prepared_by_id, checked_by_id, approved_by_id,
                                               received_by_id, department_by_id, division_by_id,
                                               section_by_id, purpose, post, rsm_ref_id,
                                               cancelled_by, cancelled_date, cancelled_remarks,
                                               supplier_id, payment_terms, browse_btn_from,
                                               rsm_psm_no, user_id)
        VALUES (canvass_id, date, date_required, requested_by_id, prepared_by_id, checked_by_id,
                approved_by_id, received_by_id, department_by_id, division_by_id, section_by_id,
                purpose, post, rsm_ref_id, cancelled_by, cancelled_date, cancelled_remarks,
                supplier_id, payment_terms, browse_btn_from, rsm_psm_no, user_id)
        RETURNING p.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE syba_purchaserequest AS p SET number = 'PR-' || lpad(id::text, 6, '0')
        WHERE p.id = id;
    ELSE
        UPDATE syba_purchaserequest AS p
        SET canvass_id = canvass_id, date = date, date_required = date_required,
            requested_by_id = requested_by_id, prepared_by_id = prepared_by_id,
            checked_by_id = checked_by_id, approved_by_id = approved_by_id,
            received_by_id = received_by_id, department_by_id = department_by_id,
            division_by_id = division_by_id, section_by_id = section_by_id, purpose = purpose,
            post = post, rsm_ref_id = rsm_ref_id, cancelled_by = cancelled_by,
            cancelled_date = cancelled_date, cancelled_remarks = cancelled_remarks,
            supplier_id = supplier_id, payment_terms = payment_terms,
            browse_btn_from = browse_btn_from, rsm_psm_no = rsm_psm_no, user_id = user_id
        WHERE p.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spPurchaseRequestDeleteSingleItem: deletes the request and its lines; rows_affected
-- counts the request (0 for an unknown id).
DROP FUNCTION IF EXISTS syba_sppurchaserequestdeletesingleitem CASCADE;
CREATE FUNCTION syba_sppurchaserequestdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM syba_purchaserequest AS p WHERE p.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
    DELETE FROM syba_purchaserequestdetail AS d WHERE d.purchase_request_id = id;
END
$$;

-- The columns PurchaseRequestDetailDB.FillDataRecord reads; product_name is the product's,
-- product_name_update the name the line was saved with (the product's when it was saved without),
-- unit_name that of the line's unit (the product's when the line has none).
DROP VIEW IF EXISTS purchase_request_detail_list CASCADE;
CREATE VIEW purchase_request_detail_list AS
SELECT d.id, d.purchase_request_id, d.canvass_detail_supplier_id,
       coalesce(q.currency_id, 0) AS canvass_detail_currency_id, coalesce(nullif(p.name, ''), d.product_name, '') AS product_name,
       p.code AS product_code, d.product_id, d.quantity, d.unit_id,
       coalesce(d.remarks, '') AS remarks, d.is_close, d.closed_by, d.closed_date,
       d.closed_remarks,
       coalesce((SELECT sum(l.quantity) FROM purchase_order_detail l
                 JOIN syba_purchaseorder o ON o.id = l.purchase_order_id
                 WHERE l.purchase_request_detail_id = d.id AND NOT l.disable AND NOT o.disable
                   AND coalesce(o.cancelled_by, '') = ''), 0)::numeric AS po_quantity,
       d.rsm_detail_ref_id,
       coalesce(nullif(d.product_name, ''), p.name) AS product_name_update,
       coalesce(nullif(optional_lookup_text('unit', 'name', d.unit_id), ''), p.unit_name) AS unit_name,
       d.canvass_detail_id, coalesce(q.price, 0) AS canvass_detail_supplier_price
FROM syba_purchaserequestdetail d
CROSS JOIN LATERAL product_lookup(d.product_id) p
LEFT JOIN canvass_detail_supplier q ON q.id = d.canvass_detail_supplier_id;

-- syBa_spPurchaseRequestDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_sppurchaserequestdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_sppurchaserequestdetailselectsingleitem(
    INOUT id                           integer,
    OUT purchase_request_id            integer,
    OUT canvass_detail_supplier_id     integer,
    OUT canvass_detail_currency_id     integer,
    OUT product_name                   text,
    OUT product_code                   text,
    OUT product_id                     integer,
    OUT quantity                       numeric,
    OUT unit_id                        integer,
    OUT remarks                        text,
    OUT is_close                       boolean,
    OUT closed_by                      text,
    OUT closed_date                    timestamp,
    OUT closed_remarks                 text,
    OUT po_quantity                    numeric,
    OUT rsm_detail_ref_id              integer,
    OUT product_name_update            text,
    OUT unit_name                      text,
    OUT canvass_detail_id              integer,
    OUT canvass_detail_supplier_price  numeric)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM purchase_request_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spPurchaseRequestDetailSearchList: the lines of purchase_request_id, canvass_detail_id
-- and id (0 = any). With record_count given, one row whose record_count is the number of
-- matches.
DROP FUNCTION IF EXISTS syba_sppurchaserequestdetailsearchlist CASCADE;
CREATE FUNCTION syba_sppurchaserequestdetailsearchlist(
    INOUT record_count                 integer DEFAULT NULL,
    INOUT purchase_request_id          integer DEFAULT 0,
    INOUT canvass_detail_id            integer DEFAULT 0,
    INOUT id                           integer DEFAULT 0,
    OUT canvass_detail_supplier_id     integer,
    OUT canvass_detail_currency_id     integer,
    OUT product_name                   text,
    OUT product_code                   text,
    OUT product_id                     integer,
    OUT quantity                       numeric,
    OUT unit_id                        integer,
    OUT remarks                        text,
    OUT is_close                       boolean,
    OUT closed_by                      text,
    OUT closed_date                    timestamp,
    OUT closed_remarks                 text,
    OUT po_quantity                    numeric,
    OUT rsm_detail_ref_id              integer,
    OUT product_name_update            text,
    OUT unit_name                      text,
    OUT canvass_detail_supplier_price  numeric)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_request_id integer := coalesce(purchase_request_id, 0);
    p_canvass_detail_id integer := coalesce(canvass_detail_id, 0);
    p_id integer := coalesce(id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::integer, NULL::text, NULL::text, NULL::integer, NULL::numeric,
               NULL::integer, NULL::text, NULL::boolean, NULL::text, NULL::timestamp,
               NULL::text, NULL::numeric, NULL::integer, NULL::text, NULL::text, NULL::numeric
        FROM purchase_request_detail_list v
        WHERE (p_request_id = 0 OR v.purchase_request_id = p_request_id)
          AND (p_canvass_detail_id = 0 OR v.canvass_detail_id = p_canvass_detail_id)
          AND (p_id = 0 OR v.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.purchase_request_id, v.canvass_detail_id, v.id,
               v.canvass_detail_supplier_id, v.canvass_detail_currency_id, v.product_name,
               v.product_code, v.product_id, v.quantity, v.unit_id, v.remarks, v.is_close,
               v.closed_by, v.closed_date, v.closed_remarks, v.po_quantity, v.rsm_detail_ref_id,
               v.product_name_update, v.unit_name, v.canvass_detail_supplier_price
        FROM purchase_request_detail_list v
        WHERE (p_request_id = 0 OR v.purchase_request_id = p_request_id)
          AND (p_canvass_detail_id = 0 OR v.canvass_detail_id = p_canvass_detail_id)
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spPurchaseRequestDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_sppurchaserequestdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sppurchaserequestdetailinsertupdatesingleitem(
    purchase_request_id         integer,
    canvass_detail_supplier_id  integer,
    product_id                  integer,
    quantity                    numeric,
    remarks                     text,
    is_close                    boolean,
    closed_by                   text,
    closed_date                 timestamp,
    closed_remarks              text,
    rsm_detail_ref_id           integer,
    unit_id                     integer,
    product_name                text,
    INOUT id                    integer,
    user_id                     integer,
    OUT rows_affected           integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_purchaserequestdetail AS d (purchase_request_id,
                                                     canvass_detail_supplier_id, product_id,
                                                     quantity, remarks, is_close, closed_by,
                                                     closed_date, closed_remarks,
                                                     rsm_detail_ref_id, unit_id, product_name,
                                                     user_id)
        VALUES (purchase_request_id, canvass_detail_supplier_id, product_id, quantity, remarks,
                is_close, closed_by, closed_date, closed_remarks, rsm_detail_ref_id, unit_id,
                product_name, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE syba_purchaserequestdetail AS d
        SET purchase_request_id = purchase_request_id,
            canvass_detail_supplier_id = canvass_detail_supplier_id, product_id = product_id,
            quantity = quantity, remarks = remarks, is_close = is_close, closed_by = closed_by,
            closed_date = closed_date, closed_remarks = closed_remarks,
            rsm_detail_ref_id = rsm_detail_ref_id, unit_id = unit_id,
            product_name = product_name, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spPurchaseRequestDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_sppurchaserequestdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_sppurchaserequestdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM syba_purchaserequestdetail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
