-- Landed costs (LandedCostDB) and their lines (LandedCostDetailDB). LandedCostDB sends no date:
-- a new landed cost is dated when it is made, and date_posted is set when it is first saved
-- posted. The receiving report's number, supplier, TIN, invoice, item and quantity come from the
-- receipts tables, which no file makes yet: they read empty (0 for the quantity, no unit).
-- LandedCostDetailDB.DeleteFromLandedCost sets "disable = 1" in plain SQL on
-- syBa_LandedCostDetail, so that table keeps that name and its disable column is an integer.

CREATE TABLE IF NOT EXISTS landed_cost (
    id            serial PRIMARY KEY,
    date          timestamp NOT NULL DEFAULT now(),
    number        text,
    receiving_id  integer NOT NULL DEFAULT 0,
    freight       numeric NOT NULL DEFAULT 0,
    insurance     numeric NOT NULL DEFAULT 0,
    brokerage     numeric NOT NULL DEFAULT 0,
    landed_cost   numeric NOT NULL DEFAULT 0,
    foreign_cost  numeric NOT NULL DEFAULT 0,
    remarks       text,
    post          boolean NOT NULL DEFAULT false,
    date_posted   timestamp,
    disable       boolean NOT NULL DEFAULT false,
    user_id       integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS syba_landedcostdetail (
    id                   serial PRIMARY KEY,
    landed_cost_id       integer NOT NULL DEFAULT 0,
    receiving_detail_id  integer NOT NULL DEFAULT 0,
    product_id           integer NOT NULL DEFAULT 0,
    quantity             numeric NOT NULL DEFAULT 0,
    description          text,
    disable              integer NOT NULL DEFAULT 0,
    user_id              integer NOT NULL DEFAULT 0
);

-- The columns LandedCostDB.FillDataRecord reads.
DROP VIEW IF EXISTS landed_cost_list CASCADE;
CREATE VIEW landed_cost_list AS
SELECT l.id,
       l.date,
       coalesce(l.number, '') AS number,
       l.receiving_id,
       l.freight,
       l.insurance,
       l.brokerage,
       l.landed_cost,
       l.foreign_cost,
       coalesce(l.remarks, '') AS remarks,
       l.post,
       coalesce(l.date_posted, TIMESTAMP '0001-01-01') AS date_posted,
       ''::text AS receiving_no,
       ''::text AS supplier_name,
       ''::text AS tin_number,
       ''::text AS invoice_no,
       ''::text AS item_code,
       0::numeric AS quantity,
       NULL::text AS unit
FROM landed_cost l;

-- syBa_spLandedCostSelectSingleItem: the landed cost with the given id.
DROP FUNCTION IF EXISTS syba_splandedcostselectsingleitem CASCADE;
CREATE FUNCTION syba_splandedcostselectsingleitem(
    INOUT id           integer,
    OUT date           timestamp,
    OUT number         text,
    OUT receiving_id   integer,
    OUT freight        numeric,
    OUT insurance      numeric,
    OUT brokerage      numeric,
    OUT landed_cost    numeric,
    OUT foreign_cost   numeric,
    OUT remarks        text,
    OUT post           boolean,
    OUT date_posted    timestamp,
    OUT receiving_no   text,
    OUT supplier_name  text,
    OUT tin_number     text,
    OUT invoice_no     text,
    OUT item_code      text,
    OUT quantity       numeric,
    OUT unit           text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM landed_cost_list v WHERE v.id = p_id;
END
$$;

-- syBa_spLandedCostSearchList: landed costs dated from start_date to end_date (days, both ends
-- included; left out = open), newest first. With record_count given, one row whose record_count
-- is the number of matches.
DROP FUNCTION IF EXISTS syba_splandedcostsearchlist CASCADE;
CREATE FUNCTION syba_splandedcostsearchlist(
    INOUT record_count  integer DEFAULT NULL,
    start_date          timestamp DEFAULT NULL,
    end_date            timestamp DEFAULT NULL,
    OUT id              integer,
    OUT date            timestamp,
    OUT number          text,
    OUT receiving_id    integer,
    OUT freight         numeric,
    OUT insurance       numeric,
    OUT brokerage       numeric,
    OUT landed_cost     numeric,
    OUT foreign_cost    numeric,
    OUT remarks         text,
    OUT post            boolean,
    OUT date_posted     timestamp,
    OUT receiving_no    text,
    OUT supplier_name   text,
    OUT tin_number      text,
    OUT invoice_no      text,
    OUT item_code       text,
    OUT quantity        numeric,
    OUT unit            text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_start date := start_date::date;
    p_end date := end_date::date;
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::text, NULL::integer,
               NULL::numeric, NULL::numeric, NULL::numeric, NULL::numeric, NULL::numeric,
               NULL::text, NULL::boolean, NULL::timestamp, NULL::text, NULL::text, NULL::text,
               NULL::text, NULL::text, NULL::numeric, NULL::text
        FROM landed_cost_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM landed_cost_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spLandedCostInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that landed cost. rows_affected is 0 when no landed cost has the id.
DROP FUNCTION IF EXISTS syba_splandedcostinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_splandedcostinsertupdatesingleitem(
    number             text,
    receiving_id       integer,
    freight            numeric,
    insurance          numeric,
    brokerage          numeric,
    landed_cost        numeric,
    foreign_cost       numeric,
    remarks            text,
    post               boolean,
    INOUT id           integer,
    user_id            integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO landed_cost AS t (number, receiving_id, freight, insurance, brokerage,
                                      landed_cost, foreign_cost, remarks, post, date_posted,
                                      user_id)
        VALUES (number, receiving_id, freight, insurance, brokerage, landed_cost, foreign_cost,
                remarks, post, CASE WHEN post THEN now() END, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE landed_cost AS t
        SET number = number, receiving_id = receiving_id, freight = freight,
            insurance = insurance, brokerage = brokerage, landed_cost = landed_cost,
            foreign_cost = foreign_cost, remarks = remarks, post = post,
            date_posted = CASE WHEN post THEN coalesce(t.date_posted, now()) END,
            user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spLandedCostDeleteSingleItem: deletes the landed cost; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_splandedcostdeletesingleitem CASCADE;
CREATE FUNCTION syba_splandedcostdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM landed_cost AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- The columns LandedCostDetailDB.FillDataRecord reads, with the product's name and unit, and
-- whether the line is disabled.
DROP VIEW IF EXISTS landed_cost_detail_list CASCADE;
CREATE VIEW landed_cost_detail_list AS
SELECT d.id,
       d.landed_cost_id,
       d.receiving_detail_id,
       d.product_id,
       d.quantity,
       p.name AS product_name,
       p.unit_name,
       coalesce(d.description, '') AS description,
       d.disable <> 0 AS disabled
FROM syba_landedcostdetail d
CROSS JOIN LATERAL product_lookup(d.product_id) p;

-- syBa_spLandedCostDetailSelectSingleItem: the line with the given id.
DROP FUNCTION IF EXISTS syba_splandedcostdetailselectsingleitem CASCADE;
CREATE FUNCTION syba_splandedcostdetailselectsingleitem(
    INOUT id                 integer,
    OUT landed_cost_id       integer,
    OUT receiving_detail_id  integer,
    OUT product_id           integer,
    OUT quantity             numeric,
    OUT product_name         text,
    OUT unit_name            text,
    OUT description          text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.landed_cost_id, v.receiving_detail_id, v.product_id, v.quantity,
           v.product_name, v.unit_name, v.description
    FROM landed_cost_detail_list v
    WHERE v.id = p_id;
END
$$;

-- syBa_spLandedCostDetailSearchList: the lines not disabled, of the landed cost and of the
-- receiving line (each 0 = any). With record_count given, one row whose record_count is the
-- number of matches.
DROP FUNCTION IF EXISTS syba_splandedcostdetailsearchlist CASCADE;
CREATE FUNCTION syba_splandedcostdetailsearchlist(
    INOUT record_count         integer DEFAULT NULL,
    INOUT landed_cost_id       integer DEFAULT 0,
    INOUT receiving_detail_id  integer DEFAULT 0,
    OUT id                     integer,
    OUT product_id             integer,
    OUT quantity               numeric,
    OUT product_name           text,
    OUT unit_name              text,
    OUT description            text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_landed_cost_id integer := coalesce(landed_cost_id, 0);
    p_receiving_detail_id integer := coalesce(receiving_detail_id, 0);
BEGIN
    IF p_count_only THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::numeric, NULL::text, NULL::text, NULL::text
        FROM syba_landedcostdetail d
        WHERE d.disable = 0
          AND (p_landed_cost_id = 0 OR d.landed_cost_id = p_landed_cost_id)
          AND (p_receiving_detail_id = 0 OR d.receiving_detail_id = p_receiving_detail_id);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.landed_cost_id, v.receiving_detail_id, v.id, v.product_id,
               v.quantity, v.product_name, v.unit_name, v.description
        FROM landed_cost_detail_list v
        WHERE NOT v.disabled
          AND (p_landed_cost_id = 0 OR v.landed_cost_id = p_landed_cost_id)
          AND (p_receiving_detail_id = 0 OR v.receiving_detail_id = p_receiving_detail_id)
        ORDER BY v.landed_cost_id, v.id;
    END IF;
END
$$;

-- syBa_spLandedCostDetailInsertUpdateSingleItem: id 0 inserts and returns the new id; any other
-- id updates that line. rows_affected is 0 when no line has the id.
DROP FUNCTION IF EXISTS syba_splandedcostdetailinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_splandedcostdetailinsertupdatesingleitem(
    landed_cost_id       integer,
    receiving_detail_id  integer,
    product_id           integer,
    quantity             numeric,
    description          text,
    INOUT id             integer,
    user_id              integer,
    OUT rows_affected    integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_landedcostdetail AS t (landed_cost_id, receiving_detail_id, product_id,
                                                quantity, description, user_id)
        VALUES (landed_cost_id, receiving_detail_id, product_id, quantity, description, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE syba_landedcostdetail AS t
        SET landed_cost_id = landed_cost_id, receiving_detail_id = receiving_detail_id,
            product_id = product_id, quantity = quantity, description = description,
            user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spLandedCostDetailDeleteSingleItem: deletes the line; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_splandedcostdetaildeletesingleitem CASCADE;
CREATE FUNCTION syba_splandedcostdetaildeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM syba_landedcostdetail AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
