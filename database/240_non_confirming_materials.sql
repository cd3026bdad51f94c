-- Non-conforming materials reports (NonConfirmingMaterialsDB) and their lines
-- (NonConfirmingMaterialsDetailDB). NonConfirmingMaterialsDB sends no number: a new report is
-- numbered NCM-000001, NCM-000002, ... by its id. The people are personnel (205); the supplier's
-- name is read from the supplier table when another file has made it. A line shows the
-- receiving and purchase order numbers of its report and its product's code and name (206).

CREATE TABLE IF NOT EXISTS non_confirming_materials (
    id                 serial PRIMARY KEY,
    number             text,
    date               timestamp,
    prepared_by_id     integer NOT NULL DEFAULT 0,
    checked_by_id      integer NOT NULL DEFAULT 0,
    approved_by_id     integer NOT NULL DEFAULT 0,
    disapproved_by_id  integer NOT NULL DEFAULT 0,
    disapproved_date   timestamp,
    browse_from        text,
    supplier_id        integer NOT NULL DEFAULT 0,
    receiving_no       text,
    purchase_order_no  text,
    remarks            text,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    post               boolean NOT NULL DEFAULT false,
    disposed_by_id     integer NOT NULL DEFAULT 0,
    disposed_date      timestamp,
    disposed_remarks   text,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS non_confirming_materials_detail (
    id                   serial PRIMARY KEY,
    ncm_id               integer NOT NULL DEFAULT 0,
    product_id           integer NOT NULL DEFAULT 0,
    batch_quantity       numeric NOT NULL DEFAULT 0,
    used_quantity        numeric NOT NULL DEFAULT 0,
    unused_quantity      numeric NOT NULL DEFAULT 0,
    inventory_unit       text,
    receiving_detail_id  integer NOT NULL DEFAULT 0,
    remarks              text,
    disable              boolean NOT NULL DEFAULT false,
    user_id              integer NOT NULL DEFAULT 0
);

-- The columns NonConfirmingMaterialsDB.FillDataRecord reads.
DROP VIEW IF EXISTS non_confirming_materials_list CASCADE;
CREATE VIEW non_confirming_materials_list AS
SELECT n.id,
       coalesce(n.number, '') AS number,
       coalesce(n.date, TIMESTAMP '0001-01-01') AS date,
       n.prepared_by_id,
       n.checked_by_id,
       n.approved_by_id,
       n.disapproved_by_id,
       n.disapproved_date,
       coalesce(n.browse_from, '') AS browse_from,
       n.supplier_id,
       coalesce(n.receiving_no, '') AS receiving_no,
       coalesce(n.purchase_order_no, '') AS purchase_order_no,
       coalesce(n.remarks, '') AS remarks,
       n.cancelled_by,
       n.cancelled_date,
       n.cancelled_remarks,
       n.post,
       n.disable,
       n.disposed_by_id,
       n.disposed_date,
       n.disposed_remarks,
       optional_lookup_text('supplier', 'name', n.supplier_id) AS supplier_name,
       optional_lookup_text('personnel_list', 'name', n.prepared_by_id) AS prepared_by_name,
       optional_lookup_text('personnel_list', 'name', n.checked_by_id) AS checked_by_name,
       optional_lookup_text('personnel_list', 'name', n.approved_by_id) AS approved_by_name,
       optional_lookup_text('personnel_list', 'name', n.disapproved_by_id) AS disapproved_by_name
FROM non_confirming_materials n;

-- syBa_spNonConfirmingMaterialsSelectSingleItem: the report with the given id.
DROP FUNCTION IF EXISTS syba_spnonconfirmingmaterialsselectsingleitem CASCADE;
CREATE FUNCTION syba_spnonconfirmingmaterialsselectsingleitem(
    INOUT id                 integer,
    OUT number               text,
    OUT date                 timestamp,
    OUT prepared_by_id       integer,
    OUT checked_by_id        integer,
    OUT approved_by_id       integer,
    OUT disapproved_by_id    integer,
    OUT disapproved_date     timestamp,
    OUT browse_from          text,
    OUT supplier_id          integer,
    OUT receiving_no         text,
    OUT purchase_order_no    text,
    OUT remarks              text,
    OUT cancelled_by         text,
    OUT cancelled_date       timestamp,
    OUT cancelled_remarks    text,
    OUT post                 boolean,
    OUT disable              boolean,
    OUT disposed_by_id       integer,
    OUT disposed_date        timestamp,
    OUT disposed_remarks     text,
    OUT supplier_name        text,
    OUT prepared_by_name     text,
    OUT checked_by_name      text,
    OUT approved_by_name     text,
    OUT disapproved_by_name  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM non_confirming_materials_list v WHERE v.id = p_id;
END
$$;

-- syBa_spNonConfirmingMaterialsSearchList: reports dated from start_date to end_date (days, both
-- ends included; left out = open), newest first. With record_count given, one row whose
-- record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spnonconfirmingmaterialssearchlist CASCADE;
CREATE FUNCTION syba_spnonconfirmingmaterialssearchlist(
    INOUT record_count       integer DEFAULT NULL,
    start_date               timestamp DEFAULT NULL,
    end_date                 timestamp DEFAULT NULL,
    OUT id                   integer,
    OUT number               text,
    OUT date                 timestamp,
    OUT prepared_by_id       integer,
    OUT checked_by_id        integer,
    OUT approved_by_id       integer,
    OUT disapproved_by_id    integer,
    OUT disapproved_date     timestamp,
    OUT browse_from          text,
    OUT supplier_id          integer,
    OUT receiving_no         text,
    OUT purchase_order_no    text,
    OUT remarks              text,
    OUT cancelled_by         text,
    OUT cancelled_date       timestamp,
    OUT cancelled_remarks    text,
    OUT post                 boolean,
    OUT disable              boolean,
    OUT disposed_by_id       integer,
    OUT disposed_date        timestamp,
    OUT disposed_remarks     text,
    OUT supplier_name        text,
    OUT prepared_by_name     text,
    OUT checked_by_name      text,
    OUT approved_by_name     text,
    OUT disapproved_by_name  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::text, NULL::timestamp, NULL::integer,
               NULL::integer, NULL::integer, NULL::integer, NULL::timestamp, NULL::text,
               NULL::integer, NULL::text, NULL::text, NULL::text, NULL::text, NULL::timestamp,
               NULL::text, NULL::boolean, NULL::boolean, NULL::integer, NULL::timestamp,
               NULL::text, NULL::text, NULL::text, NULL::text, NULL::text, NULL::text
        FROM non_confirming_materials n
        WHERE (p_start IS NULL OR n.date >= p_start)
          AND (p_end IS NULL OR n.date < p_end + 1);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM non_confirming_materials_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spNonConfirmingMaterialsInsertUpdateSingleItem: id 0 inserts, numbers the report and
-- returns the new id; any other id updates that report (its number stays). rows_affected is 0
-- when no report has the id.
DROP FUNCTION IF EXISTS syba_spnonconfirmingmaterialsinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spnonconfirmingmaterialsinsertupdatesingleitem(
    date               timestamp,
    prepared_by_id     integer,
    checked_by_id      integer,
    approved_by_id     integer,
    disapproved_by_id  integer,
    disapproved_date   timestamp,
    browse_from        text,
    supplier_id        integer,
    receiving_no       text,
    purchase_order_no  text,
    remarks            text,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    post               boolean,
    disposed_by_id     integer,
    disposed_date      timestamp,
    disposed_remarks   text,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO non_confirming_materials AS t (date, prepared_by_id, checked_by_id,
                                                   approved_by_id, disapproved_by_id,
                                                   disapproved_date, browse_from, supplier_id,
                                                   receiving_no, purchase_order_no, remarks,
                                                   cancelled_by, cancelled_date,
                                                   cancelled_remarks, post, disposed_by_id,
                                                   disposed_date, disposed_remarks, user_id)
        VALUES (date, prepared_by_id, checked_by_id, approved_by_id, disapproved_by_id,
                disapproved_date, browse_from, supplier_id, receiving_no, purchase_order_no,
                remarks, cancelled_by, cancelled_date, cancelled_remarks, post, disposed_by_id,
                disposed_date, disposed_remarks, user_id)
        RETURNING t.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE non_confirming_materials AS t SET number = 'NCM-' || lpad(id::text, 6, '0')
        WHERE t.id = id;
    ELSE
        UPDATE non_confirming_materials AS t
        SET date = date, prepared_by_id = prepared_by_id, checked_by_id = checked_by_id,
            approved_by_id = approved_by_id, disapproved_by_id = disapproved_by_id,
            disapproved_date = disapproved_date, browse_from = browse_from,
            supplier_id = supplier_id, receiving_no = receiving_no,
            purchase_order_no = purchase_order_no, remarks = remarks,
            cancelled_by = cancelled_by, cancelled_date = cancelled_date,
            cancelled_remarks = cancelled_remarks, post = post,
            disposed_by_id = disposed_by_id, disposed_date = disposed_date,
            disposed_remarks = disposed_remarks, user_id = user_id
        WHERE t.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spNonConfirmingMaterialsDeleteSingleItem: deletes the report; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spnonconfirmingmaterialsdeletesingleitem CASCADE;
CREATE FUNCTION syba_spnonconfirmingmaterialsdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM non_confirming_materials AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns NonConfirmingMaterialsDetailDB.FillDataRecord reads.
DROP VIEW IF EXISTS non_confirming_materials_detail_list CASCADE;
CREATE VIEW non_confirming_materials_detail_list AS
SELECT d.id,
       d.ncm_id,
       d.product_id,
       d.batch_quantity,
       d.used_quantity,
       d.unused_quantity,
       coalesce(d.inventory_unit, '') AS inventory_unit,
       coalesce(d.remarks, '') AS remarks,
       d.receiving_detail_id,
       d.disable,
       p.code AS item_code,
       p.name AS item_name,
       coalesce(n.receiving_no, '') AS receiving_no,
       coalesce(n.purchase_order_no, '') AS purchase_order_no,
       p.code || ' - ' || p.name AS product_name_with_code
FROM non_confirming_materials_detail d
CROSS JOIN LATERAL product_lookup(d.product_id) p
LEFT JOIN non_confirming_materials n ON n.id = d.ncm_id;

-- syBa_spNonConfirmingMaterialsDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_spnonconfirmingmaterialsdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spnonconfirmingmaterialsdetailselectsingleitem(
    INOUT id                    integer,
    OUT ncm_id                  integer,
    OUT product_id              integer,
    OUT batch_quantity          numeric,
    OUT used_quantity           numeric,
    OUT unused_quantity         numeric,
    OUT inventory_unit          text,
    OUT remarks                 text,
    OUT receiving_detail_id     integer,
    OUT disable                 boolean,
    OUT item_code               text,
    OUT item_name               text,
    OUT receiving_no            text,
    OUT purchase_order_no       text,
    OUT product_name_with_code  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM non_confirming_materials_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spNonConfirmingMaterialsDetailSearchList: the lines of the report (0 = any). With
-- record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spnonconfirmingmaterialsdetailsearchlist CASCADE;
CREATE FUNCTION syba_spnonconfirmingmaterialsdetailsearchlist(
    INOUT record_count          integer DEFAULT NULL,
    INOUT ncm_id                integer DEFAULT 0,
    OUT id                      integer,
    OUT product_id              integer,
    OUT batch_quantity          numeric,
    OUT used_quantity           numeric,
    OUT unused_quantity         numeric,
    OUT inventory_unit          text,
    OUT remarks                 text,
    OUT receiving_detail_id     integer,
    OUT disable                 boolean,
    OUT item_code               text,
    OUT item_name               text,
    OUT receiving_no            text,
    OUT purchase_order_no       text,
    OUT product_name_with_code  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_ncm_id integer := coalesce(ncm_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::numeric,
               NULL::numeric, NULL::numeric, NULL::text, NULL::text, NULL::integer,
               NULL::boolean, NULL::text, NULL::text, NULL::text, NULL::text, NULL::text
        FROM non_confirming_materials_detail d
        WHERE (p_ncm_id = 0 OR d.ncm_id = p_ncm_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.ncm_id, v.id, v.product_id, v.batch_quantity, v.used_quantity,
               v.unused_quantity, v.inventory_unit, v.remarks, v.receiving_detail_id, v.disable,
               v.item_code, v.item_name, v.receiving_no, v.purchase_order_no,
               v.product_name_with_code
        FROM non_confirming_materials_detail_list v
        WHERE (p_ncm_id = 0 OR v.ncm_id = p_ncm_id)
        ORDER BY v.ncm_id, v.id;
    END IF;
END
$$;

-- syBa_spNonConfirmingMaterialsDetailInsertUpdateSingleItem: id 0 inserts and returns the new
-- id; any other id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_spnonconfirmingmaterialsdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spnonconfirmingmaterialsdetailinsertupdatesingleitem(
    ncm_id               integer,
    product_id           integer,
    batch_quantity       numeric,
    used_quantity        numeric,
    unused_quantity      numeric,
    inventory_unit       text,
    receiving_detail_id  integer,
    remarks              text,
    INOUT id             integer,
    user_id              integer,
    OUT rows_affected    integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO non_confirming_materials_detail AS t (ncm_id, product_id, batch_quantity,
                                                          used_quantity, unused_quantity,
                                                          inventory_unit, receiving_detail_id,
                                                          remarks, user_id)
        VALUES (ncm_id, product_id, batch_quantity, used_quantity, unused_quantity,
                inventory_unit, receiving_detail_id, remarks, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE non_confirming_materials_detail AS t
        SET ncm_id = ncm_id, product_id = product_id, batch_quantity = batch_quantity,
            used_quantity = used_quantity, unused_quantity = unused_quantity,
            inventory_unit = inventory_unit, receiving_detail_id = receiving_detail_id,
            remarks = remarks, user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spNonConfirmingMaterialsDetailDeleteSingleItem: deletes the line; rows_affected is 0 for
-- an unknown id.
DROP FUNCTION IF EXISTS syba_spnonconfirmingmaterialsdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spnonconfirmingmaterialsdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM non_confirming_materials_detail AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
