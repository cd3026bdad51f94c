-- Reservations of received items for job orders (IssuanceReservationDB; the table
-- issuance_reservation is in 220_issuance.sql). A reservation shows its receiving line (420): the
-- receiving report's number, its supplier (620), the product's code, name and unit (206
-- product_lookup, else the names the receiving line keeps), how much of the line is reserved and
-- how much is still open: received less issued (220's issuance lines of that receiving line)
-- less reserved. The job order's RSM lives in the QASA common database (RsmDB), not here:
-- rsm_number reads ''.

-- The columns IssuanceReservationDB.FillDataRecord reads, text never NULL (an unset reservation
-- date reads as DateTime.MinValue); receiving_date is the date the searches filter on.
DROP VIEW IF EXISTS issuance_reservation_list CASCADE;
CREATE VIEW issuance_reservation_list AS
SELECT r.id, r.receiving_detail_id, r.job_order_id, r.quantity,
       coalesce(r.remarks, '') AS remarks, ''::text AS rsm_number,
       coalesce(h.number, '') AS rr_no, coalesce(s.name, '') AS supplier,
       p.code AS item_code, coalesce(nullif(p.name, ''), d.product_name, '') AS item_name,
       q.reserved_qty,
       (coalesce(d.quantity, 0) - q.issued_qty - q.reserved_qty)::integer AS available_reserved_qty,
       coalesce(nullif(p.unit_name, ''), d.unit_name, '') AS unit_name,
       coalesce(r.reserved_by, '') AS reserved_by, h.date AS receiving_date,
       coalesce(r.reservation_date, TIMESTAMP '0001-01-01') AS reservation_date,
       coalesce(r.reservation_remarks, '') AS reservation_remarks
FROM issuance_reservation r
LEFT JOIN syba_receivingdetail d ON d.id = r.receiving_detail_id
LEFT JOIN syba_receiving h ON h.id = d.receiving_id
LEFT JOIN supplier s ON s.id = h.supplier_id
CROSS JOIN LATERAL product_lookup(coalesce(d.product_id, 0)) p
CROSS JOIN LATERAL (
    SELECT coalesce((SELECT sum(o.quantity) FROM issuance_reservation o
                     WHERE o.receiving_detail_id = r.receiving_detail_id AND NOT o.disable),
                    0)::integer AS reserved_qty,
           coalesce((SELECT sum(i.quantity) FROM issuance_detail i
                     WHERE i.receiving_detail_id = r.receiving_detail_id), 0) AS issued_qty) q;

-- syBa_spIssuanceReservationSelectSingleItem: the reservation with the given id.
DROP FUNCTION IF EXISTS syba_spissuancereservationselectsingleitem CASCADE;
CREATE FUNCTION syba_spissuancereservationselectsingleitem(
    INOUT id                    integer,
    OUT receiving_detail_id     integer,
    OUT job_order_id            integer,
    OUT quantity                integer,
    OUT remarks                 text,
    OUT rsm_number              text,
    OUT rr_no                   text,
    OUT supplier                text,
    OUT item_code               text,
    OUT item_name               text,
    OUT reserved_qty            integer,
    OUT available_reserved_qty  integer,
    OUT unit_name               text,
    OUT reserved_by             text,
    OUT reservation_date        timestamp,
    OUT reservation_remarks     text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.receiving_detail_id, v.job_order_id, v.quantity, v.remarks, v.rsm_number,
           v.rr_no, v.supplier, v.item_code, v.item_name, v.reserved_qty,
           v.available_reserved_qty, v.unit_name, v.reserved_by, v.reservation_date,
           v.reservation_remarks
    FROM issuance_reservation_list v WHERE v.id = p_id;
END
$$;

-- syBa_spIssuanceReservationItemSelectSingleItem: the reservation with the given id, with its
-- received item (the same row as above).
DROP FUNCTION IF EXISTS syba_spissuancereservationitemselectsingleitem CASCADE;
CREATE FUNCTION syba_spissuancereservationitemselectsingleitem(
    INOUT id                    integer,
    OUT receiving_detail_id     integer,
    OUT job_order_id            integer,
    OUT quantity                integer,
    OUT remarks                 text,
    OUT rsm_number              text,
    OUT rr_no                   text,
    OUT supplier                text,
    OUT item_code               text,
    OUT item_name               text,
    OUT reserved_qty            integer,
    OUT available_reserved_qty  integer,
    OUT unit_name               text,
    OUT reserved_by             text,
    OUT reservation_date        timestamp,
    OUT reservation_remarks     text)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT * FROM syba_spissuancereservationselectsingleitem($1);
$$;

-- syBa_spIssuanceReservationSearchList: reservations whose items were received from start_date
-- to end_date (days, both ends included; left out or DateTime.MinValue = open); is_reserved keeps
-- those someone has reserved (reserved_by given), is_available_to_reserve those whose receiving
-- line still has quantity open. Newest receipts first. With record_count given, one row whose
-- record_count is the number of them.
DROP FUNCTION IF EXISTS syba_spissuancereservationsearchlist CASCADE;
CREATE FUNCTION syba_spissuancereservationsearchlist(
    INOUT record_count          integer DEFAULT NULL,
    start_date                  timestamp DEFAULT NULL,
    end_date                    timestamp DEFAULT NULL,
    is_reserved                 boolean DEFAULT false,
    is_available_to_reserve     boolean DEFAULT false,
    OUT id                      integer,
    OUT receiving_detail_id     integer,
    OUT job_order_id            integer,
    OUT quantity                integer,
    OUT remarks                 text,
    OUT rsm_number              text,
    OUT rr_no                   text,
    OUT supplier                text,
    OUT item_code               text,
    OUT item_name               text,
    OUT reserved_qty            integer,
    OUT available_reserved_qty  integer,
    OUT unit_name               text,
    OUT reserved_by             text,
    OUT reservation_date        timestamp,
    OUT reservation_remarks     text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start date := nullif(start_date, TIMESTAMP '0001-01-01')::date;
    p_end date := nullif(end_date, TIMESTAMP '0001-01-01')::date;
    p_reserved boolean := coalesce(is_reserved, false);
    p_available boolean := coalesce(is_available_to_reserve, false);
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::integer, NULL::integer, NULL::integer,
               NULL::text, NULL::text, NULL::text, NULL::text, NULL::text, NULL::text,
               NULL::integer, NULL::integer, NULL::text, NULL::text, NULL::timestamp, NULL::text
        FROM issuance_reservation_list v
        WHERE (p_start IS NULL OR v.receiving_date >= p_start)
          AND (p_end IS NULL OR v.receiving_date < p_end + 1)
          AND (NOT p_reserved OR v.reserved_by <> '')
          AND (NOT p_available OR v.available_reserved_qty > 0);
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.id, v.receiving_detail_id, v.job_order_id, v.quantity, v.remarks,
               v.rsm_number, v.rr_no, v.supplier, v.item_code, v.item_name, v.reserved_qty,
               v.available_reserved_qty, v.unit_name, v.reserved_by, v.reservation_date,
               v.reservation_remarks
        FROM issuance_reservation_list v
        WHERE (p_start IS NULL OR v.receiving_date >= p_start)
          AND (p_end IS NULL OR v.receiving_date < p_end + 1)
          AND (NOT p_reserved OR v.reserved_by <> '')
          AND (NOT p_available OR v.available_reserved_qty > 0)
        ORDER BY v.receiving_date DESC NULLS LAST, v.id DESC;
    END IF;
END
$$;

-- syBa_spIssuanceReservationInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that reservation. rows_affected is 0 when no reservation has the id.
DROP FUNCTION IF EXISTS syba_spissuancereservationinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spissuancereservationinsertupdatesingleitem(
    receiving_detail_id  integer,
    job_order_id         integer,
    quantity             integer,
    remarks              text,
    reserved_by          text,
    reservation_date     timestamp,
    reservation_remarks  text,
    INOUT id             integer,
    user_id              integer,
    OUT rows_affected    integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO issuance_reservation AS t (receiving_detail_id, job_order_id, quantity,
                                               remarks, reserved_by, reservation_date,
                                               reservation_remarks, user_id)
        VALUES (receiving_detail_id, job_order_id, quantity, remarks, reserved_by,
                reservation_date, reservation_remarks, user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE issuance_reservation AS t
        SET receiving_detail_id = receiving_detail_id, job_order_id = job_order_id,
            quantity = quantity, remarks = remarks, reserved_by = reserved_by,
            reservation_date = reservation_date, reservation_remarks = reservation_remarks,
            user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spIssuanceReservationDeleteSingleItem: deletes the reservation; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS syba_spissuancereservationdeletesingleitem CASCADE;
CREATE FUNCTION syba_spissuancereservationdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM issuance_reservation AS t WHERE t.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
