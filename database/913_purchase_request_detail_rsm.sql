-- The requisition lines a purchase request can still take (PurchaseRequestDetailDB
-- .GetPurchaseRequestDetailRSMData / GetItemPurchaseRequestDetailRSM): each open requisition
-- (rsm, 820_erp_working_table.sql: neither closed, cancelled nor disabled) with the quantity it
-- asks for (requested plus buffer) less what the lines of purchase requests neither cancelled nor
-- disabled (440_purchase_request.sql) already take from it (rsm_detail_ref_id), when more than
-- nothing is left. ref_id is the requisition the line belongs to (its parent, else itself); the
-- product is the one with the requisition's code (305), the department the one whose code or
-- name the requisition names (050), the unit the requisition's purchase measure, else the
-- product's (603). A requisition names no warehouse: warehouse_code is ''.

DROP VIEW IF EXISTS purchase_request_detail_rsm_open CASCADE;
CREATE VIEW purchase_request_detail_rsm_open AS
SELECT r.id, CASE WHEN r.parent_id <> 0 THEN r.parent_id ELSE r.id END AS ref_id,
       r.id AS pr_rsm_detail_id, r.dateprepared AS ref_date,
       coalesce(r.rsmnumber, '') AS rsm_number, coalesce(r.requestedby, '') AS requested_by_name,
       coalesce(d.code, '') AS department_code, ''::text AS warehouse_code,
       coalesce(p.code, r.code, '') AS product_code,
       r.rsmquantity + r.bufferquantity - t.taken AS quantity, coalesce(r.remarks, '') AS remarks,
       coalesce(p.id, 0) AS product_id, coalesce(p.name, r.description, '') AS product_name,
       coalesce(nullif(r.purchasemeasure, ''), u.name, '') AS unit_name,
       coalesce(d.name, r.department, '') AS department_name
FROM rsm r
CROSS JOIN LATERAL (SELECT coalesce(sum(pd.quantity), 0) AS taken
                    FROM syba_purchaserequestdetail pd
                    JOIN syba_purchaserequest pq ON pq.id = pd.purchase_request_id
                    WHERE pd.rsm_detail_ref_id = r.id AND NOT pd.disable AND NOT pq.disable
                      AND pq.cancelled_date IS NULL AND coalesce(pq.cancelled_by, '') = '') t
LEFT JOIN LATERAL (SELECT pr.id, pr.code, pr.name, pr.unit_id FROM syba_product pr
                   WHERE pr.code = r.code ORDER BY pr.id LIMIT 1) p ON true
LEFT JOIN unit u ON u.id = p.unit_id
LEFT JOIN LATERAL (SELECT dp.code, dp.name FROM department dp
                   WHERE dp.code = r.department OR dp.name = r.department
                   ORDER BY dp.id LIMIT 1) d ON true
WHERE NOT r."close" AND NOT r.is_cancel AND NOT r.disable
  AND r.rsmquantity + r.bufferquantity > t.taken;

-- syBa_spApiPurchaseRequestDetailFromRSMBrowseSelectSingleItem: the open requisition line with
-- the given id.
DROP FUNCTION IF EXISTS syba_spapipurchaserequestdetailfromrsmbrowseselectsingleitem CASCADE;
CREATE FUNCTION syba_spapipurchaserequestdetailfromrsmbrowseselectsingleitem(
    INOUT id               integer,
    OUT ref_id             integer,
    OUT pr_rsm_detail_id   integer,
    OUT ref_date           timestamp,
    OUT rsm_number         text,
    OUT requested_by_name  text,
    OUT department_code    text,
    OUT warehouse_code     text,
    OUT product_code       text,
    OUT quantity           numeric,
    OUT remarks            text,
    OUT product_id         integer,
    OUT product_name       text,
    OUT unit_name          text,
    OUT department_name    text)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT * FROM purchase_request_detail_rsm_open v WHERE v.id = p_id;
END
$$;

-- syBa_spApiPurchaseRequestDetailFromRSMBrowseSearchList: the open requisition lines prepared
-- start_date to end_date (whole days; DateTime.MinValue leaves that side open), the one with
-- the given id only when id is given (NULL or 0 = any), by date.
DROP FUNCTION IF EXISTS syba_spapipurchaserequestdetailfromrsmbrowsesearchlist CASCADE;
CREATE FUNCTION syba_spapipurchaserequestdetailfromrsmbrowsesearchlist(
    start_date             timestamp DEFAULT NULL,
    end_date               timestamp DEFAULT NULL,
    INOUT id               integer DEFAULT NULL,
    OUT ref_id             integer,
    OUT pr_rsm_detail_id   integer,
    OUT ref_date           timestamp,
    OUT rsm_number         text,
    OUT requested_by_name  text,
    OUT department_code    text,
    OUT warehouse_code     text,
    OUT product_code       text,
    OUT quantity           numeric,
    OUT remarks            text,
    OUT product_id         integer,
    OUT product_name       text,
    OUT unit_name          text,
    OUT department_name    text)
RETURNS SETOF record
LANGUAGE plpgsql STABLE AS $$
DECLARE
    p_start_date date := CASE WHEN start_date > '0001-01-01' THEN start_date::date END;
    p_end_date   date := CASE WHEN end_date > '0001-01-01' THEN end_date::date END;
    p_id         integer := coalesce(id, 0);
BEGIN
    RETURN QUERY
    SELECT * FROM purchase_request_detail_rsm_open v
    WHERE (p_start_date IS NULL OR v.ref_date >= p_start_date)
      AND (p_end_date IS NULL OR v.ref_date < p_end_date + 1)
      AND (p_id = 0 OR v.pr_rsm_detail_id = p_id)
    ORDER BY v.ref_date, v.id;
END
$$;
