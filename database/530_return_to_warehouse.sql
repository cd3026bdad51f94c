-- Returns to warehouse of issued items (ReturnToWarehouseDB) and their items
-- (ReturnToWarehouseDetailDB). Issuances, people and products live in tables outside these files:
-- their numbers and names are returned empty.

CREATE TABLE IF NOT EXISTS return_to_warehouse (
    id                 serial PRIMARY KEY,
    date               timestamp NOT NULL DEFAULT localtimestamp,
    number             text,
    issuance_id        integer NOT NULL DEFAULT 0,
    prepared_by_id     integer NOT NULL DEFAULT 0,
    return_by_id       integer NOT NULL DEFAULT 0,
    checked_by_id      integer NOT NULL DEFAULT 0,
    received_by_id     integer NOT NULL DEFAULT 0,
    remarks            text,
    post               boolean NOT NULL DEFAULT false,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS return_to_warehouse_detail (
    id                      serial PRIMARY KEY,
    return_to_warehouse_id  integer NOT NULL DEFAULT 0,
    issuance_detail_id      integer NOT NULL DEFAULT 0,
    product_id              integer NOT NULL DEFAULT 0,
    quantity                numeric NOT NULL DEFAULT 0,
    remarks                 text,
    disable                 boolean NOT NULL DEFAULT false,
    user_id                 integer NOT NULL DEFAULT 0
);

-- The columns ReturnToWarehouseDB.FillDataRecord reads.
DROP VIEW IF EXISTS return_to_warehouse_list CASCADE;
CREATE VIEW return_to_warehouse_list AS
SELECT r.id, r.date, coalesce(r.number, '') AS number, r.issuance_id, r.prepared_by_id,
       r.return_by_id, r.checked_by_id, r.received_by_id, coalesce(r.remarks, '') AS remarks,
       r.post, r.disable, ''::text AS issuance_no, ''::text AS prepared_by_name,
       ''::text AS return_by_name, ''::text AS checked_by_name,
       r.cancelled_by, r.cancelled_date, r.cancelled_remarks
FROM return_to_warehouse r;

-- syBa_spReturnToWarehouseSelectSingleItem: the return with the given id.
DROP FUNCTION IF EXISTS syba_spreturntowarehouseselectsingleitem CASCADE;
CREATE FUNCTION syba_spreturntowarehouseselectsingleitem(
    INOUT id               integer,
    OUT date               timestamp,
    OUT number             text,
    OUT issuance_id        integer,
    OUT prepared_by_id     integer,
    OUT return_by_id       integer,
    OUT checked_by_id      integer,
    OUT received_by_id     integer,
    OUT remarks            text,
    OUT post               boolean,
    OUT disable            boolean,
    OUT issuance_no        text,
    OUT prepared_by_name   text,
    OUT return_by_name     text,
    OUT checked_by_name    text,
    OUT cancelled_by       text,
    OUT cancelled_date     timestamp,
    OUT cancelled_remarks  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM return_to_warehouse_list v WHERE v.id = p_id;
END
$$;

-- syBa_spReturnToWarehouseSearchList: returns dated from start_date to end_date (either left out
-- = open), newest first. With record_count given, one row whose record_count is the number of
-- them.
DROP FUNCTION IF EXISTS syba_spreturntowarehousesearchlist CASCADE;
CREATE FUNCTION syba_spreturntowarehousesearchlist(
    INOUT record_count     integer DEFAULT NULL,
    start_date             timestamp DEFAULT NULL,
    end_date               timestamp DEFAULT NULL,
    OUT id                 integer,
    OUT date               timestamp,
    OUT number             text,
    OUT issuance_id        integer,
    OUT prepared_by_id     integer,
    OUT return_by_id       integer,
    OUT checked_by_id      integer,
    OUT received_by_id     integer,
    OUT remarks            text,
    OUT post               boolean,
    OUT disable            boolean,
    OUT issuance_no        text,
    OUT prepared_by_name   text,
    OUT return_by_name     text,
    OUT checked_by_name    text,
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
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::text, NULL::integer,
               NULL::integer, NULL::integer, NULL::integer, NULL::integer, NULL::text,
               NULL::boolean, NULL::boolean, NULL::text, NULL::text, NULL::text, NULL::text,
               NULL::text, NULL::timestamp, NULL::text
        FROM return_to_warehouse_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM return_to_warehouse_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spReturnToWarehouseInsertUpdateSingleItem: id 0 inserts, dated now and numbered
-- (RTW-000123), and returns the new id; any other id updates that return. rows_affected is 0 when
-- no return has the id.
DROP FUNCTION IF EXISTS syba_spreturntowarehouseinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spreturntowarehouseinsertupdatesingleitem(
    issuance_id        integer,
    prepared_by_id     integer,
    return_by_id       integer,
    checked_by_id      integer,
    received_by_id     integer,
    remarks            text,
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
        INSERT INTO return_to_warehouse AS r (issuance_id, prepared_by_id, return_by_id,
                                              checked_by_id, received_by_id, remarks, post,
                                              cancelled_by, cancelled_date, cancelled_remarks,
                                              user_id)
        VALUES (issuance_id, prepared_by_id, return_by_id, checked_by_id, received_by_id, remarks,
                post, cancelled_by, cancelled_date, cancelled_remarks, user_id)
        RETURNING r.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE return_to_warehouse AS r SET number = 'RTW-' || lpad(id::text, 6, '0')
        WHERE r.id = id;
    ELSE
        UPDATE return_to_warehouse AS r
        SET issuance_id = issuance_id, prepared_by_id = prepared_by_id,
            return_by_id = return_by_id, checked_by_id = checked_by_id,
            received_by_id = received_by_id, remarks = remarks, post = post,
            cancelled_by = cancelled_by, cancelled_date = cancelled_date,
            cancelled_remarks = cancelled_remarks, user_id = user_id
        WHERE r.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spReturnToWarehouseDeleteSingleItem: deletes the return; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_spreturntowarehousedeletesingleitem CASCADE;
CREATE FUNCTION syba_spreturntowarehousedeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM return_to_warehouse AS r WHERE r.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns ReturnToWarehouseDetailDB.FillDataRecord reads; issued_quantity is the quantity of
-- the issuance line (220_issuance.sql) the item returns.
DROP VIEW IF EXISTS return_to_warehouse_detail_list CASCADE;
CREATE VIEW return_to_warehouse_detail_list AS
SELECT d.id, d.return_to_warehouse_id, d.issuance_detail_id, d.product_id, d.quantity,
       coalesce(d.remarks, '') AS remarks, d.disable,
       ''::text AS product_code, ''::text AS product_name, ''::text AS unit_name,
       ''::text AS issuance_no, ''::text AS po_no, ''::text AS rr_no,
       coalesce((SELECT i.quantity FROM issuance_detail i WHERE i.id = d.issuance_detail_id), 0)
           AS issued_quantity
FROM return_to_warehouse_detail d;

-- syBa_spReturnToWarehouseDetailSelectSingleItem: the item with the given id.
DROP FUNCTION IF EXISTS syba_spreturntowarehousedetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spreturntowarehousedetailselectsingleitem(
    INOUT id                    integer,
    OUT return_to_warehouse_id  integer,
    OUT issuance_detail_id      integer,
    OUT product_id              integer,
    OUT quantity                numeric,
    OUT remarks                 text,
    OUT disable                 boolean,
    OUT product_code            text,
    OUT product_name            text,
    OUT unit_name               text,
    OUT issuance_no             text,
    OUT po_no                   text,
    OUT rr_no                   text,
    OUT issued_quantity         numeric)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM return_to_warehouse_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spReturnToWarehouseDetailSearchList: items matching the return, product and id (0 = any).
-- With record_count given, one row whose record_count is the number of them.
DROP FUNCTION IF EXISTS syba_spreturntowarehousedetailsearchlist CASCADE;
CREATE FUNCTION syba_spreturntowarehousedetailsearchlist(
    INOUT record_count            integer DEFAULT NULL,
    INOUT return_to_warehouse_id  integer DEFAULT 0,
    INOUT product_id              integer DEFAULT 0,
    INOUT id                      integer DEFAULT 0,
    OUT issuance_detail_id        integer,
    OUT quantity                  numeric,
    OUT remarks                   text,
    OUT disable                   boolean,
    OUT product_code              text,
    OUT product_name              text,
    OUT unit_name                 text,
    OUT issuance_no               text,
    OUT po_no                     text,
    OUT rr_no                     text,
    OUT issued_quantity           numeric)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_rtw_id integer := coalesce(return_to_warehouse_id, 0);
    p_product_id integer := coalesce(product_id, 0);
    p_id integer := coalesce(id, 0);
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::numeric, NULL::text, NULL::boolean, NULL::text, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::text, NULL::numeric
        FROM return_to_warehouse_detail_list v
        WHERE (p_rtw_id = 0 OR v.return_to_warehouse_id = p_rtw_id)
          AND (p_product_id = 0 OR v.product_id = p_product_id)
          AND (p_id = 0 OR v.id = p_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.return_to_warehouse_id, v.product_id, v.id,
               v.issuance_detail_id, v.quantity, v.remarks, v.disable, v.product_code,
               v.product_name, v.unit_name, v.issuance_no, v.po_no, v.rr_no, v.issued_quantity
        FROM return_to_warehouse_detail_list v
        WHERE (p_rtw_id = 0 OR v.return_to_warehouse_id = p_rtw_id)
          AND (p_product_id = 0 OR v.product_id = p_product_id)
          AND (p_id = 0 OR v.id = p_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spReturnToWarehouseDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that item. rows_affected is 0 when no item has the id.
DROP FUNCTION IF EXISTS syba_spreturntowarehousedetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spreturntowarehousedetailinsertupdatesingleitem(
    return_to_warehouse_id  integer,
    issuance_detail_id      integer,
    product_id              integer,
    quantity                numeric,
    remarks                 text,
    INOUT id                integer,
    user_id                 integer,
    OUT rows_affected       integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO return_to_warehouse_detail AS d (return_to_warehouse_id, issuance_detail_id,
                                                     product_id, quantity, remarks, user_id)
        VALUES (return_to_warehouse_id, issuance_detail_id, product_id, quantity, remarks,
                user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE return_to_warehouse_detail AS d
        SET return_to_warehouse_id = return_to_warehouse_id,
            issuance_detail_id = issuance_detail_id, product_id = product_id,
            quantity = quantity, remarks = remarks, user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spReturnToWarehouseDetailDeleteSingleItem: deletes the item; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spreturntowarehousedetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spreturntowarehousedetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM return_to_warehouse_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
