-- Canvasses (CanvassDB), their detail lines (CanvassDetailDB), the suppliers quoted per line
-- (CanvassDetailSupplierDB) and their alias codes (CanvassDetailAliasCodeDB).
-- The header table keeps the name CanvassDB.PrintUpdate's SQL text uses (syBa_Canvass); that
-- text sets is_reprinted = 1, so is_reprinted is an integer here and the functions return it as
-- a boolean. The people are personnel (205: name, designation and signature), the purchase
-- request's number is 440's, products 305's, units 603's and suppliers 620's; those files load
-- after this one, so the views read them through optional_lookup_text (005).

CREATE TABLE IF NOT EXISTS syba_canvass (
    id                   serial PRIMARY KEY,
    number               text,
    rsm_ref_id           integer NOT NULL DEFAULT 0,
    rsm_number           text,
    date_prepared        timestamp,
    date_needed          timestamp,
    department_id        integer NOT NULL DEFAULT 0,
    warehouse_by_id      integer NOT NULL DEFAULT 0,
    requested_by_id      integer NOT NULL DEFAULT 0,
    prepared_by_id       integer NOT NULL DEFAULT 0,
    approved_by_id       integer NOT NULL DEFAULT 0,
    checked_by_id        integer NOT NULL DEFAULT 0,
    post                 boolean NOT NULL DEFAULT false,
    is_reprinted         integer NOT NULL DEFAULT 0,
    cancelled_by         text,
    cancelled_date       timestamp,
    cancelled_remarks    text,
    status               text,
    payment_terms        text,
    purchase_request_id  integer NOT NULL DEFAULT 0,
    remarks              text,
    disapproved_by_id    integer NOT NULL DEFAULT 0,
    disapproved_date     timestamp,
    browse_btn_from      text,
    disable              boolean NOT NULL DEFAULT false,
    user_id              integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS canvass_detail (
    id                 serial PRIMARY KEY,
    canvass_id         integer NOT NULL DEFAULT 0,
    rsm_detail_ref_id  integer NOT NULL DEFAULT 0,
    product_id         integer NOT NULL DEFAULT 0,
    quantity           numeric NOT NULL DEFAULT 0,
    product_name       text,
    unit_id            integer NOT NULL DEFAULT 0,
    currency_id        integer NOT NULL DEFAULT 0,
    remarks            text,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS canvass_detail_supplier (
    id                 serial PRIMARY KEY,
    canvass_detail_id  integer NOT NULL DEFAULT 0,
    supplier_id        integer NOT NULL DEFAULT 0,
    price              numeric NOT NULL DEFAULT 0,
    currency_id        integer NOT NULL DEFAULT 0,
    unit_id            integer NOT NULL DEFAULT 0,
    remarks            text,
    supplier_quantity  numeric NOT NULL DEFAULT 0,
    supplier_selected  boolean NOT NULL DEFAULT false,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS canvass_detail_alias_code (
    id                serial PRIMARY KEY,
    aliascode         text,
    aliasdescription  text,
    canvass_id        integer NOT NULL DEFAULT 0,
    disable           boolean NOT NULL DEFAULT false,
    user_id           integer NOT NULL DEFAULT 0
);

-- The columns CanvassDB.FillDataRecord reads, text never NULL.
DROP VIEW IF EXISTS canvass_list CASCADE;
CREATE VIEW canvass_list AS
SELECT c.id, c.date_prepared, c.date_needed,
       coalesce(d.name, '') AS department_name, c.department_id, c.warehouse_by_id,
       optional_lookup_text('personnel_list', 'name', c.requested_by_id) AS requested_by_name, c.requested_by_id,
       optional_lookup_text('personnel_list', 'name', c.prepared_by_id) AS prepared_by_name, c.prepared_by_id,
       optional_lookup_text('personnel_list', 'name', c.approved_by_id) AS approved_by_name, c.approved_by_id,
       optional_lookup_text('personnel_list', 'name', c.checked_by_id) AS checked_by_name, c.checked_by_id,
       c.post, c.rsm_ref_id, coalesce(c.rsm_number, '') AS rsm_number,
       coalesce(c.number, '') AS number,
       c.cancelled_by, c.cancelled_date, c.cancelled_remarks,
       c.is_reprinted <> 0 AS is_reprinted,
       coalesce(c.status, '') AS status, coalesce(c.payment_terms, '') AS payment_terms,
       c.purchase_request_id,
       optional_lookup_text('syba_purchaserequest', 'number', c.purchase_request_id) AS purchase_request_no,
       coalesce(c.remarks, '') AS remarks,
       c.disapproved_by_id,
       optional_lookup_text('personnel_list', 'name', c.disapproved_by_id) AS disapproved_by_name,
       c.disapproved_date,
       coalesce(c.browse_btn_from, '') AS browse_btn_from,
       optional_lookup_text('personnel_list', 'designation', c.prepared_by_id) AS prepared_by_designation,
       optional_lookup_text('personnel_list', 'designation', c.checked_by_id) AS checked_by_designation,
       optional_lookup_text('personnel_list', 'designation', c.approved_by_id) AS approved_by_designation,
       coalesce((SELECT string_agg(coalesce(x.product_name, ''), ', ' ORDER BY x.id)
                 FROM canvass_detail x WHERE x.canvass_id = c.id), '') AS list_of_items
FROM syba_canvass c
LEFT JOIN department d ON d.id = c.department_id;

-- syBa_spCanvassSelectSingleItem: the canvass with the given id.
DROP FUNCTION IF EXISTS syba_spcanvassselectsingleitem CASCADE;
CREATE FUNCTION syba_spcanvassselectsingleitem(id integer)
RETURNS SETOF canvass_list
LANGUAGE sql AS $$
    SELECT * FROM canvass_list v WHERE v.id = $1;
$$;

-- syBa_spCanvassSearchList: canvasses prepared from start_date_prepared to end_date_prepared and
-- needed from start_date_needed to end_date_needed (a bound left NULL = none); for_pr and for_po
-- keep the approved canvasses that are not cancelled, the ones a purchase request or order is
-- made from. current_user is accepted and narrows nothing. With record_count given, one row whose
-- record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spcanvasssearchlist CASCADE;
CREATE FUNCTION syba_spcanvasssearchlist(
    INOUT record_count             integer DEFAULT NULL,
    start_date_prepared            timestamp DEFAULT NULL,
    end_date_prepared              timestamp DEFAULT NULL,
    start_date_needed              timestamp DEFAULT NULL,
    end_date_needed                timestamp DEFAULT NULL,
    for_pr                         boolean DEFAULT false,
    for_po                         boolean DEFAULT false,
    "current_user"                 integer DEFAULT 0,
    OUT id                         integer,
    OUT date_prepared              timestamp,
    OUT date_needed                timestamp,
    OUT department_name            text,
    OUT department_id              integer,
    OUT warehouse_by_id            integer,
    OUT requested_by_name          text,
    OUT requested_by_id            integer,
    OUT prepared_by_name           text,
    OUT prepared_by_id             integer,
    OUT approved_by_name           text,
    OUT approved_by_id             integer,
    OUT checked_by_name            text,
    OUT checked_by_id              integer,
    OUT post                       boolean,
    OUT rsm_ref_id                 integer,
    OUT rsm_number                 text,
    OUT number                     text,
    OUT cancelled_by               text,
    OUT cancelled_date             timestamp,
    OUT cancelled_remarks          text,
    OUT is_reprinted               boolean,
    OUT status                     text,
    OUT payment_terms              text,
    OUT purchase_request_id        integer,
    OUT purchase_request_no        text,
    OUT remarks                    text,
    OUT disapproved_by_id          integer,
    OUT disapproved_by_name        text,
    OUT disapproved_date           timestamp,
    OUT browse_btn_from            text,
    OUT prepared_by_designation    text,
    OUT checked_by_designation     text,
    OUT approved_by_designation    text,
    OUT list_of_items              text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_start_prepared date := start_date_prepared::date;
    p_end_prepared date := end_date_prepared::date;
    p_start_needed date := start_date_needed::date;
    p_end_needed date := end_date_needed::date;
    p_approved_only boolean := coalesce(for_pr, false) OR coalesce(for_po, false);
BEGIN
    IF p_count_only THEN
        SELECT count(*)::integer INTO record_count
        FROM canvass_list v
        WHERE (p_start_prepared IS NULL OR v.date_prepared >= p_start_prepared)
          AND (p_end_prepared IS NULL OR v.date_prepared < p_end_prepared + 1)
          AND (p_start_needed IS NULL OR v.date_needed >= p_start_needed)
          AND (p_end_needed IS NULL OR v.date_needed < p_end_needed + 1)
          AND (NOT p_approved_only OR (v.status = 'Approved' AND coalesce(v.cancelled_by, '') = ''));
        RETURN NEXT;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM canvass_list v
        WHERE (p_start_prepared IS NULL OR v.date_prepared >= p_start_prepared)
          AND (p_end_prepared IS NULL OR v.date_prepared < p_end_prepared + 1)
          AND (p_start_needed IS NULL OR v.date_needed >= p_start_needed)
          AND (p_end_needed IS NULL OR v.date_needed < p_end_needed + 1)
          AND (NOT p_approved_only OR (v.status = 'Approved' AND coalesce(v.cancelled_by, '') = ''))
        ORDER BY v.date_prepared, v.id;
    END IF;
END
$$;

-- syBa_spCanvassSearchListSignatories: the signatures each canvass's preparer, approver and
-- checker keep in personnel (205); a person not set, not found or without a signature gives NULL.
-- PL/pgSQL, so personnel is looked up when the function runs, not when this file loads.
DROP FUNCTION IF EXISTS syba_spcanvasssearchlistsignatories CASCADE;
CREATE FUNCTION syba_spcanvasssearchlistsignatories(
    OUT id                     integer,
    OUT prepared_by_signature  bytea,
    OUT approved_by_signature  bytea,
    OUT checked_by_signature   bytea)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY
    SELECT c.id, pp.signature_img, pa.signature_img, pc.signature_img
    FROM syba_canvass c
    LEFT JOIN personnel pp ON pp.id = c.prepared_by_id
    LEFT JOIN personnel pa ON pa.id = c.approved_by_id
    LEFT JOIN personnel pc ON pc.id = c.checked_by_id
    ORDER BY c.id;
END
$$;

-- syBa_spCanvassInsertUpdateSingleItem: id 0 inserts, numbers the canvass and returns the new
-- id; any other id updates that canvass. rows_affected is 0 when no canvass has the id.
DROP FUNCTION IF EXISTS syba_spcanvassinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spcanvassinsertupdatesingleitem(
    rsm_ref_id           integer,
    rsm_number           text,
    date_prepared        timestamp,
    date_needed          timestamp,
    department_id        integer,
    warehouse_by_id      integer,
    requested_by_id      integer,
    prepared_by_id       integer,
    approved_by_id       integer,
    checked_by_id        integer,
    post                 boolean,
    cancelled_by         text,
    cancelled_date       timestamp,
    cancelled_remarks    text,
    status               text,
    payment_terms        text,
    purchase_request_id  integer,
    remarks              text,
    disapproved_by_id    integer,
    disapproved_date     timestamp,
    browse_btn_from      text,
    INOUT id             integer,
    user_id              integer,
    OUT rows_affected    integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_canvass AS c (rsm_ref_id, rsm_number, date_prepared, date_needed,
                                       department_id, warehouse_by_id, requested_by_id,
                                       prepared_by_id, approved_by_id, checked_by_id, post,
                                       cancelled_by, cancelled_date, cancelled_remarks, status,
                                       payment_terms, purchase_request_id, remarks,
                                       disapproved_by_id, disapproved_date, browse_btn_from,
                                       user_id)
        VALUES (rsm_ref_id, rsm_number, date_prepared, date_needed,
                department_id, warehouse_by_id, requested_by_id,
                prepared_by_id, approved_by_id, checked_by_id, post,
                cancelled_by, cancelled_date, cancelled_remarks, status,
                payment_terms, purchase_request_id, remarks,
                disapproved_by_id, disapproved_date, browse_btn_from,
                user_id)
        RETURNING c.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE syba_canvass AS c SET number = 'CV-' || lpad(c.id::text, 6, '0') WHERE c.id = id;
    ELSE
        UPDATE syba_canvass AS c
        SET rsm_ref_id = rsm_ref_id, rsm_number = rsm_number, date_prepared = date_prepared,
            date_needed = date_needed, department_id = department_id,
            warehouse_by_id = warehouse_by_id, requested_by_id = requested_by_id,
            prepared_by_id = prepared_by_id, approved_by_id = approved_by_id,
            checked_by_id = checked_by_id, post = post, cancelled_by = cancelled_by,
            cancelled_date = cancelled_date, cancelled_remarks = cancelled_remarks,
            status = status, payment_terms = payment_terms,
            purchase_request_id = purchase_request_id, remarks = remarks,
            disapproved_by_id = disapproved_by_id, disapproved_date = disapproved_date,
            browse_btn_from = browse_btn_from, user_id = user_id
        WHERE c.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spCanvassDeleteSingleItem: deletes the canvass; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spcanvassdeletesingleitem CASCADE;
CREATE FUNCTION syba_spcanvassdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM syba_canvass AS c WHERE c.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns CanvassDetailDB.FillDataRecord reads: the line with its product's code, its unit's
-- name, its canvass's number, dates and preparer and its currency's code, text never NULL.
DROP VIEW IF EXISTS canvass_detail_list CASCADE;
CREATE VIEW canvass_detail_list AS
SELECT x.id, x.canvass_id, coalesce(x.product_name, '') AS product_name,
       optional_lookup_text('syba_product', 'code', x.product_id) AS product_code,
       x.rsm_detail_ref_id, x.product_id, x.quantity,
       coalesce(x.remarks, '') AS remarks, x.unit_id,
       optional_lookup_text('unit', 'name', x.unit_id) AS unit_name, x.currency_id,
       coalesce(cu.code, '') AS currency_code,
       coalesce(c.date_prepared, '0001-01-01'::timestamp) AS date_prepared,
       coalesce(c.date_needed, '0001-01-01'::timestamp) AS date_needed,
       optional_lookup_text('personnel_list', 'name', c.prepared_by_id) AS prepared_by_name,
       coalesce(c.number, '') AS canvass_no
FROM canvass_detail x
LEFT JOIN syba_canvass c ON c.id = x.canvass_id
LEFT JOIN currency cu ON cu.id = x.currency_id;

-- syBa_spCanvassDetailSelectSingleItem: the canvass line with the given id.
DROP FUNCTION IF EXISTS syba_spcanvassdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spcanvassdetailselectsingleitem(id integer)
RETURNS SETOF canvass_detail_list
LANGUAGE sql AS $$
    SELECT * FROM canvass_detail_list v WHERE v.id = $1;
$$;

-- syBa_spCanvassDetailSearchList: the lines of one canvass (0 = every canvass). With
-- record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spcanvassdetailsearchlist CASCADE;
CREATE FUNCTION syba_spcanvassdetailsearchlist(
    INOUT record_count       integer DEFAULT NULL,
    INOUT canvass_id         integer DEFAULT 0,
    OUT id                   integer,
    OUT product_name         text,
    OUT product_code         text,
    OUT rsm_detail_ref_id    integer,
    OUT product_id           integer,
    OUT quantity             numeric,
    OUT remarks              text,
    OUT unit_id              integer,
    OUT unit_name            text,
    OUT currency_id          integer,
    OUT currency_code        text,
    OUT date_prepared        timestamp,
    OUT date_needed          timestamp,
    OUT prepared_by_name     text,
    OUT canvass_no           text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_canvass_id integer := coalesce(canvass_id, 0);
BEGIN
    IF p_count_only THEN
        SELECT count(*)::integer INTO record_count
        FROM canvass_detail_list v
        WHERE (p_canvass_id = 0 OR v.canvass_id = p_canvass_id);
        canvass_id := NULL;
        RETURN NEXT;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.canvass_id, v.id, v.product_name, v.product_code,
               v.rsm_detail_ref_id, v.product_id, v.quantity, v.remarks, v.unit_id, v.unit_name,
               v.currency_id, v.currency_code, v.date_prepared, v.date_needed,
               v.prepared_by_name, v.canvass_no
        FROM canvass_detail_list v
        WHERE (p_canvass_id = 0 OR v.canvass_id = p_canvass_id)
        ORDER BY v.canvass_id, v.id;
    END IF;
END
$$;

-- syBa_spCanvassDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_spcanvassdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spcanvassdetailinsertupdatesingleitem(
    canvass_id         integer,
    rsm_detail_ref_id  integer,
    product_id         integer,
    quantity           numeric,
    product_name       text,
    unit_id            integer,
    currency_id        integer,
    remarks            text,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO canvass_detail AS x (canvass_id, rsm_detail_ref_id, product_id, quantity,
                                         product_name, unit_id, currency_id, remarks, user_id)
        VALUES (canvass_id, rsm_detail_ref_id, product_id, quantity,
                product_name, unit_id, currency_id, remarks, user_id)
        RETURNING x.id INTO id;
    ELSE
        UPDATE canvass_detail AS x
        SET canvass_id = canvass_id, rsm_detail_ref_id = rsm_detail_ref_id,
            product_id = product_id, quantity = quantity, product_name = product_name,
            unit_id = unit_id, currency_id = currency_id, remarks = remarks, user_id = user_id
        WHERE x.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spCanvassDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spcanvassdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spcanvassdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM canvass_detail AS x WHERE x.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns CanvassDetailSupplierDB.FillDataRecord reads: the quote with its supplier's name,
-- its line's product and canvass, its currency's name and amount = price x supplier_quantity,
-- text never NULL.
DROP VIEW IF EXISTS canvass_detail_supplier_list CASCADE;
CREATE VIEW canvass_detail_supplier_list AS
SELECT s.id, s.canvass_detail_id,
       optional_lookup_text('supplier', 'name', s.supplier_id) AS supplier_name, s.supplier_id, s.price,
       coalesce(cu.name, '') AS currency_name, s.currency_id, s.unit_id,
       coalesce(s.remarks, '') AS remarks, s.supplier_selected,
       coalesce(x.product_id, 0) AS product_id, coalesce(x.product_name, '') AS product_name,
       s.supplier_quantity, s.price * s.supplier_quantity AS amount,
       coalesce(x.canvass_id, 0) AS canvass_id
FROM canvass_detail_supplier s
LEFT JOIN canvass_detail x ON x.id = s.canvass_detail_id
LEFT JOIN currency cu ON cu.id = s.currency_id;

-- syBa_spCanvassDetailSupplierSelectSingleItem: the quote with the given id.
DROP FUNCTION IF EXISTS syba_spcanvassdetailsupplierselectsingleitem CASCADE;
CREATE FUNCTION syba_spcanvassdetailsupplierselectsingleitem(id integer)
RETURNS SETOF canvass_detail_supplier_list
LANGUAGE sql AS $$
    SELECT * FROM canvass_detail_supplier_list v WHERE v.id = $1;
$$;

-- syBa_spCanvassDetailSupplierSearchList: the quotes of one canvass and of one of its lines
-- (0 = any). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spcanvassdetailsuppliersearchlist CASCADE;
CREATE FUNCTION syba_spcanvassdetailsuppliersearchlist(
    INOUT record_count       integer DEFAULT NULL,
    INOUT canvass_id         integer DEFAULT 0,
    INOUT canvass_detail_id  integer DEFAULT 0,
    OUT id                   integer,
    OUT supplier_name        text,
    OUT supplier_id          integer,
    OUT price                numeric,
    OUT currency_name        text,
    OUT currency_id          integer,
    OUT unit_id              integer,
    OUT remarks              text,
    OUT supplier_selected    boolean,
    OUT product_id           integer,
    OUT product_name         text,
    OUT supplier_quantity    numeric,
    OUT amount               numeric)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_canvass_id integer := coalesce(canvass_id, 0);
    p_canvass_detail_id integer := coalesce(canvass_detail_id, 0);
BEGIN
    IF p_count_only THEN
        SELECT count(*)::integer INTO record_count
        FROM canvass_detail_supplier_list v
        WHERE (p_canvass_id = 0 OR v.canvass_id = p_canvass_id)
          AND (p_canvass_detail_id = 0 OR v.canvass_detail_id = p_canvass_detail_id);
        canvass_id := NULL;
        canvass_detail_id := NULL;
        RETURN NEXT;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.canvass_id, v.canvass_detail_id, v.id, v.supplier_name,
               v.supplier_id, v.price, v.currency_name, v.currency_id, v.unit_id, v.remarks,
               v.supplier_selected, v.product_id, v.product_name, v.supplier_quantity, v.amount
        FROM canvass_detail_supplier_list v
        WHERE (p_canvass_id = 0 OR v.canvass_id = p_canvass_id)
          AND (p_canvass_detail_id = 0 OR v.canvass_detail_id = p_canvass_detail_id)
        ORDER BY v.canvass_detail_id, v.id;
    END IF;
END
$$;

-- syBa_spCanvassDetailSupplierInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that quote. rows_affected is 0 when no quote has the id.
DROP FUNCTION IF EXISTS syba_spcanvassdetailsupplierinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spcanvassdetailsupplierinsertupdatesingleitem(
    canvass_detail_id  integer,
    supplier_id        integer,
    price              numeric,
    currency_id        integer,
    unit_id            integer,
    remarks            text,
    supplier_quantity  numeric,
    supplier_selected  boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO canvass_detail_supplier AS s (canvass_detail_id, supplier_id, price,
                                                  currency_id, unit_id, remarks,
                                                  supplier_quantity, supplier_selected, user_id)
        VALUES (canvass_detail_id, supplier_id, price, currency_id, unit_id, remarks,
                supplier_quantity, supplier_selected, user_id)
        RETURNING s.id INTO id;
    ELSE
        UPDATE canvass_detail_supplier AS s
        SET canvass_detail_id = canvass_detail_id, supplier_id = supplier_id, price = price,
            currency_id = currency_id, unit_id = unit_id, remarks = remarks,
            supplier_quantity = supplier_quantity, supplier_selected = supplier_selected,
            user_id = user_id
        WHERE s.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spCanvassDetailSupplierDeleteSingleItem: deletes the quote; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spcanvassdetailsupplierdeletesingleitem CASCADE;
CREATE FUNCTION syba_spcanvassdetailsupplierdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM canvass_detail_supplier AS s WHERE s.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spCanvassDetailAliasCodeSelectSingleItem: the alias code with the given id.
DROP FUNCTION IF EXISTS syba_spcanvassdetailaliascodeselectsingleitem CASCADE;
CREATE FUNCTION syba_spcanvassdetailaliascodeselectsingleitem(
    INOUT id                  integer,
    OUT "aliasCode"           text,
    OUT "aliasDescription"    text,
    OUT disable               boolean,
    OUT canvass_id            integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT a.id, coalesce(a.aliascode, ''), coalesce(a.aliasdescription, ''), a.disable,
           a.canvass_id
    FROM canvass_detail_alias_code a
    WHERE a.id = p_id;
END
$$;

-- syBa_spCanvassDetailAliasCodeSearchList: alias codes matching code and description (partial,
-- any case) and id (0 = any). With record_count given, one row whose record_count is the number
-- of matches.
DROP FUNCTION IF EXISTS syba_spcanvassdetailaliascodesearchlist CASCADE;
CREATE FUNCTION syba_spcanvassdetailaliascodesearchlist(
    INOUT record_count        integer DEFAULT NULL,
    INOUT "aliasCode"         text DEFAULT NULL,
    INOUT "aliasDescription"  text DEFAULT NULL,
    INOUT id                  integer DEFAULT 0,
    OUT disable               boolean,
    OUT canvass_id            integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_code text := "aliasCode";
    p_description text := "aliasDescription";
    p_id integer := coalesce(id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::text, NULL::text, NULL::integer, NULL::boolean,
               NULL::integer
        FROM canvass_detail_alias_code a
        WHERE (p_code IS NULL OR a.aliascode ILIKE '%' || p_code || '%')
          AND (p_description IS NULL OR a.aliasdescription ILIKE '%' || p_description || '%')
          AND (p_id = 0 OR a.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, coalesce(a.aliascode, ''), coalesce(a.aliasdescription, ''), a.id,
               a.disable, a.canvass_id
        FROM canvass_detail_alias_code a
        WHERE (p_code IS NULL OR a.aliascode ILIKE '%' || p_code || '%')
          AND (p_description IS NULL OR a.aliasdescription ILIKE '%' || p_description || '%')
          AND (p_id = 0 OR a.id = p_id)
        ORDER BY a.aliascode, a.id;
    END IF;
END
$$;

-- syBa_spCanvassDetailAliasCodeInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that alias code. rows_affected is 0 when no alias code has the id.
DROP FUNCTION IF EXISTS syba_spcanvassdetailaliascodeinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spcanvassdetailaliascodeinsertupdatesingleitem(
    "aliasCode"         text,
    "aliasDescription"  text,
    canvass_id          integer,
    INOUT id            integer,
    user_id             integer,
    OUT rows_affected   integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO canvass_detail_alias_code AS a (aliascode, aliasdescription, canvass_id, user_id)
        VALUES ("aliasCode", "aliasDescription", canvass_id, user_id)
        RETURNING a.id INTO id;
    ELSE
        UPDATE canvass_detail_alias_code AS a
        SET aliascode = "aliasCode", aliasdescription = "aliasDescription",
            canvass_id = canvass_id, user_id = user_id
        WHERE a.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spCanvassDetailAliasCodeDeleteSingleItem: deletes the alias code; rows_affected is 0 for
-- an unknown id.
DROP FUNCTION IF EXISTS syba_spcanvassdetailaliascodedeletesingleitem CASCADE;
CREATE FUNCTION syba_spcanvassdetailaliascodedeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM canvass_detail_alias_code AS a WHERE a.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
