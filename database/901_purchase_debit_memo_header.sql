-- Purchase debit memo headers (PurchaseDebitMemoDB; table purchase_debit_memo and its lines
-- from 720_purchase_debit_memo.sql). A memo shows its supplier's name (620_supplier.sql), the
-- full name of the person who prepared it (205_personnel.sql), its purchase order's number
-- (320_purchase_order.sql) and the numbers of that order's receiving reports
-- (420_receiving.sql).

-- The columns PurchaseDebitMemoDB.FillDataRecord reads, text and date it reads unchecked never
-- NULL.
DROP VIEW IF EXISTS purchase_debit_memo_list CASCADE;
CREATE VIEW purchase_debit_memo_list AS
SELECT m.id, coalesce(m.date, timestamp '0001-01-01') AS date, coalesce(m.number, '') AS number,
       m.supplier_id, m.purchase_order_id, m.amount, coalesce(m.particulars, '') AS particulars,
       m.prepared_by_id,
       coalesce(m.remarks, '') AS remarks, m.post, m.disable, m.cancelled_by, m.cancelled_date,
       m.cancelled_remarks,
       coalesce(concat_ws(' ', nullif(p.first_name, ''), nullif(p.middle_name, ''),
                          nullif(p.last_name, '')), '') AS prepared_by_name,
       coalesce((SELECT string_agg(r.number, ', ' ORDER BY r.id) FROM syba_receiving r
                 WHERE r.purchase_order_id = m.purchase_order_id AND m.purchase_order_id <> 0
                   AND coalesce(r.number, '') <> ''), '') AS receiving_no,
       coalesce(s.name, '') AS supplier_name, coalesce(o.number, '') AS purchase_order_number
FROM purchase_debit_memo m
LEFT JOIN personnel p ON p.id = m.prepared_by_id
LEFT JOIN supplier s ON s.id = m.supplier_id
LEFT JOIN syba_purchaseorder o ON o.id = m.purchase_order_id;

-- syBa_spPurchaseDebitMemoSelectSingleItem: the memo with the given id.
DROP FUNCTION IF EXISTS syba_sppurchasedebitmemoselectsingleitem CASCADE;
CREATE FUNCTION syba_sppurchasedebitmemoselectsingleitem(
    INOUT id                   integer,
    OUT date                   timestamp,
    OUT number                 text,
    OUT supplier_id            integer,
    OUT purchase_order_id      integer,
    OUT amount                 numeric,
    OUT particulars            text,
    OUT prepared_by_id         integer,
    OUT remarks                text,
    OUT post                   boolean,
    OUT disable                boolean,
    OUT cancelled_by           text,
    OUT cancelled_date         timestamp,
    OUT cancelled_remarks      text,
    OUT prepared_by_name       text,
    OUT receiving_no           text,
    OUT supplier_name          text,
    OUT purchase_order_number  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.* FROM purchase_debit_memo_list v WHERE v.id = p_id;
END
$$;

-- syBa_spPurchaseDebitMemoSearchList: memos dated from start_date through end_date's day (either
-- left out = open), newest first. current_user is taken and narrows nothing (the count does not
-- send it). With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_sppurchasedebitmemosearchlist CASCADE;
CREATE FUNCTION syba_sppurchasedebitmemosearchlist(
    INOUT record_count         integer DEFAULT NULL,
    start_date                 timestamp DEFAULT NULL,
    end_date                   timestamp DEFAULT NULL,
    "current_user"             integer DEFAULT 0,
    OUT id                     integer,
    OUT date                   timestamp,
    OUT number                 text,
    OUT supplier_id            integer,
    OUT purchase_order_id      integer,
    OUT amount                 numeric,
    OUT particulars            text,
    OUT prepared_by_id         integer,
    OUT remarks                text,
    OUT post                   boolean,
    OUT disable                boolean,
    OUT cancelled_by           text,
    OUT cancelled_date         timestamp,
    OUT cancelled_remarks      text,
    OUT prepared_by_name       text,
    OUT receiving_no           text,
    OUT supplier_name          text,
    OUT purchase_order_number  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_start timestamp := start_date;
    p_end timestamp := end_date;
BEGIN
    IF record_count IS NOT NULL THEN
        RETURN QUERY
        SELECT count(*)::integer, NULL::integer, NULL::timestamp, NULL::text, NULL::integer,
               NULL::integer, NULL::numeric, NULL::text, NULL::integer, NULL::text,
               NULL::boolean, NULL::boolean, NULL::text, NULL::timestamp, NULL::text,
               NULL::text, NULL::text, NULL::text, NULL::text
        FROM purchase_debit_memo m
        WHERE (p_start IS NULL OR m.date >= p_start)
          AND (p_end IS NULL OR m.date < p_end + interval '1 day');
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM purchase_debit_memo_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + interval '1 day')
        ORDER BY v.date DESC, v.id DESC;
    END IF;
END
$$;

-- syBa_spPurchaseDebitMemoInsertUpdateSingleItem: id 0 inserts and returns the new id; any other
-- id updates that memo. rows_affected is 0 when no memo has the id.
DROP FUNCTION IF EXISTS syba_sppurchasedebitmemoinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sppurchasedebitmemoinsertupdatesingleitem(
    date               timestamp,
    number             text,
    supplier_id        integer,
    purchase_order_id  integer,
    amount             numeric,
    particulars        text,
    prepared_by_id     integer,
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
        INSERT INTO purchase_debit_memo AS m (date, number, supplier_id, purchase_order_id,
                                               amount, particulars, prepared_by_id, remarks, post,
                                               cancelled_by, cancelled_date, cancelled_remarks,
                                               user_id)
        VALUES (date, number, supplier_id, purchase_order_id, amount, particulars, prepared_by_id,
                remarks, post, cancelled_by, cancelled_date, cancelled_remarks, user_id)
        RETURNING m.id INTO id;
    ELSE
        UPDATE purchase_debit_memo AS m
        SET date = date, number = number, supplier_id = supplier_id,
            purchase_order_id = purchase_order_id, amount = amount, particulars = particulars,
            prepared_by_id = prepared_by_id, remarks = remarks, post = post,
            cancelled_by = cancelled_by, cancelled_date = cancelled_date,
            cancelled_remarks = cancelled_remarks, user_id = user_id
        WHERE m.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spPurchaseDebitMemoDeleteSingleItem: deletes the memo; rows_affected is 0 for an unknown
-- id.
DROP FUNCTION IF EXISTS syba_sppurchasedebitmemodeletesingleitem CASCADE;
CREATE FUNCTION syba_sppurchasedebitmemodeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM purchase_debit_memo AS m WHERE m.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
