-- Provisions for supplies and materials (ProvisionForSuppliesAndMaterialsDB) and their lines
-- (ProvisionForSuppliesAndMaterialsDetailDB). The header table keeps the name the DAL's own SQL
-- text uses (UPDATE syBa_ProvisionForSuppliesAndMaterials SET is_reprinted = 1 ...), so
-- is_reprinted is a smallint. A new provision gets its number (PSM-000001, ...) from its id. The
-- department comes from 050_department.sql, people from 205_personnel.sql, products from
-- 305_product.sql, units from 603_unit.sql; the purchase requests made from a provision name its
-- number as their rsm_psm_no (440_purchase_request.sql), and their orders and receiving reports
-- follow from them (320_purchase_order.sql, 420_receiving.sql).

CREATE TABLE IF NOT EXISTS syba_provisionforsuppliesandmaterials (
    id                 serial PRIMARY KEY,
    number             text,
    date               timestamp,
    date_needed        timestamp,
    department_id      integer NOT NULL DEFAULT 0,
    is_confirmation    boolean NOT NULL DEFAULT false,
    prepared_by_id     integer NOT NULL DEFAULT 0,
    reviewed_by_id     integer NOT NULL DEFAULT 0,
    post               boolean NOT NULL DEFAULT false,
    remarks            text,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    is_reprinted       smallint NOT NULL DEFAULT 0,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS provision_for_supplies_and_materials_detail (
    id            serial PRIMARY KEY,
    psm_id        integer NOT NULL DEFAULT 0,
    product_id    integer NOT NULL DEFAULT 0,
    quantity      numeric NOT NULL DEFAULT 0,
    unit_id       integer NOT NULL DEFAULT 0,
    remarks       text,
    product_name  text,
    disable       boolean NOT NULL DEFAULT false,
    user_id       integer NOT NULL DEFAULT 0
);

-- The columns ProvisionForSuppliesAndMaterialsDB.FillDataRecord reads, text it reads unchecked
-- never NULL; pr_no, po_no and rr_no list the numbers of the requests made from the provision and
-- of their orders and receiving reports.
DROP VIEW IF EXISTS provision_for_supplies_and_materials_list CASCADE;
CREATE VIEW provision_for_supplies_and_materials_list AS
SELECT s.id, coalesce(s.number, '') AS number, s.date, s.date_needed, s.department_id,
       s.is_confirmation, s.prepared_by_id, s.reviewed_by_id, coalesce(s.remarks, '') AS remarks,
       s.cancelled_by, s.cancelled_date, s.cancelled_remarks, s.is_reprinted <> 0 AS is_reprinted,
       s.post, s.disable, coalesce(d.name, '') AS department_by_name,
       concat_ws(' ', nullif(pp.first_name, ''), nullif(pp.middle_name, ''), nullif(pp.last_name, '')) AS prepared_by_name,
       concat_ws(' ', nullif(rp.first_name, ''), nullif(rp.middle_name, ''), nullif(rp.last_name, '')) AS reviewed_by_name,
       coalesce((SELECT string_agg(pr.number, ', ' ORDER BY pr.id)
                 FROM syba_purchaserequest pr
                 WHERE pr.rsm_psm_no = s.number), '') AS pr_no,
       coalesce((SELECT string_agg(po.number, ', ' ORDER BY po.id)
                 FROM syba_purchaseorder po
                 JOIN syba_purchaserequest pr ON pr.id = po.purchase_request_id
                 WHERE pr.rsm_psm_no = s.number), '') AS po_no,
       coalesce((SELECT string_agg(r.number, ', ' ORDER BY r.id)
                 FROM syba_receiving r
                 JOIN syba_purchaseorder po ON po.id = r.purchase_order_id
                 JOIN syba_purchaserequest pr ON pr.id = po.purchase_request_id
                 WHERE pr.rsm_psm_no = s.number), '') AS rr_no
FROM syba_provisionforsuppliesandmaterials s
LEFT JOIN department d ON d.id = s.department_id
LEFT JOIN personnel pp ON pp.id = s.prepared_by_id
LEFT JOIN personnel rp ON rp.id = s.reviewed_by_id;

-- syBa_spProvisionForSuppliesAndMaterialsSelectSingleItem: the provision with the given id.
DROP FUNCTION IF EXISTS syba_spprovisionforsuppliesandmaterialsselectsingleitem CASCADE;
CREATE FUNCTION syba_spprovisionforsuppliesandmaterialsselectsingleitem(
    INOUT id                integer,
    OUT number              text,
    OUT date                timestamp,
    OUT date_needed         timestamp,
    OUT department_id       integer,
    OUT is_confirmation     boolean,
    OUT prepared_by_id      integer,
    OUT reviewed_by_id      integer,
    OUT remarks             text,
    OUT cancelled_by        text,
    OUT cancelled_date      timestamp,
    OUT cancelled_remarks   text,
    OUT is_reprinted        boolean,
    OUT post                boolean,
    OUT disable             boolean,
    OUT department_by_name  text,
    OUT prepared_by_name    text,
    OUT reviewed_by_name    text,
    OUT pr_no               text,
    OUT po_no               text,
    OUT rr_no               text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM provision_for_supplies_and_materials_list v WHERE v.id = p_id;
END
$$;

-- syBa_spProvisionForSuppliesAndMaterialsSearchList: provisions dated from start_date to end_date
-- (days, both ends included; a bound left out or NULL = open). With record_count given, one row
-- whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spprovisionforsuppliesandmaterialssearchlist CASCADE;
CREATE FUNCTION syba_spprovisionforsuppliesandmaterialssearchlist(
    INOUT record_count      integer DEFAULT NULL,
    start_date              timestamp DEFAULT NULL,
    end_date                timestamp DEFAULT NULL,
    OUT id                  integer,
    OUT number              text,
    OUT date                timestamp,
    OUT date_needed         timestamp,
    OUT department_id       integer,
    OUT is_confirmation     boolean,
    OUT prepared_by_id      integer,
    OUT reviewed_by_id      integer,
    OUT remarks             text,
    OUT cancelled_by        text,
    OUT cancelled_date      timestamp,
    OUT cancelled_remarks   text,
    OUT is_reprinted        boolean,
    OUT post                boolean,
    OUT disable             boolean,
    OUT department_by_name  text,
    OUT prepared_by_name    text,
    OUT reviewed_by_name    text,
    OUT pr_no               text,
    OUT po_no               text,
    OUT rr_no               text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::text, NULL::timestamp, NULL::timestamp,
               NULL::integer, NULL::boolean, NULL::integer, NULL::integer, NULL::text,
               NULL::text, NULL::timestamp, NULL::text, NULL::boolean, NULL::boolean,
               NULL::boolean, NULL::text, NULL::text, NULL::text, NULL::text, NULL::text,
               NULL::text
        FROM syba_provisionforsuppliesandmaterials s
        WHERE (p_start IS NULL OR s.date >= p_start)
          AND (p_end IS NULL OR s.date < p_end + 1);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM provision_for_supplies_and_materials_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
        ORDER BY v.date, v.id;
    END IF;
END
$$;

-- syBa_spProvisionForSuppliesAndMaterialsInsertUpdateSingleItem: id 0 inserts and numbers the
-- provision (PSM-000001 ...); any other id updates that provision. rows_affected is 0 when no
-- provision has the id.
DROP FUNCTION IF EXISTS syba_spprovisionforsuppliesandmaterialsinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spprovisionforsuppliesandmaterialsinsertupdatesingleitem(
    date               timestamp,
    date_needed        timestamp,
    department_id      integer,
    is_confirmation    boolean,
    prepared_by_id     integer,
    reviewed_by_id     integer,
    post               boolean,
    remarks            text,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    is_reprinted       boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE
    p_reprinted smallint := CASE WHEN is_reprinted THEN 1 ELSE 0 END;
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_provisionforsuppliesandmaterials AS s (
            date, date_needed, department_id, is_confirmation, prepared_by_id, reviewed_by_id,
            post, remarks, cancelled_by, cancelled_date, cancelled_remarks, is_reprinted, user_id)
        VALUES (date, date_needed, department_id, is_confirmation, prepared_by_id,
                reviewed_by_id, post, remarks, cancelled_by, cancelled_date, cancelled_remarks,
                p_reprinted, user_id)
        RETURNING s.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE syba_provisionforsuppliesandmaterials AS s SET number = 'PSM-' || lpad(id::text, 6, '0')
        WHERE s.id = id;
    ELSE
        UPDATE syba_provisionforsuppliesandmaterials AS s
        SET date = date, date_needed = date_needed, department_id = department_id,
            is_confirmation = is_confirmation, prepared_by_id = prepared_by_id,
            reviewed_by_id = reviewed_by_id, post = post, remarks = remarks,
            cancelled_by = cancelled_by, cancelled_date = cancelled_date,
            cancelled_remarks = cancelled_remarks, is_reprinted = p_reprinted, user_id = user_id
        WHERE s.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spProvisionForSuppliesAndMaterialsDeleteSingleItem: deletes the provision and its lines;
-- rows_affected counts the provision (0 for an unknown id).
DROP FUNCTION IF EXISTS syba_spprovisionforsuppliesandmaterialsdeletesingleitem CASCADE;
CREATE FUNCTION syba_spprovisionforsuppliesandmaterialsdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM syba_provisionforsuppliesandmaterials AS s WHERE s.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
    DELETE FROM provision_for_supplies_and_materials_detail AS d WHERE d.psm_id = id;
END
$$;

-- The columns ProvisionForSuppliesAndMaterialsDetailDB.FillDataRecord reads:
-- product_name_condition is the name the line was saved with, else the product's name.
DROP VIEW IF EXISTS provision_for_supplies_and_materials_detail_list CASCADE;
CREATE VIEW provision_for_supplies_and_materials_detail_list AS
SELECT d.id, d.psm_id, d.product_id, d.quantity, d.unit_id, coalesce(d.remarks, '') AS remarks,
       d.disable, coalesce(nullif(d.product_name, ''), p.name, '') AS product_name_condition,
       coalesce(p.code, '') AS product_code, coalesce(u.name, '') AS unit_name
FROM provision_for_supplies_and_materials_detail d
LEFT JOIN syba_product p ON p.id = d.product_id
LEFT JOIN unit u ON u.id = d.unit_id;

-- syBa_spProvisionForSuppliesAndMaterialsDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_spprovisionforsuppliesandmaterialsdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spprovisionforsuppliesandmaterialsdetailselectsingleitem(
    INOUT id                    integer,
    OUT psm_id                  integer,
    OUT product_id              integer,
    OUT quantity                numeric,
    OUT unit_id                 integer,
    OUT remarks                 text,
    OUT disable                 boolean,
    OUT product_name_condition  text,
    OUT product_code            text,
    OUT unit_name               text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM provision_for_supplies_and_materials_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spProvisionForSuppliesAndMaterialsDetailSearchList: the lines of psm_id (0 = any). With
-- record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spprovisionforsuppliesandmaterialsdetailsearchlist CASCADE;
CREATE FUNCTION syba_spprovisionforsuppliesandmaterialsdetailsearchlist(
    INOUT record_count          integer DEFAULT NULL,
    INOUT psm_id                integer DEFAULT 0,
    OUT id                      integer,
    OUT product_id              integer,
    OUT quantity                numeric,
    OUT unit_id                 integer,
    OUT remarks                 text,
    OUT disable                 boolean,
    OUT product_name_condition  text,
    OUT product_code            text,
    OUT unit_name               text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_psm_id integer := coalesce(psm_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::numeric,
               NULL::integer, NULL::text, NULL::boolean, NULL::text, NULL::text, NULL::text
        FROM provision_for_supplies_and_materials_detail d
        WHERE (p_psm_id = 0 OR d.psm_id = p_psm_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.psm_id, v.id, v.product_id, v.quantity, v.unit_id, v.remarks,
               v.disable, v.product_name_condition, v.product_code, v.unit_name
        FROM provision_for_supplies_and_materials_detail_list v
        WHERE (p_psm_id = 0 OR v.psm_id = p_psm_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spProvisionForSuppliesAndMaterialsDetailInsertUpdateSingleItem: id 0 inserts and returns
-- the new id; any other id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_spprovisionforsuppliesandmaterialsdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spprovisionforsuppliesandmaterialsdetailinsertupdatesingleitem(
    psm_id             integer,
    product_id         integer,
    quantity           numeric,
    unit_id            integer,
    remarks            text,
    product_name       text,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO provision_for_supplies_and_materials_detail AS d (
            psm_id, product_id, quantity, unit_id, remarks, product_name, user_id)
        VALUES (psm_id, product_id, quantity, unit_id, remarks, product_name, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE provision_for_supplies_and_materials_detail AS d
        SET psm_id = psm_id, product_id = product_id, quantity = quantity, unit_id = unit_id,
            remarks = remarks, product_name = product_name, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spProvisionForSuppliesAndMaterialsDetailDeleteSingleItem: deletes the line;
-- rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spprovisionforsuppliesandmaterialsdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spprovisionforsuppliesandmaterialsdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM provision_for_supplies_and_materials_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
