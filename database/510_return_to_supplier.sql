-- Returns to supplier (ReturnToSupplierDB), their items (ReturnToSupplierDetailDB) and shipping
-- labels (ReturnToSupplierShippingLabelDB). Names of people, suppliers, products and
-- non-conforming-material reports live in tables outside these files: they are returned empty.

CREATE TABLE IF NOT EXISTS return_to_supplier (
    id                 serial PRIMARY KEY,
    date               timestamp,
    number             text,
    ncm_id             text,
    purchase_order_no  text,
    supplier_id        integer NOT NULL DEFAULT 0,
    disposition        text,
    settlement_method  text,
    pull_out_date      timestamp,
    prepared_by_id     integer NOT NULL DEFAULT 0,
    noted_by_id        integer NOT NULL DEFAULT 0,
    issued_by_id       integer NOT NULL DEFAULT 0,
    received_by_id     integer NOT NULL DEFAULT 0,
    remarks            text,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    post               boolean NOT NULL DEFAULT false,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS return_to_supplier_detail (
    id                     serial PRIMARY KEY,
    return_to_supplier_id  integer NOT NULL DEFAULT 0,
    ncm_detail_id          integer NOT NULL DEFAULT 0,
    product_id             integer NOT NULL DEFAULT 0,
    used_quantity          numeric NOT NULL DEFAULT 0,
    unused_quantity        numeric NOT NULL DEFAULT 0,
    purchase_unit          text,
    remarks                text,
    disable                boolean NOT NULL DEFAULT false,
    user_id                integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS return_to_supplier_shipping_label (
    id                             serial PRIMARY KEY,
    return_to_supplier_id          integer NOT NULL DEFAULT 0,
    address                        text,
    contact_person                 text,
    contact_number                 text,
    representative_name            text,
    representative_contact_number  text,
    disable                        boolean NOT NULL DEFAULT false,
    user_id                        integer NOT NULL DEFAULT 0
);

-- The columns ReturnToSupplierDB.FillDataRecord reads.
DROP VIEW IF EXISTS return_to_supplier_list CASCADE;
CREATE VIEW return_to_supplier_list AS
SELECT r.id, r.date, coalesce(r.number, '') AS number, coalesce(r.ncm_id, '') AS ncm_id,
       coalesce(r.purchase_order_no, '') AS purchase_order_no, r.supplier_id,
       coalesce(r.disposition, '') AS disposition,
       coalesce(r.settlement_method, '') AS settlement_method, r.pull_out_date,
       r.prepared_by_id, r.noted_by_id, r.issued_by_id, r.received_by_id,
       coalesce(r.remarks, '') AS remarks, r.cancelled_by, r.cancelled_date, r.cancelled_remarks,
       r.post, r.disable,
       ''::text AS prepared_by_name, ''::text AS noted_by_name, ''::text AS issued_by_name,
       ''::text AS ncm_no, ''::text AS supplier_name
FROM return_to_supplier r;

-- syBa_spReturnToSupplierSelectSingleItem: the return with the given id.
DROP FUNCTION IF EXISTS syba_spreturntosupplierselectsingleitem CASCADE;
CREATE FUNCTION syba_spreturntosupplierselectsingleitem(
    INOUT id               integer,
    OUT date               timestamp,
    OUT number             text,
    OUT ncm_id             text,
    OUT purchase_order_no  text,
    OUT supplier_id        integer,
    OUT disposition        text,
    OUT settlement_method  text,
    OUT pull_out_date      timestamp,
    OUT prepared_by_id     integer,
    OUT noted_by_id        integer,
    OUT issued_by_id       integer,
    OUT received_by_id     integer,
    OUT remarks            text,
    OUT cancelled_by       text,
    OUT cancelled_date     timestamp,
    OUT cancelled_remarks  text,
    OUT post               boolean,
    OUT disable            boolean,
    OUT prepared_by_name   text,
    OUT noted_by_name      text,
    OUT issued_by_name     text,
    OUT ncm_no             text,
    OUT supplier_name      text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM return_to_supplier_list v WHERE v.id = p_id;
END
$$;

-- syBa_spReturnToSupplierSearchList: returns dated from start_date to end_date (either left out =
-- open), newest first. With record_count given, one row whose record_count is the number of them.
DROP FUNCTION IF EXISTS syba_spreturntosuppliersearchlist CASCADE;
CREATE FUNCTION syba_spreturntosuppliersearchlist(
    INOUT record_count     integer DEFAULT NULL,
    start_date             timestamp DEFAULT NULL,
    end_date               timestamp DEFAULT NULL,
    OUT id                 integer,
    OUT date               timestamp,
    OUT number             text,
    OUT ncm_id             text,
    OUT purchase_order_no  text,
    OUT supplier_id        integer,
    OUT disposition        text,
    OUT settlement_method  text,
    OUT pull_out_date      timestamp,
    OUT prepared_by_id     integer,
    OUT noted_by_id        integer,
    OUT issued_by_id       integer,
    OUT received_by_id     integer,
    OUT remarks            text,
    OUT cancelled_by       text,
    OUT cancelled_date     timestamp,
    OUT cancelled_remarks  text,
    OUT post               boolean,
    OUT disable            boolean,
    OUT prepared_by_name   text,
    OUT noted_by_name      text,
    OUT issued_by_name     text,
    OUT ncm_no             text,
    OUT supplier_name      text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::text, NULL::text,
               NULL::text, NULL::integer, NULL::text, NULL::text, NULL::timestamp, NULL::integer,
               NULL::integer, NULL::integer, NULL::integer, NULL::text, NULL::text,
               NULL::timestamp, NULL::text, NULL::boolean, NULL::boolean, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::text
        FROM return_to_supplier_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM return_to_supplier_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spReturnToSupplierInsertUpdateSingleItem: id 0 inserts, numbers the return (RTS-000123)
-- and returns the new id; any other id updates that return. rows_affected is 0 when no return
-- has the id.
DROP FUNCTION IF EXISTS syba_spreturntosupplierinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spreturntosupplierinsertupdatesingleitem(
    date               timestamp,
    ncm_id             text,
    purchase_order_no  text,
    supplier_id        integer,
    disposition        text,
    settlement_method  text,
    pull_out_date      timestamp,
    prepared_by_id     integer,
    noted_by_id        integer,
    issued_by_id       integer,
    received_by_id     integer,
    remarks            text,
    cancelled_by       text,
    cancelled_date     timestamp,
    cancelled_remarks  text,
    post               boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO return_to_supplier AS r (date, ncm_id, purchase_order_no, supplier_id,
                                             disposition, settlement_method, pull_out_date,
                                             prepared_by_id, noted_by_id, issued_by_id,
                                             received_by_id, remarks, cancelled_by,
                                             cancelled_date, cancelled_remarks, post, user_id)
        VALUES (date, ncm_id, purchase_order_no, supplier_id, disposition, settlement_method,
                pull_out_date, prepared_by_id, noted_by_id, issued_by_id, received_by_id, remarks,
                cancelled_by, cancelled_date, cancelled_remarks, post, user_id)
        RETURNING r.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
        UPDATE return_to_supplier AS r SET number = 'RTS-' || lpad(id::text, 6, '0') WHERE r.id = id;
    ELSE
        UPDATE return_to_supplier AS r
        SET date = date, ncm_id = ncm_id, purchase_order_no = purchase_order_no,
            supplier_id = supplier_id, disposition = disposition,
            settlement_method = settlement_method, pull_out_date = pull_out_date,
            prepared_by_id = prepared_by_id, noted_by_id = noted_by_id,
            issued_by_id = issued_by_id, received_by_id = received_by_id, remarks = remarks,
            cancelled_by = cancelled_by, cancelled_date = cancelled_date,
            cancelled_remarks = cancelled_remarks, post = post, user_id = user_id
        WHERE r.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spReturnToSupplierDeleteSingleItem: deletes the return; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_spreturntosupplierdeletesingleitem CASCADE;
CREATE FUNCTION syba_spreturntosupplierdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM return_to_supplier AS r WHERE r.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns ReturnToSupplierDetailDB.FillDataRecord reads.
DROP VIEW IF EXISTS return_to_supplier_detail_list CASCADE;
CREATE VIEW return_to_supplier_detail_list AS
SELECT d.id, d.return_to_supplier_id, d.ncm_detail_id, d.product_id, d.used_quantity,
       d.unused_quantity, coalesce(d.purchase_unit, '') AS purchase_unit,
       coalesce(d.remarks, '') AS remarks, d.disable,
       ''::text AS product_code, ''::text AS product_name
FROM return_to_supplier_detail d;

-- syBa_spReturnToSupplierDetailSelectSingleItem: the item with the given id.
DROP FUNCTION IF EXISTS syba_spreturntosupplierdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_spreturntosupplierdetailselectsingleitem(
    INOUT id                   integer,
    OUT return_to_supplier_id  integer,
    OUT ncm_detail_id          integer,
    OUT product_id             integer,
    OUT used_quantity          numeric,
    OUT unused_quantity        numeric,
    OUT purchase_unit          text,
    OUT remarks                text,
    OUT disable                boolean,
    OUT product_code           text,
    OUT product_name           text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM return_to_supplier_detail_list v WHERE v.id = p_id;
END
$$;

-- syBa_spReturnToSupplierDetailSearchList: the items of a return (rts_id, 0 = any). With
-- record_count given, one row whose record_count is the number of them.
DROP FUNCTION IF EXISTS syba_spreturntosupplierdetailsearchlist CASCADE;
CREATE FUNCTION syba_spreturntosupplierdetailsearchlist(
    INOUT record_count         integer DEFAULT NULL,
    rts_id                     integer DEFAULT 0,
    OUT id                     integer,
    OUT return_to_supplier_id  integer,
    OUT ncm_detail_id          integer,
    OUT product_id             integer,
    OUT used_quantity          numeric,
    OUT unused_quantity        numeric,
    OUT purchase_unit          text,
    OUT remarks                text,
    OUT disable                boolean,
    OUT product_code           text,
    OUT product_name           text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_rts_id integer := coalesce(rts_id, 0);
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::numeric, NULL::numeric, NULL::text, NULL::text, NULL::boolean, NULL::text,
               NULL::text
        FROM return_to_supplier_detail_list v
        WHERE (p_rts_id = 0 OR v.return_to_supplier_id = p_rts_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM return_to_supplier_detail_list v
        WHERE (p_rts_id = 0 OR v.return_to_supplier_id = p_rts_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spReturnToSupplierDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that item. rows_affected is 0 when no item has the id.
DROP FUNCTION IF EXISTS syba_spreturntosupplierdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spreturntosupplierdetailinsertupdatesingleitem(
    return_to_supplier_id  integer,
    ncm_detail_id          integer,
    product_id             integer,
    used_quantity          numeric,
    unused_quantity        numeric,
    purchase_unit          text,
    remarks                text,
    INOUT id               integer,
    user_id                integer,
    OUT rows_affected      integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO return_to_supplier_detail AS d (return_to_supplier_id, ncm_detail_id,
                                                    product_id, used_quantity, unused_quantity,
                                                    purchase_unit, remarks, user_id)
        VALUES (return_to_supplier_id, ncm_detail_id, product_id, used_quantity, unused_quantity,
                purchase_unit, remarks, user_id)
        RETURNING d.id INTO id;
    ELSE
        UPDATE return_to_supplier_detail AS d
        SET return_to_supplier_id = return_to_supplier_id, ncm_detail_id = ncm_detail_id,
            product_id = product_id, used_quantity = used_quantity,
            unused_quantity = unused_quantity, purchase_unit = purchase_unit, remarks = remarks,
            user_id = user_id
        WHERE d.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spReturnToSupplierDetailDeleteSingleItem: deletes the item; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spreturntosupplierdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_spreturntosupplierdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM return_to_supplier_detail AS d WHERE d.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns ReturnToSupplierShippingLabelDB.FillDataRecord reads.
DROP VIEW IF EXISTS return_to_supplier_shipping_label_list CASCADE;
CREATE VIEW return_to_supplier_shipping_label_list AS
SELECT s.id, s.return_to_supplier_id, coalesce(s.address, '') AS address,
       coalesce(s.contact_person, '') AS contact_person,
       coalesce(s.contact_number, '') AS contact_number,
       coalesce(s.representative_name, '') AS representative_name,
       coalesce(s.representative_contact_number, '') AS representative_contact_number,
       s.disable
FROM return_to_supplier_shipping_label s;

-- syBa_spReturnToSupplierShippingLabelSelectSingleItem: the label with the given id.
DROP FUNCTION IF EXISTS syba_spreturntosuppliershippinglabelselectsingleitem CASCADE;
CREATE FUNCTION syba_spreturntosuppliershippinglabelselectsingleitem(
    INOUT id                           integer,
    OUT return_to_supplier_id          integer,
    OUT address                        text,
    OUT contact_person                 text,
    OUT contact_number                 text,
    OUT representative_name            text,
    OUT representative_contact_number  text,
    OUT disable                        boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM return_to_supplier_shipping_label_list v WHERE v.id = p_id;
END
$$;

-- syBa_spReturnToSupplierShippingLabelSearchList: the labels of a return (rts_id, 0 = any). With
-- record_count given, one row whose record_count is the number of them.
DROP FUNCTION IF EXISTS syba_spreturntosuppliershippinglabelsearchlist CASCADE;
CREATE FUNCTION syba_spreturntosuppliershippinglabelsearchlist(
    INOUT record_count                 integer DEFAULT NULL,
    rts_id                             integer DEFAULT 0,
    OUT id                             integer,
    OUT return_to_supplier_id          integer,
    OUT address                        text,
    OUT contact_person                 text,
    OUT contact_number                 text,
    OUT representative_name            text,
    OUT representative_contact_number  text,
    OUT disable                        boolean)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_rts_id integer := coalesce(rts_id, 0);
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::text, NULL::boolean
        FROM return_to_supplier_shipping_label_list v
        WHERE (p_rts_id = 0 OR v.return_to_supplier_id = p_rts_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM return_to_supplier_shipping_label_list v
        WHERE (p_rts_id = 0 OR v.return_to_supplier_id = p_rts_id)
        ORDER BY v.id;
    END IF;
END
$$;

-- syBa_spReturnToSupplierShippingLabelInsertUpdateSingleItem: id 0 inserts and returns the new
-- id; any other id updates that label. rows_affected is 0 when no label has the id.
DROP FUNCTION IF EXISTS syba_spreturntosuppliershippinglabelinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spreturntosuppliershippinglabelinsertupdatesingleitem(
    return_to_supplier_id          integer,
    address                        text,
    contact_person                 text,
    contact_number                 text,
    representative_name            text,
    representative_contact_number  text,
    INOUT id                       integer,
    user_id                        integer,
    OUT rows_affected              integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO return_to_supplier_shipping_label AS s (return_to_supplier_id, address,
                                                            contact_person, contact_number,
                                                            representative_name,
                                                            representative_contact_number,
                                                            user_id)
        VALUES (return_to_supplier_id, address, contact_person, contact_number,
                representative_name, representative_contact_number, user_id)
        RETURNING s.id INTO id;
    ELSE
        UPDATE return_to_supplier_shipping_label AS s
        SET return_to_supplier_id = return_to_supplier_id, address = address,
            contact_person = contact_person, contact_number = contact_number,
            representative_name = representative_name,
            representative_contact_number = representative_contact_number, user_id = user_id
        WHERE s.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spReturnToSupplierShippingLabelDeleteSingleItem: deletes the label; rows_affected is 0 for
-- an unknown id.
DROP FUNCTION IF EXISTS syba_spreturntosuppliershippinglabeldeletesingleitem CASCADE;
CREATE FUNCTION syba_spreturntosuppliershippinglabeldeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM return_to_supplier_shipping_label AS s WHERE s.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
