-- Purchasing schedules (PurchaseScheduleDB) computed from the purchase orders and their lines
-- (320), products (305) and suppliers (620): the lines of the orders dated startDate to endDate
-- (whole days), pivoted into one column per month of the order date (jan ... dec; a range longer
-- than a year adds the same month of each year together) and their total. A line's amount is
-- quantity * price - discount + VAT + purchase charge. Cancelled and disabled orders and lines
-- count in no schedule. Text columns are never NULL.

-- purchase_schedule_line: the lines of the orders of a date range, with the month of the order.
DROP FUNCTION IF EXISTS purchase_schedule_line CASCADE;
CREATE FUNCTION purchase_schedule_line(
    p_start_date             timestamp,
    p_end_date               timestamp,
    OUT purchase_order_id    integer,
    OUT product_id           integer,
    OUT supplier_id          integer,
    OUT month                integer,
    OUT quantity             numeric,
    OUT amount               numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT p.id, d.product_id, p.supplier_id, extract(month FROM p.date)::integer, d.quantity,
           d.quantity * d.price - d.discount_amount + d.vat_amount + d.purchasecharge_amount
    FROM syba_purchaseorder p
    JOIN purchase_order_detail d ON d.purchase_order_id = p.id
    WHERE NOT p.disable AND NOT d.disable AND p.cancelled_date IS NULL
      AND coalesce(p.cancelled_by, '') = ''
      AND p.date >= p_start_date::date AND p.date < p_end_date::date + 1;
$$;

-- syBa_spPIVOTPurchasingScheduleInventory: per product, the quantities ordered each month.
DROP FUNCTION IF EXISTS syba_sppivotpurchasingscheduleinventory CASCADE;
CREATE FUNCTION syba_sppivotpurchasingscheduleinventory(
    "startDate"  timestamp,
    "endDate"    timestamp,
    OUT code     text,
    OUT name     text,
    OUT jan      numeric,
    OUT feb      numeric,
    OUT mar      numeric,
    OUT apr      numeric,
    OUT may      numeric,
    OUT jun      numeric,
    OUT jul      numeric,
    OUT aug      numeric,
    OUT sep      numeric,
    OUT oct      numeric,
    OUT nov      numeric,
    OUT "dec"    numeric,
    OUT total    numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT coalesce(pr.code, ''), coalesce(pr.name, ''),
           sum(CASE WHEN l.month = 1 THEN l.quantity ELSE 0 END), sum(CASE WHEN l.month = 2 THEN l.quantity ELSE 0 END),
           sum(CASE WHEN l.month = 3 THEN l.quantity ELSE 0 END), sum(CASE WHEN l.month = 4 THEN l.quantity ELSE 0 END),
           sum(CASE WHEN l.month = 5 THEN l.quantity ELSE 0 END), sum(CASE WHEN l.month = 6 THEN l.quantity ELSE 0 END),
           sum(CASE WHEN l.month = 7 THEN l.quantity ELSE 0 END), sum(CASE WHEN l.month = 8 THEN l.quantity ELSE 0 END),
           sum(CASE WHEN l.month = 9 THEN l.quantity ELSE 0 END), sum(CASE WHEN l.month = 10 THEN l.quantity ELSE 0 END),
           sum(CASE WHEN l.month = 11 THEN l.quantity ELSE 0 END), sum(CASE WHEN l.month = 12 THEN l.quantity ELSE 0 END),
           sum(l.quantity)
    FROM purchase_schedule_line("startDate", "endDate") l
    LEFT JOIN syba_product pr ON pr.id = l.product_id
    GROUP BY l.product_id, pr.code, pr.name
    ORDER BY 1, 2;
$$;

-- syBa_spPIVOTPurchasingScheduleSupplier: per supplier, the amounts ordered each month.
DROP FUNCTION IF EXISTS syba_sppivotpurchasingschedulesupplier CASCADE;
CREATE FUNCTION syba_sppivotpurchasingschedulesupplier(
    "startDate"  timestamp,
    "endDate"    timestamp,
    OUT code     text,
    OUT name     text,
    OUT jan      numeric,
    OUT feb      numeric,
    OUT mar      numeric,
    OUT apr      numeric,
    OUT may      numeric,
    OUT jun      numeric,
    OUT jul      numeric,
    OUT aug      numeric,
    OUT sep      numeric,
    OUT oct      numeric,
    OUT nov      numeric,
    OUT "dec"    numeric,
    OUT total    numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT coalesce(s.code, ''), coalesce(s.name, ''),
           sum(CASE WHEN l.month = 1 THEN l.amount ELSE 0 END), sum(CASE WHEN l.month = 2 THEN l.amount ELSE 0 END),
           sum(CASE WHEN l.month = 3 THEN l.amount ELSE 0 END), sum(CASE WHEN l.month = 4 THEN l.amount ELSE 0 END),
           sum(CASE WHEN l.month = 5 THEN l.amount ELSE 0 END), sum(CASE WHEN l.month = 6 THEN l.amount ELSE 0 END),
           sum(CASE WHEN l.month = 7 THEN l.amount ELSE 0 END), sum(CASE WHEN l.month = 8 THEN l.amount ELSE 0 END),
           sum(CASE WHEN l.month = 9 THEN l.amount ELSE 0 END), sum(CASE WHEN l.month = 10 THEN l.amount ELSE 0 END),
           sum(CASE WHEN l.month = 11 THEN l.amount ELSE 0 END), sum(CASE WHEN l.month = 12 THEN l.amount ELSE 0 END),
           sum(l.amount)
    FROM purchase_schedule_line("startDate", "endDate") l
    LEFT JOIN supplier s ON s.id = l.supplier_id
    GROUP BY l.supplier_id, s.code, s.name
    ORDER BY 1, 2;
$$;

-- syBa_spPIVOTPurchasingSchedulePurchaseOrder: per purchase order, the amounts ordered each month.
DROP FUNCTION IF EXISTS syba_sppivotpurchasingschedulepurchaseorder CASCADE;
CREATE FUNCTION syba_sppivotpurchasingschedulepurchaseorder(
    "startDate"        timestamp,
    "endDate"          timestamp,
    OUT number         text,
    OUT date           timestamp,
    OUT supplier_name  text,
    OUT jan            numeric,
    OUT feb            numeric,
    OUT mar            numeric,
    OUT apr            numeric,
    OUT may            numeric,
    OUT jun            numeric,
    OUT jul            numeric,
    OUT aug            numeric,
    OUT sep            numeric,
    OUT oct            numeric,
    OUT nov            numeric,
    OUT "dec"          numeric,
    OUT total          numeric)
RETURNS SETOF record
LANGUAGE sql STABLE AS $$
    SELECT coalesce(p.number, ''), p.date, coalesce(s.name, ''),
           sum(CASE WHEN l.month = 1 THEN l.amount ELSE 0 END), sum(CASE WHEN l.month = 2 THEN l.amount ELSE 0 END),
           sum(CASE WHEN l.month = 3 THEN l.amount ELSE 0 END), sum(CASE WHEN l.month = 4 THEN l.amount ELSE 0 END),
           sum(CASE WHEN l.month = 5 THEN l.amount ELSE 0 END), sum(CASE WHEN l.month = 6 THEN l.amount ELSE 0 END),
           sum(CASE WHEN l.month = 7 THEN l.amount ELSE 0 END), sum(CASE WHEN l.month = 8 THEN l.amount ELSE 0 END),
           sum(CASE WHEN l.month = 9 THEN l.amount ELSE 0 END), sum(CASE WHEN l.month = 10 THEN l.amount ELSE 0 END),
           sum(CASE WHEN l.month = 11 THEN l.amount ELSE 0 END), sum(CASE WHEN l.month = 12 THEN l.amount ELSE 0 END),
           sum(l.amount)
    FROM purchase_schedule_line("startDate", "endDate") l
    JOIN syba_purchaseorder p ON p.id = l.purchase_order_id
    LEFT JOIN supplier s ON s.id = p.supplier_id
    GROUP BY p.id, p.number, p.date, s.name
    ORDER BY p.date, 1;
$$;
