-- Material inspections of received lines (ReceiptsDB, ReceiptsManager) and inventory tracking
-- rows. ReceiptsManager keys an inspection by its receiving line: GetItem and Delete take the
-- receiving_detail_id, and the save hands it back in id. The tables keep the names the DAL's own
-- SQL text uses (UPDATE syBa_ReceiptsMaterialsInspection SET disable = 1 ...), so that disable
-- is a smallint. The rest of ReceiptsDB (monitoring, inventory and report procedures, beginning
-- entries) is in 941_receipts_inventory.sql.

CREATE TABLE IF NOT EXISTS syba_receiptsmaterialsinspection (
    id                   serial PRIMARY KEY,
    receiving_id         integer NOT NULL DEFAULT 0,
    receiving_detail_id  integer NOT NULL DEFAULT 0,
    status               text,
    remarks              text,
    recommendation       text,
    prepared_by_id       integer NOT NULL DEFAULT 0,
    recommended_by_id    integer NOT NULL DEFAULT 0,
    disable              smallint NOT NULL DEFAULT 0,
    user_id              integer NOT NULL DEFAULT 0
);

-- syBa_spReceiptsMaterialsInspectionSelectSingleItem: the inspection (not disabled) of the
-- receiving line id, with its report number and item (420_receiving.sql). Employees are not in
-- this schema: their names are NULL, which the DAL reads as none.
DROP FUNCTION IF EXISTS syba_spreceiptsmaterialsinspectionselectsingleitem CASCADE;
CREATE FUNCTION syba_spreceiptsmaterialsinspectionselectsingleitem(
    INOUT id                 integer,
    OUT receiving_id         integer,
    OUT receiving_detail_id  integer,
    OUT rr_no                text,
    OUT item_code            text,
    OUT item_name            text,
    OUT status               text,
    OUT remarks              text,
    OUT recommendation       text,
    OUT prepared_by_id       integer,
    OUT prepared_by_name     text,
    OUT recommended_by_id    integer,
    OUT recommended_by_name  text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_receiving_detail_id integer := id;
BEGIN
    RETURN QUERY
    SELECT i.id, i.receiving_id, i.receiving_detail_id, coalesce(r.number, ''), ''::text,
           coalesce(d.product_name, ''), coalesce(i.status, ''), coalesce(i.remarks, ''),
           coalesce(i.recommendation, ''), i.prepared_by_id, NULL::text, i.recommended_by_id,
           NULL::text
    FROM syba_receiptsmaterialsinspection i
    LEFT JOIN syba_receivingdetail d ON d.id = i.receiving_detail_id
    LEFT JOIN syba_receiving r ON r.id = i.receiving_id
    WHERE i.receiving_detail_id = p_receiving_detail_id AND i.disable = 0
    ORDER BY i.id DESC
    LIMIT 1;
END
$$;

-- syBa_spReceiptsMaterialsInspectionInsertUpdateSingleItem: id 0 inserts an inspection, any
-- other id updates that inspection; id comes back as the inspection's receiving line, the key
-- ReceiptsManager keeps. rows_affected is 0 when no inspection has the id.
DROP FUNCTION IF EXISTS syba_spreceiptsmaterialsinspectioninsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spreceiptsmaterialsinspectioninsertupdatesingleitem(
    receiving_id         integer,
    receiving_detail_id  integer,
    status               text,
    remarks              text,
    recommendation       text,
    prepared_by_id       integer,
    recommended_by_id    integer,
    INOUT id             integer,
    user_id              integer,
    OUT rows_affected    integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_receiptsmaterialsinspection AS i (receiving_id, receiving_detail_id,
                                                           status, remarks, recommendation,
                                                           prepared_by_id, recommended_by_id,
                                                           user_id)
        VALUES (receiving_id, receiving_detail_id, status, remarks, recommendation,
                prepared_by_id, recommended_by_id, user_id);
    ELSE
        UPDATE syba_receiptsmaterialsinspection AS i
        SET receiving_id = receiving_id, receiving_detail_id = receiving_detail_id,
            status = status, remarks = remarks, recommendation = recommendation,
            prepared_by_id = prepared_by_id, recommended_by_id = recommended_by_id,
            user_id = user_id
        WHERE i.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
    id := receiving_detail_id;
END
$$;

-- Inventory tracking rows per product and month (ReceiptsDB.SaveInventoryTrackingLogs, through
-- syBa_spProductBeginningEntryInsertUpdateSingleItem). The table keeps the name the DAL's own SQL
-- text uses (syBa_ProductBeginningEntry).
CREATE TABLE IF NOT EXISTS syba_productbeginningentry (
    id                             serial PRIMARY KEY,
    product_id                     integer NOT NULL DEFAULT 0,
    ref_year                       integer NOT NULL DEFAULT 0,
    ref_month                      text,
    item_codeanddescription        text,
    beginning_qty                  numeric NOT NULL DEFAULT 0,
    beginning_unit_cost            numeric NOT NULL DEFAULT 0,
    beginning_total_cost           numeric NOT NULL DEFAULT 0,
    received_qty                   numeric NOT NULL DEFAULT 0,
    received_unit_cost             numeric NOT NULL DEFAULT 0,
    received_total_cost            numeric NOT NULL DEFAULT 0,
    return_qty                     numeric NOT NULL DEFAULT 0,
    return_total_cost              numeric NOT NULL DEFAULT 0,
    net_purchase_qty               numeric NOT NULL DEFAULT 0,
    net_purchase_total_cost        numeric NOT NULL DEFAULT 0,
    available_issuance_qty         numeric NOT NULL DEFAULT 0,
    available_issuance_unit_cost   numeric NOT NULL DEFAULT 0,
    available_issuance_total_cost  numeric NOT NULL DEFAULT 0,
    issued_qty                     numeric NOT NULL DEFAULT 0,
    issued_unit_cost               numeric NOT NULL DEFAULT 0,
    issued_total_cost              numeric NOT NULL DEFAULT 0,
    return_to_warehouse_qty        numeric NOT NULL DEFAULT 0,
    return_to_warehouse_unit_cost  numeric NOT NULL DEFAULT 0,
    return_to_warehouse_total_cost numeric NOT NULL DEFAULT 0,
    net_issuance_qty               numeric NOT NULL DEFAULT 0,
    net_issuance_total_cost        numeric NOT NULL DEFAULT 0,
    sales_qty                      numeric NOT NULL DEFAULT 0,
    sales_unit_cost                numeric NOT NULL DEFAULT 0,
    sales_total_cost               numeric NOT NULL DEFAULT 0,
    ending_qty                     numeric NOT NULL DEFAULT 0,
    ending_unit_cost               numeric NOT NULL DEFAULT 0,
    ending_total_cost              numeric NOT NULL DEFAULT 0,
    fg_qty                         numeric NOT NULL DEFAULT 0,
    fg_unit_cost                   numeric NOT NULL DEFAULT 0,
    fg_total_cost                  numeric NOT NULL DEFAULT 0,
    remarks                        text,
    disable                        boolean NOT NULL DEFAULT false,
    user_id                        integer NOT NULL DEFAULT 0
);

-- syBa_spProductBeginningEntryInsertUpdateSingleItem: id 0 inserts and returns the new id; any
-- other id updates that row. rows_affected is 0 when no row has the id.
DROP FUNCTION IF EXISTS syba_spproductbeginningentryinsertupdatesingleitem CASCADE;
CREATE FUNCTION syba_spproductbeginningentryinsertupdatesingleitem(
    product_id                     integer,
    ref_year                       integer,
    ref_month                      text,
    item_codeanddescription        text,
    beginning_qty                  numeric,
    beginning_unit_cost            numeric,
    beginning_total_cost           numeric,
    received_qty                   numeric,
    received_unit_cost             numeric,
    received_total_cost            numeric,
    return_qty                     numeric,
    return_total_cost              numeric,
    net_purchase_qty               numeric,
    net_purchase_total_cost        numeric,
    available_issuance_qty         numeric,
    available_issuance_unit_cost   numeric,
    available_issuance_total_cost  numeric,
    issued_qty                     numeric,
    issued_unit_cost               numeric,
    issued_total_cost              numeric,
    return_to_warehouse_qty        numeric,
    return_to_warehouse_unit_cost  numeric,
    return_to_warehouse_total_cost numeric,
    net_issuance_qty               numeric,
    net_issuance_total_cost        numeric,
    sales_qty                      numeric,
    sales_unit_cost                numeric,
    sales_total_cost               numeric,
    ending_qty                     numeric,
    ending_unit_cost               numeric,
    ending_total_cost              numeric,
    fg_qty                         numeric,
    fg_unit_cost                   numeric,
    fg_total_cost                  numeric,
    remarks                        text,
    INOUT id                       integer,
    user_id                        integer,
    OUT rows_affected              integer)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF id = 0 THEN
        INSERT INTO syba_productbeginningentry AS e (
            product_id, ref_year, ref_month, item_codeanddescription, beginning_qty,
            beginning_unit_cost, beginning_total_cost, received_qty, received_unit_cost,
            received_total_cost, return_qty, return_total_cost, net_purchase_qty,
            net_purchase_total_cost, available_issuance_qty, available_issuance_unit_cost,
            available_issuance_total_cost, issued_qty, issued_unit_cost, issued_total_cost,
            return_to_warehouse_qty, return_to_warehouse_unit_cost,
            return_to_warehouse_total_cost, net_issuance_qty, net_issuance_total_cost, sales_qty,
            sales_unit_cost, sales_total_cost, ending_qty, ending_unit_cost, ending_total_cost,
            fg_qty, fg_unit_cost, fg_total_cost, remarks, user_id)
        VALUES (
            product_id, ref_year, ref_month, item_codeanddescription, beginning_qty,
            beginning_unit_cost, beginning_total_cost, received_qty, received_unit_cost,
            received_total_cost, return_qty, return_total_cost, net_purchase_qty,
            net_purchase_total_cost, available_issuance_qty, available_issuance_unit_cost,
            available_issuance_total_cost, issued_qty, issued_unit_cost, issued_total_cost,
            return_to_warehouse_qty, return_to_warehouse_unit_cost,
            return_to_warehouse_total_cost, net_issuance_qty, net_issuance_total_cost, sales_qty,
            sales_unit_cost, sales_total_cost, ending_qty, ending_unit_cost, ending_total_cost,
            fg_qty, fg_unit_cost, fg_total_cost, remarks, user_id)
        RETURNING e.id INTO id;
    ELSE
        UPDATE syba_productbeginningentry AS e
        SET
            product_id = product_id, ref_year = ref_year, ref_month = ref_month,
            item_codeanddescription = item_codeanddescription, beginning_qty = beginning_qty,
            beginning_unit_cost = beginning_unit_cost, beginning_total_cost =
            beginning_total_cost, received_qty = received_qty, received_unit_cost =
            received_unit_cost, received_total_cost = received_total_cost, return_qty =
            return_qty, return_total_cost = return_total_cost, net_purchase_qty =
            net_purchase_qty, net_purchase_total_cost = net_purchase_total_cost,
            available_issuance_qty = available_issuance_qty, available_issuance_unit_cost =
            available_issuance_unit_cost, available_issuance_total_cost =
            available_issuance_total_cost, issued_qty = issued_qty, issued_unit_cost =
            issued_unit_cost, issued_total_cost = issued_total_cost, return_to_warehouse_qty =
            return_to_warehouse_qty, return_to_warehouse_unit_cost =
            return_to_warehouse_unit_cost, return_to_warehouse_total_cost =
            return_to_warehouse_total_cost, net_issuance_qty = net_issuance_qty,
            net_issuance_total_cost = net_issuance_total_cost, sales_qty = sales_qty,
            sales_unit_cost = sales_unit_cost, sales_total_cost = sales_total_cost, ending_qty =
            ending_qty, ending_unit_cost = ending_unit_cost, ending_total_cost =
            ending_total_cost, fg_qty = fg_qty, fg_unit_cost = fg_unit_cost, fg_total_cost =
            fg_total_cost, remarks = remarks, user_id = user_id
        WHERE e.id = id;
    END IF;
    GET DIAGNOSTICS rows_affected = ROW_COUNT;
END
$$;
