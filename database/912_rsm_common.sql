-- Requisitions of supplies and materials (RSM) in the common database qCommonSelvinix_db of SQL
-- Server, the schema qcommonselvinix_db here: the calls of RsmDB, RsmMonitoringCheckingDB and
-- ERPWorkingTableDB that name qCommonSelvinix_db.dbo.... The requisitions are the rows of the
-- rsm table (820_erp_working_table.sql); its search, save and delete are the ones 820 gives
-- ERPWorkingTableDB, called here under the common database's name. The monitoring checks (a
-- requisition's line confirmed as out of stock, and whether to proceed) are their own table.
-- The monitoring of a requisition shows its product's stock (beginning quantity, plus received
-- on receiving reports not cancelled (420), less issued (220)) and what is still in transit on
-- posted, open purchase orders (320), in the product's unit (305, 603); the schema keeps stock
-- for one warehouse, so the second warehouse's stock is 0. The product of a requisition is the
-- product with the requisition's code; a requisition is open when neither closed, cancelled nor
-- disabled.

CREATE SCHEMA IF NOT EXISTS qcommonselvinix_db;

CREATE TABLE IF NOT EXISTS qcommonselvinix_db.syba_rsmmonitoringchecking (
    id                 serial PRIMARY KEY,
    rsm_id             integer NOT NULL DEFAULT 0,
    status             text,
    confirmed_by       text,
    confirmed_datetime timestamp,
    confirmed_remarks  text,
    proceed            text,
    yes_by             text,
    yes_datetime       timestamp,
    yes_remarks        text,
    disable            boolean NOT NULL DEFAULT false,
    user_id            integer NOT NULL DEFAULT 0
);

-- syBa_spRsmSearchList, syBa_spRsmInsertUpdateSingleItem, syBa_spRsmDeleteSingleItem: those of
-- 820 (RsmDB sends no filter: every requisition).
DROP FUNCTION IF EXISTS qcommonselvinix_db.syba_sprsmsearchlist CASCADE;
CREATE FUNCTION qcommonselvinix_db.syba_sprsmsearchlist(
    INOUT record_count                 integer DEFAULT NULL,
    start_date                         timestamp DEFAULT NULL,
    end_date                           timestamp DEFAULT NULL,
    INOUT id                           integer DEFAULT NULL,
    table_indicator                    text DEFAULT NULL,
    OUT parent_id                      integer,
    OUT dateprepared                   timestamp,
    OUT dateneeded                     timestamp,
    OUT rsmnumber                      text,
    OUT jonumber                       text,
    OUT department                     text,
    OUT requestedby                    text,
    OUT code                           text,
    OUT description                    text,
    OUT rsmquantity                    numeric,
    OUT purchasemeasure                text,
    OUT bufferquantity                 numeric,
    OUT is_sample                      boolean,
    OUT disable                        boolean,
    OUT for_canvass                    boolean,
    OUT "close"                        boolean,
    OUT is_cancel                      boolean,
    OUT computer_name                  text,
    OUT remarks                        text,
    OUT qasa_transac_id                integer,
    OUT qasa_transac_table             text,
    OUT qasa_transac_last_edit_date    timestamp,
    OUT trigger_status_action          integer,
    OUT product_id                     integer,
    OUT product_code                   text,
    OUT product_name                   text)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT * FROM public.syba_sprsmsearchlist($1, $2, $3, $4, $5);
$$;

DROP FUNCTION IF EXISTS qcommonselvinix_db.syba_sprsminsertupdatesingleitem CASCADE;
CREATE FUNCTION qcommonselvinix_db.syba_sprsminsertupdatesingleitem(
    dateprepared                 timestamp,
    dateneeded                   timestamp,
    rsmnumber                    text,
    jonumber                     text,
    department                   text,
    requestedby                  text,
    code                         text,
    description                  text,
    rsmquantity                  numeric,
    purchasemeasure              text,
    bufferquantity               numeric,
    is_sample                    boolean,
    for_canvass                  boolean,
    "close"                      boolean,
    is_cancel                    boolean,
    computer_name                text,
    remarks                      text,
    qasa_transac_id              integer,
    qasa_transac_table           text,
    qasa_transac_last_edit_date  timestamp,
    trigger_status_action        integer,
    INOUT id                     integer,
    user_id                      integer,
    OUT rows_affected            integer)
LANGUAGE sql AS $$
    SELECT * FROM public.syba_sprsminsertupdatesingleitem($1, $2, $3, $4, $5, $6, $7, $8, $9, $10,
        $11, $12, $13, $14, $15, $16, $17, $18, $19, $20, $21, $22, $23);
$$;

DROP FUNCTION IF EXISTS qcommonselvinix_db.syba_sprsmdeletesingleitem CASCADE;
CREATE FUNCTION qcommonselvinix_db.syba_sprsmdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE sql AS $$
    SELECT * FROM public.syba_sprsmdeletesingleitem($1);
$$;

-- syBa_spRsmSelectSingleItem: the requisition with the given id, or (ERPWorkingTableDB
-- .GetItemFromRefId) the first one made from the QASA transaction whose id is ref_id; in the
-- columns of syBa_spRsmSearchList.
DROP FUNCTION IF EXISTS qcommonselvinix_db.syba_sprsmselectsingleitem CASCADE;
CREATE FUNCTION qcommonselvinix_db.syba_sprsmselectsingleitem(
    INOUT id                           integer DEFAULT NULL,
    ref_id                             text DEFAULT NULL,
    OUT parent_id                      integer,
    OUT dateprepared                   timestamp,
    OUT dateneeded                     timestamp,
    OUT rsmnumber                      text,
    OUT jonumber                       text,
    OUT department                     text,
    OUT requestedby                    text,
    OUT code                           text,
    OUT description                    text,
    OUT rsmquantity                    numeric,
    OUT purchasemeasure                text,
    OUT bufferquantity                 numeric,
    OUT is_sample                      boolean,
    OUT disable                        boolean,
    OUT for_canvass                    boolean,
    OUT "close"                        boolean,
    OUT is_cancel                      boolean,
    OUT computer_name                  text,
    OUT remarks                        text,
    OUT qasa_transac_id                integer,
    OUT qasa_transac_table             text,
    OUT qasa_transac_last_edit_date    timestamp,
    OUT trigger_status_action          integer,
    OUT product_id                     integer,
    OUT product_code                   text,
    OUT product_name                   text)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
DECLARE
    p_id integer := coalesce(id, (SELECT r.id FROM public.rsm r
                                  WHERE r.qasa_transac_id::text = ref_id ORDER BY r.id LIMIT 1));
BEGIN
    IF coalesce(p_id, 0) = 0 THEN
        RETURN;
    END IF;
    RETURN QUERY
    SELECT s.id, s.parent_id, s.dateprepared, s.dateneeded, s.rsmnumber, s.jonumber, s.department,
           s.requestedby, s.code, s.description, s.rsmquantity, s.purchasemeasure,
           s.bufferquantity, s.is_sample, s.disable, s.for_canvass, s."close", s.is_cancel,
           s.computer_name, s.remarks, s.qasa_transac_id, s.qasa_transac_table,
           s.qasa_transac_last_edit_date, s.trigger_status_action, s.product_id, s.product_code,
           s.product_name
    FROM public.syba_sprsmsearchlist(id := p_id) s;
END
$$;

-- Each open requisition with its product, stock, quantity in transit and latest monitoring
-- check: the columns ERPWorkingTableDB.FillRSMDataRecord reads, text never NULL. quantity is
-- the requested plus the buffer quantity; filter is the requisition's text to search in.
DROP VIEW IF EXISTS qcommonselvinix_db.rsm_monitoring CASCADE;
CREATE VIEW qcommonselvinix_db.rsm_monitoring AS
WITH stock AS (
    SELECT pr.id AS product_id, coalesce(u.name, '') AS unit_name,
           pr.beginning_qty
           + coalesce((SELECT sum(rd.quantity) FROM syba_receivingdetail rd
                       JOIN syba_receiving rr ON rr.id = rd.receiving_id
                       WHERE rd.product_id = pr.id AND NOT rd.disable AND NOT rr.disable
                         AND rr.cancelled_date IS NULL AND coalesce(rr.cancelled_by, '') = ''), 0)
           - coalesce((SELECT sum(idt.quantity) FROM issuance_detail idt
                       JOIN issuance i ON i.id = idt.issuance_id
                       WHERE idt.product_id = pr.id AND NOT idt.disable AND NOT i.disable), 0)
             AS on_hand,
           coalesce((SELECT sum(l.quantity - l.received)
                     FROM (SELECT d.quantity, d.purchase_order_id, d.is_close,
                                  coalesce((SELECT sum(rd.quantity) FROM syba_receivingdetail rd
                                            WHERE rd.purchase_order_detail_id = d.id), 0) AS received
                           FROM purchase_order_detail d WHERE d.product_id = pr.id) l
                     JOIN syba_purchaseorder o ON o.id = l.purchase_order_id
                     WHERE o.post AND NOT o.disable AND coalesce(o.cancelled_by, '') = ''
                       AND NOT l.is_close AND l.quantity > l.received), 0) AS in_transit
    FROM syba_product pr
    LEFT JOIN unit u ON u.id = pr.unit_id)
SELECT r.id, r.dateprepared, r.dateneeded, coalesce(r.rsmnumber, '') AS rsmnumber,
       coalesce(r.jonumber, '') AS jonumber, coalesce(r.department, '') AS department,
       coalesce(r.requestedby, '') AS requestedby, coalesce(r.code, '') AS code,
       coalesce(r.description, '') AS description, r.rsmquantity,
       coalesce(r.purchasemeasure, '') AS purchasemeasure, r.bufferquantity, r.is_sample,
       r.disable, coalesce(r.remarks, '') AS remarks, coalesce(c.status, '') AS status,
       concat_ws(' ', r.rsmnumber, r.jonumber, r.department, r.requestedby, r.code,
                 r.description) AS filter,
       r.rsmquantity + r.bufferquantity AS quantity, coalesce(c.proceed, '') AS proceed,
       coalesce(s.on_hand, 0) AS warehouse_stock, 0::numeric AS sec_wrhs_stock,
       coalesce(s.in_transit, 0) AS in_transit, coalesce(s.unit_name, '') AS in_transit_unit,
       coalesce(c.id, 0) AS rsmmonitoringchecking_id, coalesce(s.on_hand, 0) AS inv_quantity,
       coalesce(s.unit_name, '') AS inv_unit
FROM public.rsm r
LEFT JOIN LATERAL (SELECT pr.id FROM syba_product pr
                   WHERE pr.code = r.code ORDER BY pr.id LIMIT 1) p ON true
LEFT JOIN stock s ON s.product_id = p.id
LEFT JOIN LATERAL (SELECT k.id, k.status, k.proceed
                   FROM qcommonselvinix_db.syba_rsmmonitoringchecking k
                   WHERE k.rsm_id = r.id AND NOT k.disable ORDER BY k.id DESC LIMIT 1) c ON true
WHERE NOT r."close" AND NOT r.is_cancel AND NOT r.disable;

-- syBa_spRSMMonitoringTableSearchList: the open requisitions prepared start_date to end_date
-- (whole days; DateTime.MinValue leaves that side open).
DROP FUNCTION IF EXISTS qcommonselvinix_db.syba_sprsmmonitoringtablesearchlist CASCADE;
CREATE FUNCTION qcommonselvinix_db.syba_sprsmmonitoringtablesearchlist(
    start_date                    timestamp DEFAULT NULL,
    end_date                      timestamp DEFAULT NULL,
    OUT id                        integer,
    OUT dateprepared              timestamp,
    OUT dateneeded                timestamp,
    OUT rsmnumber                 text,
    OUT jonumber                  text,
    OUT department                text,
    OUT requestedby               text,
    OUT code                      text,
    OUT description               text,
    OUT rsmquantity               numeric,
    OUT purchasemeasure           text,
    OUT bufferquantity            numeric,
    OUT is_sample                 boolean,
    OUT disable                   boolean,
    OUT remarks                   text,
    OUT status                    text,
    OUT filter                    text,
    OUT quantity                  numeric,
    OUT proceed                   text,
    OUT warehouse_stock           numeric,
    OUT sec_wrhs_stock            numeric,
    OUT in_transit                numeric,
    OUT in_transit_unit           text,
    OUT rsmmonitoringchecking_id  integer,
    OUT inv_quantity              numeric,
    OUT inv_unit                  text)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
DECLARE
    p_start_date date := CASE WHEN start_date > '0001-01-01' THEN start_date::date END;
    p_end_date   date := CASE WHEN end_date > '0001-01-01' THEN end_date::date END;
BEGIN
    RETURN QUERY
    SELECT * FROM qcommonselvinix_db.rsm_monitoring m
    WHERE (p_start_date IS NULL OR m.dateprepared >= p_start_date)
      AND (p_end_date IS NULL OR m.dateprepared < p_end_date + 1)
    ORDER BY m.dateprepared, m.id;
END
$$;

-- syBa_spRSMMonitoringTableSelectSingleItem: the open requisition with the given id.
DROP FUNCTION IF EXISTS qcommonselvinix_db.syba_sprsmmonitoringtableselectsingleitem CASCADE;
CREATE FUNCTION qcommonselvinix_db.syba_sprsmmonitoringtableselectsingleitem(
    INOUT id                      integer,
    OUT dateprepared              timestamp,
    OUT dateneeded                timestamp,
    OUT rsmnumber                 text,
    OUT jonumber                  text,
    OUT department                text,
    OUT requestedby               text,
    OUT code                      text,
    OUT description               text,
    OUT rsmquantity               numeric,
    OUT purchasemeasure           text,
    OUT bufferquantity            numeric,
    OUT is_sample                 boolean,
    OUT disable                   boolean,
    OUT remarks                   text,
    OUT status                    text,
    OUT filter                    text,
    OUT quantity                  numeric,
    OUT proceed                   text,
    OUT warehouse_stock           numeric,
    OUT sec_wrhs_stock            numeric,
    OUT in_transit                numeric,
    OUT in_transit_unit           text,
    OUT rsmmonitoringchecking_id  integer,
    OUT inv_quantity              numeric,
    OUT inv_unit                  text)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT * FROM qcommonselvinix_db.rsm_monitoring m WHERE m.id = p_id;
END
$$;

-- syBa_spBrowseRSMMonitoringSearchList: per requester, of the open requisitions whose QASA
-- transaction table holds table_indicator (any case; NULL = any): the days needed (YYYY-MM-DD,
-- in order, comma-separated) and how many requisitions.
DROP FUNCTION IF EXISTS qcommonselvinix_db.syba_spbrowsersmmonitoringsearchlist CASCADE;
CREATE FUNCTION qcommonselvinix_db.syba_spbrowsersmmonitoringsearchlist(
    table_indicator          text DEFAULT NULL,
    OUT requestedby          text,
    OUT dateneeded_list      text,
    OUT count_per_requested  integer)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
DECLARE
    p_indicator text := table_indicator;
BEGIN
    RETURN QUERY
    SELECT coalesce(r.requestedby, ''),
           coalesce(string_agg(DISTINCT to_char(r.dateneeded, 'YYYY-MM-DD'), ', '), ''),
           count(*)::integer
    FROM public.rsm r
    WHERE NOT r."close" AND NOT r.is_cancel AND NOT r.disable
      AND (p_indicator IS NULL OR coalesce(r.qasa_transac_table, '') ILIKE '%' || p_indicator || '%')
    GROUP BY coalesce(r.requestedby, '')
    ORDER BY 1;
END
$$;

-- syBa_fnGetListRSMMonitoringTransactionCount: of the open requisitions prepared start_date to
-- end_date (whole days; NULL or DateTime.MinValue leaves that side open): how many, how many
-- made from QASA transaction tables naming RSM, manufacturing and personalization (any case),
-- how many with no product of their code, and how many prepared today.
DROP FUNCTION IF EXISTS qcommonselvinix_db.syba_fngetlistrsmmonitoringtransactioncount CASCADE;
CREATE FUNCTION qcommonselvinix_db.syba_fngetlistrsmmonitoringtransactioncount(
    start_date                  timestamp,
    end_date                    timestamp,
    OUT "TotalOngoing"          integer,
    OUT "FromRsm"               integer,
    OUT "FromManufacturing"     integer,
    OUT "FromPersonalization"   integer,
    OUT "NoCodeCount"           integer,
    OUT "PreparedToday"         integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*)::integer,
           (count(*) FILTER (WHERE coalesce(r.qasa_transac_table, '') ILIKE '%rsm%'))::integer,
           (count(*) FILTER (WHERE coalesce(r.qasa_transac_table, '') ILIKE '%manufactur%'))::integer,
           (count(*) FILTER (WHERE coalesce(r.qasa_transac_table, '') ILIKE '%personali%'))::integer,
           (count(*) FILTER (WHERE NOT EXISTS (SELECT 1 FROM syba_product pr
                                               WHERE pr.code = r.code AND r.code <> '')))::integer,
           (count(*) FILTER (WHERE r.dateprepared::date = current_date))::integer
    FROM public.rsm r
    WHERE NOT r."close" AND NOT r.is_cancel AND NOT r.disable
      AND ($1 IS NULL OR $1 <= '0001-01-01' OR r.dateprepared >= $1::date)
      AND ($2 IS NULL OR $2 <= '0001-01-01' OR r.dateprepared < $2::date + 1);
$$;

-- The columns RsmMonitoringCheckingDB.FillDataRecord reads, text never NULL: the check with its
-- requisition's number and product name (the requisition's description when no product has
-- its code).
DROP VIEW IF EXISTS qcommonselvinix_db.rsm_monitoring_checking_list CASCADE;
CREATE VIEW qcommonselvinix_db.rsm_monitoring_checking_list AS
SELECT k.id, k.rsm_id, coalesce(k.status, '') AS status,
       coalesce(k.confirmed_by, '') AS confirmed_by, k.confirmed_datetime,
       coalesce(k.confirmed_remarks, '') AS confirmed_remarks, coalesce(k.proceed, '') AS proceed,
       coalesce(k.yes_by, '') AS yes_by, k.yes_datetime, coalesce(k.yes_remarks, '') AS yes_remarks,
       k.disable, coalesce(r.rsmnumber, '') AS rsm_no,
       coalesce(p.name, r.description, '') AS product_name
FROM qcommonselvinix_db.syba_rsmmonitoringchecking k
LEFT JOIN public.rsm r ON r.id = k.rsm_id
LEFT JOIN LATERAL (SELECT pr.name FROM syba_product pr
                   WHERE pr.code = r.code ORDER BY pr.id LIMIT 1) p ON true;

-- syBa_spRsmMonitoringCheckingSelectSingleItem: the check with the given id.
DROP FUNCTION IF EXISTS qcommonselvinix_db.syba_sprsmmonitoringcheckingselectsingleitem CASCADE;
CREATE FUNCTION qcommonselvinix_db.syba_sprsmmonitoringcheckingselectsingleitem(
    INOUT id                 integer,
    OUT rsm_id               integer,
    OUT status               text,
    OUT confirmed_by         text,
    OUT confirmed_datetime   timestamp,
    OUT confirmed_remarks    text,
    OUT proceed              text,
    OUT yes_by               text,
    OUT yes_datetime         timestamp,
    OUT yes_remarks          text,
    OUT disable              boolean,
    OUT rsm_no               text,
    OUT product_name         text)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT * FROM qcommonselvinix_db.rsm_monitoring_checking_list v WHERE v.id = p_id;
END
$$;

-- syBa_spRsmMonitoringCheckingSearchList: every check (RsmMonitoringCheckingDB sends no filter),
-- by id. With record_count given, one row whose record_count is their number.
DROP FUNCTION IF EXISTS qcommonselvinix_db.syba_sprsmmonitoringcheckingsearchlist CASCADE;
CREATE FUNCTION qcommonselvinix_db.syba_sprsmmonitoringcheckingsearchlist(
    INOUT record_count       integer DEFAULT NULL,
    OUT id                   integer,
    OUT rsm_id               integer,
    OUT status               text,
    OUT confirmed_by         text,
    OUT confirmed_datetime   timestamp,
    OUT confirmed_remarks    text,
    OUT proceed              text,
    OUT yes_by               text,
    OUT yes_datetime         timestamp,
    OUT yes_remarks          text,
    OUT disable              boolean,
    OUT rsm_no               text,
    OUT product_name         text)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
BEGIN
    IF record_count IS NOT NULL THEN
        record_count := (SELECT count(*)::integer FROM qcommonselvinix_db.rsm_monitoring_checking_list);
        RETURN NEXT;
        RETURN;
    END IF;
    RETURN QUERY
    SELECT NULL::integer, v.* FROM qcommonselvinix_db.rsm_monitoring_checking_list v ORDER BY v.id;
END
$$;

-- syBa_spRsmMonitoringCheckingInsertUpdateSingleItem: id 0 inserts a check (its id comes back in
-- id), any other id updates that one; rows_affected is 0 when no check has that id.
DROP FUNCTION IF EXISTS qcommonselvinix_db.syba_sprsmmonitoringcheckinginsertupdatesingleitem CASCADE;
CREATE FUNCTION qcommonselvinix_db.syba_sprsmmonitoringcheckinginsertupdatesingleitem(
    rsm_id              integer,
    status              text,
    confirmed_by        text,
    confirmed_datetime  timestamp,
    confirmed_remarks   text,
    proceed             text,
    yes_by              text,
    yes_datetime        timestamp,
    yes_remarks         text,
    INOUT id            integer,
    user_id             integer,
    OUT rows_affected   integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO qcommonselvinix_db.syba_rsmmonitoringchecking AS k
               (rsm_id, status, confirmed_by, confirmed_datetime, confirmed_remarks, proceed,
                yes_by, yes_datetime, yes_remarks, user_id)
        VALUES (rsm_id, status, confirmed_by, confirmed_datetime, confirmed_remarks, proceed,
                yes_by, yes_datetime, yes_remarks, user_id)
        RETURNING k.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    ELSE
        UPDATE qcommonselvinix_db.syba_rsmmonitoringchecking AS k
        SET rsm_id = rsm_id, status = status, confirmed_by = confirmed_by,
            confirmed_datetime = confirmed_datetime, confirmed_remarks = confirmed_remarks,
            proceed = proceed, yes_by = yes_by, yes_datetime = yes_datetime,
            yes_remarks = yes_remarks, user_id = user_id
        WHERE k.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spRsmMonitoringCheckingDeleteSingleItem: deletes the check; rows_affected is 0 for an
-- unknown id.
DROP FUNCTION IF EXISTS qcommonselvinix_db.syba_sprsmmonitoringcheckingdeletesingleitem CASCADE;
CREATE FUNCTION qcommonselvinix_db.syba_sprsmmonitoringcheckingdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM qcommonselvinix_db.syba_rsmmonitoringchecking AS k WHERE k.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
