-- Goods in transit of a product (ProductItemHistoryDataDB.GetListGoodsIntransit): the lines of
-- posted purchase orders, neither cancelled nor closed, whose ordered quantity is not all
-- received yet (320_purchase_order.sql, 420_receiving.sql); with the supplier's name
-- (620_supplier.sql) and the product's unit (305_product.sql, 603_unit.sql).

-- syBa_GoodsIntransitSearchList: for product id (0 = any product), per order line: the order's
-- date and number, the supplier's name, the quantity ordered, still in transit and received.
DROP FUNCTION IF EXISTS syba_goodsintransitsearchlist CASCADE;
CREATE FUNCTION syba_goodsintransitsearchlist(
    id                     integer DEFAULT 0,
    OUT date               timestamp,
    OUT name               text,
    OUT number             text,
    OUT quantity           numeric,
    OUT git_quantity       numeric,
    OUT received_quantity  numeric,
    OUT unit               text)
RETURNS SETOF record
LANGUAGE plpgsql AS $$
DECLARE
    p_product_id integer := coalesce(id, 0);
BEGIN
    RETURN QUERY
    SELECT o.date, coalesce(s.name, ''), coalesce(o.number, ''), l.quantity,
           l.quantity - l.received, l.received, u.name
    FROM (SELECT d.id, d.purchase_order_id, d.product_id, d.quantity, d.is_close,
                 coalesce((SELECT sum(r.quantity) FROM syba_receivingdetail r
                           WHERE r.purchase_order_detail_id = d.id), 0) AS received
          FROM purchase_order_detail d) l
    JOIN syba_purchaseorder o ON o.id = l.purchase_order_id
    LEFT JOIN supplier s ON s.id = o.supplier_id
    LEFT JOIN syba_product p ON p.id = l.product_id
    LEFT JOIN unit u ON u.id = p.unit_id
    WHERE (p_product_id = 0 OR l.product_id = p_product_id)
      AND o.post AND NOT o.disable AND coalesce(o.cancelled_by, '') = ''
      AND NOT l.is_close
      AND l.quantity > l.received
    ORDER BY o.date, o.id, l.id;
END
$$;
