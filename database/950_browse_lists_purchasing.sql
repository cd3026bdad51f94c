-- Browse lists of the purchasing chain: what is open for the next document.
-- * Canvass lines (CanvassDetailDB.GetListBrowse/GetItemBrowse): the selected supplier quotes of
--   approved canvasses that are not cancelled (103), less those a purchase order line (320) or,
--   with for_pr, a purchase request line (440) of a document not cancelled already took.
-- * Received lines for a non-conforming materials report (NonConfirmingMaterialsDetailDB
--   .GetListBrowseReceipts/GetItemBrowseReceipts): lines of posted receiving reports not
--   cancelled (420), less those a report not cancelled already holds (240), with their
--   inspection's status (450).
-- * Requisitions for a provision (ProvisionForSuppliesAndMaterialsDetailDB.GetListPsm/GetItemPsm):
--   requisitions (820) neither closed, cancelled nor disabled; has_product_code keeps those whose
--   code names a product (305), else those whose code names none.
-- * Report lines for a return to supplier (ReturnToSupplierDetailDB.GetListBrowseNcm/
--   GetItemBrowseNcm): lines of posted reports not cancelled (240), less those a return not
--   cancelled already holds (510).
-- Names come through product_lookup (206) and optional_lookup_text (005).

-- The columns CanvassDetailDB.FillDataRecordBrowse reads: a canvass line with one selected quote
-- (its supplier, price, currency and quantity), text never NULL.
DROP VIEW IF EXISTS canvass_detail_browse_list CASCADE;
CREATE VIEW canvass_detail_browse_list AS
SELECT x.id, x.canvass_id, coalesce(nullif(x.product_name, ''), (product_lookup(x.product_id)).name) AS product_name,
       (product_lookup(x.product_id)).code AS product_code, x.product_id,
       CASE WHEN s.supplier_quantity > 0 THEN s.supplier_quantity ELSE x.quantity END AS quantity,
       coalesce(x.remarks, '') AS remarks, x.unit_id,
       optional_lookup_text('unit', 'name', x.unit_id) AS unit_name, s.currency_id,
       coalesce(c.rsm_number, '') AS rsmnumber, s.price AS unit_price,
       optional_lookup_text('currency', 'code', s.currency_id) AS currency_code,
       s.supplier_id, optional_lookup_text('supplier', 'name', s.supplier_id) AS supplier_name,
       coalesce(c.date_prepared, '0001-01-01'::timestamp) AS date_prepared,
       coalesce(c.date_needed, '0001-01-01'::timestamp) AS date_needed,
       optional_lookup_text('personnel_list', 'name', c.prepared_by_id) AS prepared_by_name,
       coalesce(c.number, '') AS canvass_no,
       optional_lookup_text('syba_purchaserequest', 'number', c.purchase_request_id) AS pr_no,
       s.id AS canvass_detail_supplier_id,
       (c.status = 'Approved' AND coalesce(c.cancelled_by, '') = '' AND NOT c.disable) AS is_open
FROM canvass_detail x
JOIN syba_canvass c ON c.id = x.canvass_id
JOIN canvass_detail_supplier s ON s.canvass_detail_id = x.id AND s.supplier_selected AND NOT s.disable
WHERE NOT x.disable;

-- syBa_spCanvassDetailBrowseSelectSingleItem: the canvass line with the given id and its
-- selected quote.
DROP FUNCTION IF EXISTS syba_spcanvassdetailbrowseselectsingleitem CASCADE;
CREATE FUNCTION syba_spcanvassdetailbrowseselectsingleitem(
    INOUT id                        integer,
    OUT canvass_id                  integer,
    OUT product_name                text,
    OUT product_code                text,
    OUT product_id                  integer,
    OUT quantity                    numeric,
    OUT remarks                     text,
    OUT unit_id                     integer,
    OUT unit_name                   text,
    OUT currency_id                 integer,
    OUT rsmnumber                   text,
    OUT unit_price                  numeric,
    OUT currency_code               text,
    OUT supplier_id                 integer,
    OUT supplier_name               text,
    OUT date_prepared               timestamp,
    OUT date_needed                 timestamp,
    OUT prepared_by_name            text,
    OUT canvass_no                  text,
    OUT pr_no                       text,
    OUT canvass_detail_supplier_id  integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_id integer := id;
BEGIN
    RETURN QUERY
    SELECT v.id, v.canvass_id, v.product_name, v.product_code, v.product_id, v.quantity,
           v.remarks, v.unit_id, v.unit_name, v.currency_id, v.rsmnumber, v.unit_price,
           v.currency_code, v.supplier_id, v.supplier_name, v.date_prepared, v.date_needed,
           v.prepared_by_name, v.canvass_no, v.pr_no, v.canvass_detail_supplier_id
    FROM canvass_detail_browse_list v
    WHERE v.id = p_id
    ORDER BY v.canvass_detail_supplier_id;
END
$$;

-- syBa_spCanvassDetailBrowseSearchList: the open lines of canvass_id (0 = every canvass) not yet
-- on a purchase order, or with for_pr not yet on a purchase request.
DROP FUNCTION IF EXISTS syba_spcanvassdetailbrowsesearchlist CASCADE;
CREATE FUNCTION syba_spcanvassdetailbrowsesearchlist(
    INOUT canvass_id                integer DEFAULT 0,
    for_pr                          boolean DEFAULT false,
    OUT id                          integer,
    OUT product_name                text,
    OUT product_code                text,
    OUT product_id                  integer,
    OUT quantity                    numeric,
    OUT remarks                     text,
    OUT unit_id                     integer,
    OUT unit_name                   text,
    OUT currency_id                 integer,
    OUT rsmnumber                   text,
    OUT unit_price                  numeric,
    OUT currency_code               text,
    OUT supplier_id                 integer,
    OUT supplier_name               text,
    OUT date_prepared               timestamp,
    OUT date_needed                 timestamp,
    OUT prepared_by_name            text,
    OUT canvass_no                  text,
    OUT pr_no                       text,
    OUT canvass_detail_supplier_id  integer)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_canvass_id integer := coalesce(canvass_id, 0);
    p_for_pr boolean := coalesce(for_pr, false);
BEGIN
    RETURN QUERY
    SELECT v.canvass_id, v.id, v.product_name, v.product_code, v.product_id, v.quantity,
           v.remarks, v.unit_id, v.unit_name, v.currency_id, v.rsmnumber, v.unit_price,
           v.currency_code, v.supplier_id, v.supplier_name, v.date_prepared, v.date_needed,
           v.prepared_by_name, v.canvass_no, v.pr_no, v.canvass_detail_supplier_id
    FROM canvass_detail_browse_list v
    WHERE v.is_open
      AND (p_canvass_id = 0 OR v.canvass_id = p_canvass_id)
      AND (p_for_pr OR NOT EXISTS (
              SELECT 1 FROM purchase_order_detail d
              JOIN syba_purchaseorder o ON o.id = d.purchase_order_id
              WHERE d.canvass_detail_supplier_id = v.canvass_detail_supplier_id
                AND coalesce(o.cancelled_by, '') = ''))
      AND (NOT p_for_pr OR NOT EXISTS (
              SELECT 1 FROM syba_purchaserequestdetail d
              JOIN syba_purchaserequest r ON r.id = d.purchase_request_id
              WHERE d.canvass_detail_supplier_id = v.canvass_detail_supplier_id
                AND coalesce(r.cancelled_by, '') = ''))
    ORDER BY v.canvass_id, v.id, v.canvass_detail_supplier_id;
END
$$;

-- The columns NonConfirmingMaterialsDetailDB.FillDataRecordBrowseReceipts reads: a line of a
-- posted receiving report not cancelled, its order's number, supplier, item and inspection.
DROP VIEW IF EXISTS receiving_detail_browse_receipts_list CASCADE;
CREATE VIEW receiving_detail_browse_receipts_list AS
SELECT d.id AS receiving_detail_id, d.product_id, coalesce(r.number, '') AS receiving_no,
       coalesce(o.number, '') AS purchase_order_no, r.supplier_id,
       optional_lookup_text('supplier', 'name', r.supplier_id) AS supplier_name,
       (product_lookup(d.product_id)).code AS item_code,
       coalesce(nullif(d.product_name, ''), (product_lookup(d.product_id)).name) AS item_name,
       d.quantity AS inventory_qty, coalesce(d.unit_name, '') AS inventory_unit_name,
       coalesce((SELECT i.status FROM syba_receiptsmaterialsinspection i
                 WHERE i.receiving_detail_id = d.id AND i.disable = 0
                 ORDER BY i.id DESC LIMIT 1), '') AS inspection_status,
       coalesce(d.remarks, '') AS remarks
FROM syba_receivingdetail d
JOIN syba_receiving r ON r.id = d.receiving_id
LEFT JOIN syba_purchaseorder o ON o.id = r.purchase_order_id
WHERE r.post AND coalesce(r.cancelled_by, '') = '' AND NOT r.disable AND NOT d.disable;

-- syBa_spNonConfirmingMaterialsSearchList_BrowseReceipts: the received lines no report not
-- cancelled holds yet.
DROP FUNCTION IF EXISTS syba_spnonconfirmingmaterialssearchlist_browsereceipts CASCADE;
CREATE FUNCTION syba_spnonconfirmingmaterialssearchlist_browsereceipts()
RETURNS SETOF receiving_detail_browse_receipts_list
LANGUAGE sql AS $$
    SELECT v.* FROM receiving_detail_browse_receipts_list v
    WHERE NOT EXISTS (SELECT 1 FROM non_confirming_materials_detail n
                      JOIN non_confirming_materials m ON m.id = n.ncm_id
                      WHERE n.receiving_detail_id = v.receiving_detail_id
                        AND coalesce(m.cancelled_by, '') = '')
    ORDER BY v.receiving_no, v.receiving_detail_id;
$$;

-- syBa_spNonConfirmingMaterialsSelectSingleItem_BrowseReceipts: the received line with the given
-- id.
DROP FUNCTION IF EXISTS syba_spnonconfirmingmaterialsselectsingleitem_browsereceipts CASCADE;
CREATE FUNCTION syba_spnonconfirmingmaterialsselectsingleitem_browsereceipts(
    receiving_detail_id integer)
RETURNS SETOF receiving_detail_browse_receipts_list
LANGUAGE sql AS $$
    SELECT v.* FROM receiving_detail_browse_receipts_list v WHERE v.receiving_detail_id = $1;
$$;

-- The columns ProvisionForSuppliesAndMaterialsDetailDB.FillDataRecordForBrowse reads: an open
-- requisition and the product its code names (0 and '' when none).
DROP VIEW IF EXISTS rsm_browse_psm_list CASCADE;
CREATE VIEW rsm_browse_psm_list AS
SELECT r.id, r.parent_id, coalesce(r.rsmnumber, '') AS number,
       coalesce(r.dateprepared, '0001-01-01'::timestamp) AS dateprepared,
       coalesce(r.dateneeded, '0001-01-01'::timestamp) AS dateneeded,
       coalesce(r.department, '') AS department, coalesce(r.requestedby, '') AS requestedby,
       coalesce(r.code, '') AS code, coalesce(r.description, '') AS description,
       coalesce(r.remarks, '') AS remarks, coalesce(p.id, 0) AS product_id,
       coalesce(p.code, '') AS product_code, coalesce(p.name, '') AS product_name
FROM rsm r
LEFT JOIN LATERAL (SELECT pr.id, pr.code, pr.name FROM syba_product pr
                   WHERE pr.code = r.code ORDER BY pr.id LIMIT 1) p ON true
WHERE NOT r."close" AND NOT r.is_cancel AND NOT r.disable;

-- syBa_spProvisionForSuppliesAndMaterialsSelectSingleItemBrowsing: the open requisition with the
-- given id.
DROP FUNCTION IF EXISTS syba_spprovisionforsuppliesandmaterialsselectsingleitembrowsing CASCADE;
CREATE FUNCTION syba_spprovisionforsuppliesandmaterialsselectsingleitembrowsing(id integer)
RETURNS SETOF rsm_browse_psm_list
LANGUAGE sql AS $$
    SELECT v.* FROM rsm_browse_psm_list v WHERE v.id = $1;
$$;

-- syBa_spProvisionForSuppliesAndMaterialsSearchListBrowsing: the open requisitions whose code
-- names a product (has_product_code) or names none.
DROP FUNCTION IF EXISTS syba_spprovisionforsuppliesandmaterialssearchlistbrowsing CASCADE;
CREATE FUNCTION syba_spprovisionforsuppliesandmaterialssearchlistbrowsing(
    has_product_code boolean DEFAULT true)
RETURNS SETOF rsm_browse_psm_list
LANGUAGE sql AS $$
    SELECT v.* FROM rsm_browse_psm_list v
    WHERE (v.product_id <> 0) = coalesce($1, true)
    ORDER BY v.dateprepared, v.id;
$$;

-- The columns ReturnToSupplierDetailDB.FillDataRecordBrowseNcm reads: a line of a posted report
-- not cancelled, with the report's number, order number and supplier.
DROP VIEW IF EXISTS ncm_detail_browse_rts_list CASCADE;
CREATE VIEW ncm_detail_browse_rts_list AS
SELECT d.id AS ncm_detail_id, d.product_id, d.ncm_id, coalesce(m.number, '') AS ncm_no,
       coalesce(m.purchase_order_no, '') AS purchase_order_no, m.supplier_id,
       optional_lookup_text('supplier', 'name', m.supplier_id) AS supplier_name,
       (product_lookup(d.product_id)).code AS item_code,
       (product_lookup(d.product_id)).name AS item_name,
       d.used_quantity, d.unused_quantity, coalesce(d.inventory_unit, '') AS inventory_unit,
       coalesce(d.remarks, '') AS remarks
FROM non_confirming_materials_detail d
JOIN non_confirming_materials m ON m.id = d.ncm_id
WHERE m.post AND coalesce(m.cancelled_by, '') = '' AND NOT m.disable AND NOT d.disable;

-- syBa_spReturnToSupplierSearchList_BrowseNcm: the report lines no return not cancelled holds
-- yet.
DROP FUNCTION IF EXISTS syba_spreturntosuppliersearchlist_browsencm CASCADE;
CREATE FUNCTION syba_spreturntosuppliersearchlist_browsencm()
RETURNS SETOF ncm_detail_browse_rts_list
LANGUAGE sql AS $$
    SELECT v.* FROM ncm_detail_browse_rts_list v
    WHERE NOT EXISTS (SELECT 1 FROM return_to_supplier_detail t
                      JOIN return_to_supplier r ON r.id = t.return_to_supplier_id
                      WHERE t.ncm_detail_id = v.ncm_detail_id
                        AND coalesce(r.cancelled_by, '') = '')
    ORDER BY v.ncm_no, v.ncm_detail_id;
$$;

-- syBa_spReturnToSupplierSelectSingleItem_BrowseNcm: the report line with the given id.
DROP FUNCTION IF EXISTS syba_spreturntosupplierselectsingleitem_browsencm CASCADE;
CREATE FUNCTION syba_spreturntosupplierselectsingleitem_browsencm(ncm_detail_id integer)
RETURNS SETOF ncm_detail_browse_rts_list
LANGUAGE sql AS $$
    SELECT v.* FROM ncm_detail_browse_rts_list v WHERE v.ncm_detail_id = $1;
$$;
