-- Products through ProductDB (no manager wraps it): find, list, count, search materials, save,
-- stage an imported row and delete, on syba_product (305). A product's stock comes from the
-- documents that move it: receiving lines (420) in, returns to supplier (510) out, issuance lines
-- (220) out, returns to warehouse (530) in, sales invoice lines (540) out, each of a document
-- not disabled nor cancelled. Its names come from unit (603), product_type (301),
-- product_category (204), inventory_category (201), currency (040) and personnel (205).

-- The day a product is entered (ProductDB reads it as date; its searches filter on it).
ALTER TABLE syba_product ADD COLUMN IF NOT EXISTS date timestamp NOT NULL DEFAULT now();

-- product_movements: per product, what the documents dated p_start to p_end (whole days; NULL =
-- open) moved: received quantity and its cost (quantity x price), returned to supplier (used and
-- unused quantity), issued, returned to warehouse and sold.
DROP FUNCTION IF EXISTS product_movements CASCADE;
CREATE FUNCTION product_movements(
    p_start  date,
    p_end    date)
RETURNS TABLE (product_id integer, received_qty numeric, received_cost numeric,
               return_qty numeric, issued_qty numeric, return_to_warehouse_qty numeric,
               sales_qty numeric)
LANGUAGE sql STABLE AS $$
    SELECT m.product_id, sum(m.rcv), sum(m.rcv_cost), sum(m.ret), sum(m.iss), sum(m.rtw),
           sum(m.sal)
    FROM (SELECT d.product_id, d.quantity AS rcv, d.quantity * d.price AS rcv_cost,
                 0::numeric AS ret, 0::numeric AS iss, 0::numeric AS rtw, 0::numeric AS sal,
                 coalesce(r.date, r.date_filed)::date AS day
          FROM syba_receivingdetail d
          JOIN syba_receiving r ON r.id = d.receiving_id
          WHERE NOT d.disable AND NOT r.disable AND coalesce(r.cancelled_by, '') = ''
          UNION ALL
          SELECT d.product_id, 0, 0, d.used_quantity + d.unused_quantity, 0, 0, 0, t.date::date
          FROM return_to_supplier_detail d
          JOIN return_to_supplier t ON t.id = d.return_to_supplier_id
          WHERE NOT d.disable AND NOT t.disable AND coalesce(t.cancelled_by, '') = ''
          UNION ALL
          SELECT d.product_id, 0, 0, 0, d.quantity, 0, 0, t.date::date
          FROM issuance_detail d
          JOIN issuance t ON t.id = d.issuance_id
          WHERE NOT d.disable AND NOT t.disable
          UNION ALL
          SELECT d.product_id, 0, 0, 0, 0, d.quantity, 0, t.date::date
          FROM return_to_warehouse_detail d
          JOIN return_to_warehouse t ON t.id = d.return_to_warehouse_id
          WHERE NOT d.disable AND NOT t.disable AND coalesce(t.cancelled_by, '') = ''
          UNION ALL
          SELECT d.product_id, 0, 0, 0, 0, 0, d.quantity, t.date::date
          FROM sales_invoice_detail d
          JOIN sales_invoice t ON t.id = d.salesinvoice_id
          WHERE NOT d.disable AND NOT t.disable AND coalesce(t.cancelled_by, '') = '') m
    WHERE (p_start IS NULL OR m.day >= p_start)
      AND (p_end IS NULL OR m.day <= p_end)
    GROUP BY m.product_id;
$$;

-- product_stock: per product, on hand (beginning quantity plus everything moved so far), buffer
-- (its own plus the open requisitions' buffers in the ERP working table, 820, by product code),
-- goods in transit (its own plus what posted, open purchase orders still await, as 730 counts
-- it) and the lowest stock wanted (reorder level plus buffer).
DROP VIEW IF EXISTS product_stock CASCADE;
CREATE VIEW product_stock AS
SELECT p.id AS product_id,
       p.beginning_qty + coalesce(m.received_qty, 0) - coalesce(m.return_qty, 0)
           - coalesce(m.issued_qty, 0) + coalesce(m.return_to_warehouse_qty, 0)
           - coalesce(m.sales_qty, 0) AS onhand_qty,
       p.buffer_qty + coalesce(e.buffer, 0) AS buffer_qty,
       p.git_qty + coalesce(g.in_transit, 0) AS git_qty,
       p.reorder_level + p.buffer_qty + coalesce(e.buffer, 0) AS minimum_qty
FROM syba_product p
LEFT JOIN product_movements(NULL, NULL) m ON m.product_id = p.id
LEFT JOIN (SELECT r.code, sum(r.bufferquantity) AS buffer
           FROM rsm r
           WHERE NOT r.disable AND NOT r."close" AND NOT r.is_cancel
           GROUP BY r.code) e ON e.code = p.code
LEFT JOIN (SELECT l.product_id, sum(l.quantity - l.received) AS in_transit
           FROM (SELECT d.product_id, d.purchase_order_id, d.quantity, d.is_close,
                        purchase_order_detail_received(d.id) AS received
                 FROM purchase_order_detail d) l
           JOIN syba_purchaseorder o ON o.id = l.purchase_order_id
           WHERE o.post AND NOT o.disable AND coalesce(o.cancelled_by, '') = ''
             AND NOT l.is_close AND l.quantity > l.received
           GROUP BY l.product_id) g ON g.product_id = p.id;

-- The columns ProductDB.FillDataRecord reads, text never NULL. status: Disapproved, Approved or
-- For Approval, by who signed; the quantities it reads as int are whole numbers.
DROP VIEW IF EXISTS product_list CASCADE;
CREATE VIEW product_list AS
SELECT p.id, p.date, coalesce(p.code, '') AS code, coalesce(p.name, '') AS name,
       coalesce(u.name, '') AS unit_name, p.unit_id, p.product_type_id,
       coalesce(t.name, '') AS product_type_name, coalesce(c.name, '') AS product_category_name,
       p.product_category_id, p.post, p.disable, p.is_emv, p.tracking_id, p.location_id,
       p.grouping_id, p.currency_id, coalesce(cu.code, '') AS currency, p.purchase_id,
       p.inventory_id, p.inventory_type_id, coalesce(ic.name, '') AS inventory_type_name,
       p.discrepancy_rate, p.reorder_level, p.card_equivalent, p.is_convertion, p.approved_by_id,
       coalesce(concat_ws(' ', nullif(a.first_name, ''), nullif(a.middle_name, ''), nullif(a.last_name, '')), '') AS approved_by_name,
       p.unit_price, p.unit_cost, p.beginning_qty,
       round(s.onhand_qty)::integer AS updated_onhand_qty,
       round(s.minimum_qty)::integer AS minimum_qty,
       round(s.buffer_qty)::integer AS buffer_qty_w_erp,
       round(s.git_qty)::integer AS git_qty_frm_po,
       p.convertion_value, p.percentage_value, p.operator_id, p.disapproved_by_id,
       coalesce(concat_ws(' ', nullif(x.first_name, ''), nullif(x.middle_name, ''), nullif(x.last_name, '')), '') AS disapproved_by_name,
       p.department_id, p.supplier_id, coalesce(p.remarks, '') AS remarks,
       CASE WHEN p.disapproved_by_id <> 0 THEN 'Disapproved'
            WHEN p.approved_by_id <> 0 THEN 'Approved'
            ELSE 'For Approval' END AS status,
       CASE WHEN p.disapproved_by_id <> 0
            THEN coalesce(concat_ws(' ', nullif(x.first_name, ''), nullif(x.middle_name, ''), nullif(x.last_name, '')), '')
            ELSE coalesce(concat_ws(' ', nullif(a.first_name, ''), nullif(a.middle_name, ''), nullif(a.last_name, '')), '')
       END AS approved_disapproved_by_name,
       p.atc_code_id, coalesce(p.item_type, '') AS item_type, p.is_from_canvass_reg,
       p.from_canvass_detail_id_item, coalesce(p.short_name, '') AS short_name,
       p.chart_of_account_id_payable, p.chart_of_account_id_sales, p.cash_disbursement_id,
       p.cash_receipts_id
FROM syba_product p
JOIN product_stock s ON s.product_id = p.id
LEFT JOIN unit u ON u.id = p.unit_id
LEFT JOIN product_type t ON t.id = p.product_type_id
LEFT JOIN product_category c ON c.id = p.product_category_id
LEFT JOIN inventory_category ic ON ic.id = p.inventory_type_id
LEFT JOIN currency cu ON cu.id = p.currency_id
LEFT JOIN personnel a ON a.id = p.approved_by_id
LEFT JOIN personnel x ON x.id = p.disapproved_by_id;

-- syBa_spProductSelectSingleItem: the product with the given id.
DROP FUNCTION IF EXISTS syba_spproductselectsingleitem CASCADE;
CREATE FUNCTION syba_spproductselectsingleitem(id integer)
RETURNS SETOF product_list
LANGUAGE sql STABLE AS $$
    SELECT v.* FROM product_list v WHERE v.id = syba_spproductselectsingleitem.id;
$$;

-- The rows syBa_spProductSearchList returns: a product with record_count (NULL in a list).
DROP VIEW IF EXISTS product_search_row CASCADE;
CREATE VIEW product_search_row AS
SELECT NULL::integer AS record_count, v.* FROM product_list v;

-- syBa_spProductSearchList: products entered from start_date to end_date (whole days; left out =
-- open), with the id (0 = any) and whose item type is filter_item_type (any case; NULL or '' =
-- any), by code. GetList sends id and filter_item_type, SelectCountForGetList record_count, the
-- dates and id. With record_count given, one row whose record_count is the number of matches.
DROP FUNCTION IF EXISTS syba_spproductsearchlist CASCADE;
CREATE FUNCTION syba_spproductsearchlist(
    record_count      integer DEFAULT NULL,
    start_date        timestamp DEFAULT NULL,
    end_date          timestamp DEFAULT NULL,
    id                integer DEFAULT 0,
    filter_item_type  text DEFAULT NULL)
RETURNS SETOF product_search_row
LANGUAGE plpgsql AS $$
DECLARE
    p_count_only boolean := record_count IS NOT NULL;
    p_start date := start_date::date;
    p_end date := end_date::date;
    p_id integer := coalesce(id, 0);
    p_type text := nullif(filter_item_type, '');
    p_row product_search_row;
BEGIN
    IF p_count_only THEN
        SELECT count(*)::integer INTO p_row.record_count
        FROM product_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (p_id = 0 OR v.id = p_id)
          AND (p_type IS NULL OR lower(v.item_type) = lower(p_type));
        RETURN NEXT p_row;
    ELSE
        RETURN QUERY
        SELECT NULL::integer, v.*
        FROM product_list v
        WHERE (p_start IS NULL OR v.date >= p_start)
          AND (p_end IS NULL OR v.date < p_end + 1)
          AND (p_id = 0 OR v.id = p_id)
          AND (p_type IS NULL OR lower(v.item_type) = lower(p_type))
        ORDER BY v.code, v.id;
    END IF;
END
$$;

-- syBa_fnGetListSearchMaterials: every product not disabled, with its item type and what is on
-- hand, by code.
DROP FUNCTION IF EXISTS syba_fngetlistsearchmaterials CASCADE;
CREATE FUNCTION syba_fngetlistsearchmaterials()
RETURNS TABLE (id integer, code text, name text, item_type text, updated_onhand_qty integer)
LANGUAGE sql STABLE AS $$
    SELECT v.id, v.code, v.name, v.item_type, v.updated_onhand_qty
    FROM product_list v
    WHERE NOT v.disable
    ORDER BY v.code, v.id;
$$;

-- syBa_spProductInsertUpdateSingleItem: id 0 inserts and returns the new id; any other id
-- updates that product. rows_affected is 0 when no product has the id.
DROP FUNCTION IF EXISTS syba_spproductinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spproductinsertupdatesingleitem(
    code                         text,
    name                         text,
    unit_id                      integer,
    product_type_id              integer,
    product_category_id          integer,
    post                         boolean,
    is_emv                       boolean,
    tracking_id                  integer,
    location_id                  integer,
    grouping_id                  integer,
    currency_id                  integer,
    purchase_id                  integer,
    inventory_id                 integer,
    inventory_type_id            integer,
    discrepancy_rate             numeric,
    reorder_level                numeric,
    card_equivalent              numeric,
    is_convertion                boolean,
    approved_by_id               integer,
    unit_price                   numeric,
    unit_cost                    numeric,
    beginning_qty                numeric,
    buffer_qty                   integer,
    git_qty                      integer,
    convertion_value             numeric,
    percentage_value             numeric,
    operator_id                  integer,
    disapproved_by_id            integer,
    department_id                integer,
    supplier_id                  integer,
    remarks                      text,
    item_type                    text,
    is_from_canvass_reg          boolean,
    from_canvass_detail_id_item  integer,
    short_name                   text,
    chart_of_account_id_payable  integer,
    chart_of_account_id_sales    integer,
    atc_code_id                  integer,
    cash_disbursement_id         integer,
    cash_receipts_id             integer,
    INOUT id                     integer,
    user_id                      integer,
    OUT rows_affected            integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_product AS p (
            code, name, unit_id, product_type_id, product_category_id, post, is_emv,
            tracking_id, location_id, grouping_id, currency_id, purchase_id, inventory_id,
            inventory_type_id, discrepancy_rate, reorder_level, card_equivalent, is_convertion,
            approved_by_id, unit_price, unit_cost, beginning_qty, buffer_qty, git_qty,
            convertion_value, percentage_value, operator_id, disapproved_by_id, department_id,
            supplier_id, remarks, item_type, is_from_canvass_reg, from_canvass_detail_id_item,
            short_name, chart_of_account_id_payable, chart_of_account_id_sales, atc_code_id,
            cash_disbursement_id, cash_receipts_id, user_id)
        VALUES (
            code, name, unit_id, product_type_id, product_category_id, post, is_emv,
            tracking_id, location_id, grouping_id, currency_id, purchase_id, inventory_id,
            inventory_type_id, discrepancy_rate, reorder_level, card_equivalent, is_convertion,
            approved_by_id, unit_price, unit_cost, beginning_qty, buffer_qty, git_qty,
            convertion_value, percentage_value, operator_id, disapproved_by_id, department_id,
            supplier_id, remarks, item_type, is_from_canvass_reg, from_canvass_detail_id_item,
            short_name, chart_of_account_id_payable, chart_of_account_id_sales, atc_code_id,
            cash_disbursement_id, cash_receipts_id, user_id)
        RETURNING p.id INTO id;
    ELSE
        UPDATE syba_product AS p
        SET code = code, name = name, unit_id = unit_id, product_type_id = product_type_id,
            product_category_id = product_category_id, post = post, is_emv = is_emv,
            tracking_id = tracking_id, location_id = location_id, grouping_id = grouping_id,
            currency_id = currency_id, purchase_id = purchase_id, inventory_id = inventory_id,
            inventory_type_id = inventory_type_id, discrepancy_rate = discrepancy_rate,
            reorder_level = reorder_level, card_equivalent = card_equivalent,
            is_convertion = is_convertion, approved_by_id = approved_by_id,
            unit_price = unit_price, unit_cost = unit_cost, beginning_qty = beginning_qty,
            buffer_qty = buffer_qty, git_qty = git_qty, convertion_value = convertion_value,
            percentage_value = percentage_value, operator_id = operator_id,
            disapproved_by_id = disapproved_by_id, department_id = department_id,
            supplier_id = supplier_id, remarks = remarks, item_type = item_type,
            is_from_canvass_reg = is_from_canvass_reg,
            from_canvass_detail_id_item = from_canvass_detail_id_item, short_name = short_name,
            chart_of_account_id_payable = chart_of_account_id_payable,
            chart_of_account_id_sales = chart_of_account_id_sales, atc_code_id = atc_code_id,
            cash_disbursement_id = cash_disbursement_id, cash_receipts_id = cash_receipts_id,
            user_id = user_id
        WHERE p.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- Imported item rows as the import file gives them, all text, staged before they become
-- products (ProductDB.SaveImportProductToTempTbl). The columns keep the DAL's parameter names.
CREATE TABLE IF NOT EXISTS syba_producttemptableforimportitems (
    id                    serial PRIMARY KEY,
    "ItemType"            text,
    "ItemCategory"        text,
    "Project"             text,
    "ProjectPhase"        text,
    "ProjectDescription"  text,
    "ItemCode"            text,
    "Description"         text,
    "InventoryCategory"   text,
    "ItemGrouping"        text,
    "Tracking"            text,
    "Location"            text,
    "Department"          text,
    "Supplier"            text,
    "Currency"            text,
    "PurchaseUnit"        text,
    "InventoryUnit"       text,
    "ConversionOperator"  text,
    "ConversionValue"     text,
    "DiscrepancyRate"     text,
    "ReorderLevel"        text,
    "BeginningQty"        text,
    "BufferQty"           text,
    "GITQty"              text,
    "UnitCost"            text,
    "UnitPrice"           text,
    "ATCCode"             text,
    "Remarks"             text,
    user_id               integer NOT NULL DEFAULT 0
);

-- syBa_spProductTempTableForImportItemsInsertUpdateSingleItem: id 0 stages a new row and returns
-- its id; any other id updates that staged row. rows_affected is 0 when no row has the id.
DROP FUNCTION IF EXISTS syba_spproducttemptableforimportitemsinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spproducttemptableforimportitemsinsertupdatesingleitem(
    "ItemType"            text,
    "ItemCategory"        text,
    "Project"             text,
    "ProjectPhase"        text,
    "ProjectDescription"  text,
    "ItemCode"            text,
    "Description"         text,
    "InventoryCategory"   text,
    "ItemGrouping"        text,
    "Tracking"            text,
    "Location"            text,
    "Department"          text,
    "Supplier"            text,
    "Currency"            text,
    "PurchaseUnit"        text,
    "InventoryUnit"       text,
    "ConversionOperator"  text,
    "ConversionValue"     text,
    "DiscrepancyRate"     text,
    "ReorderLevel"        text,
    "BeginningQty"        text,
    "BufferQty"           text,
    "GITQty"              text,
    "UnitCost"            text,
    "UnitPrice"           text,
    "ATCCode"             text,
    "Remarks"             text,
    INOUT id              integer,
    user_id               integer,
    OUT rows_affected     integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_producttemptableforimportitems AS t (
            "ItemType", "ItemCategory", "Project", "ProjectPhase", "ProjectDescription",
            "ItemCode", "Description", "InventoryCategory", "ItemGrouping", "Tracking",
            "Location", "Department", "Supplier", "Currency", "PurchaseUnit", "InventoryUnit",
            "ConversionOperator", "ConversionValue", "DiscrepancyRate", "ReorderLevel",
            "BeginningQty", "BufferQty", "GITQty", "UnitCost", "UnitPrice", "ATCCode", "Remarks",
            user_id)
        VALUES (
            "ItemType", "ItemCategory", "Project", "ProjectPhase", "ProjectDescription",
            "ItemCode", "Description", "InventoryCategory", "ItemGrouping", "Tracking",
            "Location", "Department", "Supplier", "Currency", "PurchaseUnit", "InventoryUnit",
            "ConversionOperator", "ConversionValue", "DiscrepancyRate", "ReorderLevel",
            "BeginningQty", "BufferQty", "GITQty", "UnitCost", "UnitPrice", "ATCCode", "Remarks",
            user_id)
        RETURNING t.id INTO id;
    ELSE
        UPDATE syba_producttemptableforimportitems AS t
        SET "ItemType" = "ItemType", "ItemCategory" = "ItemCategory", "Project" = "Project",
            "ProjectPhase" = "ProjectPhase", "ProjectDescription" = "ProjectDescription",
            "ItemCode" = "ItemCode", "Description" = "Description",
            "InventoryCategory" = "InventoryCategory", "ItemGrouping" = "ItemGrouping",
            "Tracking" = "Tracking", "Location" = "Location", "Department" = "Department",
            "Supplier" = "Supplier", "Currency" = "Currency", "PurchaseUnit" = "PurchaseUnit",
            "InventoryUnit" = "InventoryUnit", "ConversionOperator" = "ConversionOperator",
            "ConversionValue" = "ConversionValue", "DiscrepancyRate" = "DiscrepancyRate",
            "ReorderLevel" = "ReorderLevel", "BeginningQty" = "BeginningQty",
            "BufferQty" = "BufferQty", "GITQty" = "GITQty", "UnitCost" = "UnitCost",
            "UnitPrice" = "UnitPrice", "ATCCode" = "ATCCode", "Remarks" = "Remarks",
            user_id = user_id
        WHERE t.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;

-- syBa_spProductDeleteSingleItem: deletes the product; rows_affected is 0 for an unknown id.
DROP FUNCTION IF EXISTS syba_spproductdeletesingleitem CASCADE;
CREATE FUNCTION syba_spproductdeletesingleitem(
    id                 integer,
    OUT rows_affected  integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    DELETE FROM syba_product AS p WHERE p.id = id;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
