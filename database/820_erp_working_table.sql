-- Requisitions of supplies and materials (RSM) as ERPWorkingTableDB saves, counts and deletes
-- them (syBa_spRsmInsertUpdateSingleItem, syBa_spRsmSearchList, syBa_spRsmDeleteSingleItem). Its
-- other calls, and every call of RsmDB, name qCommonSelvinix_db.dbo....: they stay on SQL Server.
-- The product of a requisition is the product (305) with the requisition's code.

CREATE TABLE IF NOT EXISTS rsm (
    id                           serial PRIMARY KEY,
    parent_id                    integer NOT NULL DEFAULT 0,
    dateprepared                 timestamp,
    dateneeded                   timestamp,
    rsmnumber                    text,
    jonumber                     text,
    department                   text,
    requestedby                  text,
    code                         text,
    description                  text,
    rsmquantity                  numeric NOT NULL DEFAULT 0,
    purchasemeasure              text,
    bufferquantity               numeric NOT NULL DEFAULT 0,
    is_sample                    boolean NOT NULL DEFAULT false,
    for_canvass                  boolean NOT NULL DEFAULT false,
    "close"                      boolean NOT NULL DEFAULT false,
    is_cancel                    boolean NOT NULL DEFAULT false,
    computer_name                text,
    remarks                      text,
    qasa_transac_id              integer NOT NULL DEFAULT 0,
    qasa_transac_table           text,
    qasa_transac_last_edit_date  timestamp,
    trigger_status_action        integer NOT NULL DEFAULT 0,
    disable                      boolean NOT NULL DEFAULT false,
    user_id                      integer NOT NULL DEFAULT 0
);

-- syBa_spRsmSearchList: the requisitions prepared start_date to end_date (whole days; a missing
-- bound or DateTime.MinValue leaves that side open), with the given id (NULL or 0 = any) and
-- whose QASA transaction table holds table_indicator (any case; NULL = any), in the columns
-- ERPWorkingTableDB.FillDataRecord reads. With record_count given, one row whose record_count
-- is the number of matches.
DROP FUNCTION IF EXISTS syba_sprsmsearchlist CASCADE;
CREATE FUNCTION syba_sprsmsearchlist(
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
LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
DECLARE
    p_count      boolean := record_count IS NOT NULL;
    p_start_date date := CASE WHEN start_date > '0001-01-01' THEN start_date::date END;
    p_end_date   date := CASE WHEN end_date > '0001-01-01' THEN end_date::date END;
    p_id         integer := coalesce(id, 0);
    p_indicator  text := table_indicator;
BEGIN
    IF p_count THEN
        record_count := (SELECT count(*)::integer FROM rsm r
                         WHERE (p_start_date IS NULL OR r.dateprepared >= p_start_date)
                           AND (p_end_date IS NULL OR r.dateprepared < p_end_date + 1)
                           AND (p_id = 0 OR r.id = p_id)
                           AND (p_indicator IS NULL
                                OR coalesce(r.qasa_transac_table, '') ILIKE '%' || p_indicator || '%'));
        RETURN NEXT;
        RETURN;
    END IF;
    RETURN QUERY
    SELECT NULL::integer, r.id, r.parent_id, r.dateprepared,
           r.dateneeded, coalesce(r.rsmnumber, ''), coalesce(r.jonumber, ''),
           coalesce(r.department, ''), coalesce(r.requestedby, ''), coalesce(r.code, ''),
           coalesce(r.description, ''), r.rsmquantity, coalesce(r.purchasemeasure, ''),
           r.bufferquantity, r.is_sample, r.disable, r.for_canvass, r."close", r.is_cancel,
           coalesce(r.computer_name, ''), coalesce(r.remarks, ''), r.qasa_transac_id,
           coalesce(r.qasa_transac_table, ''), r.qasa_transac_last_edit_date,
           r.trigger_status_action, coalesce(p.id, 0), coalesce(p.code, ''), coalesce(p.name, '')
    FROM rsm r
    LEFT JOIN LATERAL (SELECT pr.id, pr.code, pr.name FROM syba_product pr
                       WHERE pr.code = r.code ORDER BY pr.id LIMIT 1) p ON true
    WHERE (p_start_date IS NULL OR r.dateprepared >= p_start_date)
      AND (p_end_date IS NULL OR r.dateprepared < p_end_date + 1)
      AND (p_id = 0 OR r.id = p_id)
      AND (p_indicator IS NULL OR coalesce(r.qasa_transac_table, '') ILIKE '%' || p_indicator || '%')
    ORDER BY r.dateprepared, r.id;
END
$$;

-- syBa_spRsmInsertUpdateSingleItem: id 0 inserts a requisition (its id comes back in id), any
-- other id updates that one; rows_affected is 0 when no requisition has that id.
DROP FUNCTION IF EXISTS syba_sprsminsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_sprsminsertupdatesingleitem(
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
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO rsm AS r (dateprepared, dateneeded, rsmnumber, jonumber, department,
                              requestedby, code, description, rsmquantity, purchasemeasure,
                              bufferquantity, is_sample, for_canvass, "close", is_cancel,
                              computer_name, remarks, qasa_transac_id, qasa_transac_table,
                              qasa_transac_last_edit_date, trigger_status_action, user_id)
        VALUES (dateprepared, dateneeded, rsmnumber, jonumber, department, requestedby, code,
                description, rsmquantity, purchasemeasure, bufferquantity, is_sample, for_canvass,
                "close", is_cancel, computer_name, remarks, qasa_transac_id, qasa_transac_table,
                qasa_transac_last_edit_date, trigger_status_action, user_id)
        RETURNING r.id INTO id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    ELSE
        UPDATE rsm AS r
        SET dateprepared = dateprepared, dateneeded = dateneeded, rsmnumber = rsmnumber,
            jonumber = jonumber, department = department, requestedby = requestedby, code = code,
            description = description, rsmquantity = rsmquantity,
            purchasemeasure = purchasemeasure, bufferquantity = bufferquantity,
            is_sample = is_sample, for_canvass = for_canvass, "close" = "close",
            is_cancel = is_cancel, computer_name = computer_name, remarks = remarks,
            qasa_transac_id = qasa_transac_id, qasa_transac_table = qasa_transac_table,
            qasa_transac_last_edit_date = qasa_transac_last_edit_date,
            trigger_status_action = trigger_status_action, user_id = user_id
        WHERE r.id = id;
        GET DIAGNOSTICS rows_affected = ROW_COUNT;
    END IF;
END
$$;

-- syBa_spRsmDeleteSingleItem: deletes the requisition; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_sprsmdeletesingleitem CASCADE;
CREATE FUNCTION syba_sprsmdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM rsm AS r WHERE r.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
