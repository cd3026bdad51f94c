-- The ids of documents already taken into the next document (the DAL's GetProcessedIn...Ids
-- calls: SELECT processed_in_xx FROM dbo.syBa_fnGetProcessedIn...Ids_...()), each read as a
-- non-null integer. A document counts as taken when a next document that is neither cancelled
-- (cancelled_date or cancelled_by set) nor disabled names it, on its header or through one of its
-- lines (a line not disabled naming a line of the document). Each id comes once, in id order.
-- The links: canvass (103), customer orders and delivery receipts (022, 104, 105), collection
-- receipts (106), non-conforming materials (240), purchase orders (320), receiving reports (420),
-- purchase requests (440), returns to supplier (510), sales invoices (540), reopened service
-- requests (580), service completions (640), provisions (700) and billing statements (750, 751).

-- document_is_cancelled: the document has a cancellation date or a canceller.
DROP FUNCTION IF EXISTS document_is_cancelled CASCADE;
CREATE FUNCTION document_is_cancelled(
    p_cancelled_date  timestamp,
    p_cancelled_by    text)
RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT p_cancelled_date IS NOT NULL OR coalesce(p_cancelled_by, '') <> '';
$$;

-- document_is_live: the next document is neither cancelled nor disabled.
DROP FUNCTION IF EXISTS document_is_live CASCADE;
CREATE FUNCTION document_is_live(
    p_cancelled_date  timestamp,
    p_cancelled_by    text,
    p_disable         boolean)
RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT NOT document_is_cancelled(p_cancelled_date, p_cancelled_by) AND NOT p_disable;
$$;

-- syBa_fnGetProcessedInPRIds_Canvass: canvasses a purchase request was made from (the request's
-- canvass_id, or its lines' canvass lines).
DROP FUNCTION IF EXISTS syba_fngetprocessedinprids_canvass CASCADE;
CREATE FUNCTION syba_fngetprocessedinprids_canvass()
RETURNS TABLE (processed_in_pr integer)
LANGUAGE sql STABLE AS $$
    SELECT c.id
    FROM syba_canvass c
    WHERE EXISTS (SELECT 1 FROM syba_purchaserequest p
                  WHERE p.canvass_id = c.id::text
                    AND document_is_live(p.cancelled_date, p.cancelled_by, p.disable))
       OR EXISTS (SELECT 1
                  FROM canvass_detail x
                  JOIN syba_purchaserequestdetail d ON d.canvass_detail_id = x.id AND NOT d.disable
                  JOIN syba_purchaserequest p ON p.id = d.purchase_request_id
                  WHERE x.canvass_id = c.id
                    AND document_is_live(p.cancelled_date, p.cancelled_by, p.disable))
    ORDER BY c.id;
$$;

-- syBa_fnGetProcessedInPOIds_Canvass: canvasses a purchase order was made from (the order's
-- canvass_no, or its lines' canvass lines).
DROP FUNCTION IF EXISTS syba_fngetprocessedinpoids_canvass CASCADE;
CREATE FUNCTION syba_fngetprocessedinpoids_canvass()
RETURNS TABLE (processed_in_po integer)
LANGUAGE sql STABLE AS $$
    SELECT c.id
    FROM syba_canvass c
    WHERE EXISTS (SELECT 1 FROM syba_purchaseorder o
                  WHERE coalesce(c.number, '') <> '' AND o.canvass_no = c.number
                    AND document_is_live(o.cancelled_date, o.cancelled_by, o.disable))
       OR EXISTS (SELECT 1
                  FROM canvass_detail x
                  JOIN purchase_order_detail d ON d.canvass_detail_id = x.id AND NOT d.disable
                  JOIN syba_purchaseorder o ON o.id = d.purchase_order_id
                  WHERE x.canvass_id = c.id
                    AND document_is_live(o.cancelled_date, o.cancelled_by, o.disable))
    ORDER BY c.id;
$$;

-- syBa_fnGetProcessedInArIds_CollectionReceipts: accounts receivable a collection receipt (or
-- one of its lines) collects.
DROP FUNCTION IF EXISTS syba_fngetprocessedinarids_collectionreceipts CASCADE;
CREATE FUNCTION syba_fngetprocessedinarids_collectionreceipts()
RETURNS TABLE (processed_in_ar integer)
LANGUAGE sql STABLE AS $$
    SELECT a.accounts_receivable_id
    FROM (SELECT r.accounts_receivable_id
          FROM collection_receipts r
          WHERE document_is_live(r.cancelled_date, r.cancelled_by, r.disable)
          UNION
          SELECT d.accounts_receivable_id
          FROM collection_receipts_detail d
          JOIN collection_receipts r ON r.id = d.collection_receipts_id
          WHERE NOT d.disable AND document_is_live(r.cancelled_date, r.cancelled_by, r.disable)) a
    WHERE a.accounts_receivable_id <> 0
    ORDER BY a.accounts_receivable_id;
$$;

-- syBa_fnGetProcessedInDRIds_CustomerPO: customer orders a delivery receipt delivers.
DROP FUNCTION IF EXISTS syba_fngetprocessedindrids_customerpo CASCADE;
CREATE FUNCTION syba_fngetprocessedindrids_customerpo()
RETURNS TABLE (processed_in_dr integer)
LANGUAGE sql STABLE AS $$
    SELECT o.id
    FROM customer_po o
    WHERE EXISTS (SELECT 1 FROM delivery_receipts r
                  WHERE r.customer_po_id = o.id
                    AND document_is_live(r.cancelled_date, r.cancelled_by, r.disable))
       OR EXISTS (SELECT 1
                  FROM customer_po_detail x
                  JOIN delivery_receipts_detail d ON d.customerpo_detail_id = x.id AND NOT d.disable
                  JOIN delivery_receipts r ON r.id = d.deliveryreceipts_id
                  WHERE x.customer_po_id = o.id
                    AND document_is_live(r.cancelled_date, r.cancelled_by, r.disable))
    ORDER BY o.id;
$$;

-- syBa_fnGetProcessedInInvoiceIds_DeliveryReceipts: delivery receipts a sales invoice bills.
DROP FUNCTION IF EXISTS syba_fngetprocessedininvoiceids_deliveryreceipts CASCADE;
CREATE FUNCTION syba_fngetprocessedininvoiceids_deliveryreceipts()
RETURNS TABLE (processed_in_invoice integer)
LANGUAGE sql STABLE AS $$
    SELECT r.id
    FROM delivery_receipts r
    WHERE EXISTS (SELECT 1 FROM sales_invoice s
                  WHERE s.delivery_receipts_id = r.id
                    AND document_is_live(s.cancelled_date, s.cancelled_by, s.disable))
       OR EXISTS (SELECT 1
                  FROM delivery_receipts_detail x
                  JOIN sales_invoice_detail d ON d.deliveryreceipts_detail_id = x.id AND NOT d.disable
                  JOIN sales_invoice s ON s.id = d.salesinvoice_id
                  WHERE x.deliveryreceipts_id = r.id
                    AND document_is_live(s.cancelled_date, s.cancelled_by, s.disable))
    ORDER BY r.id;
$$;

-- syBa_fnGetProcessedInBillingIds_DeliveryReceipts: delivery receipts a billing statement bills.
DROP FUNCTION IF EXISTS syba_fngetprocessedinbillingids_deliveryreceipts CASCADE;
CREATE FUNCTION syba_fngetprocessedinbillingids_deliveryreceipts()
RETURNS TABLE (processed_in_billing integer)
LANGUAGE sql STABLE AS $$
    SELECT r.id
    FROM delivery_receipts r
    WHERE EXISTS (SELECT 1 FROM sales_billing_statement s
                  WHERE s.delivery_receipts_id = r.id
                    AND document_is_live(s.cancelled_date, s.cancelled_by, s.disable))
       OR EXISTS (SELECT 1
                  FROM delivery_receipts_detail x
                  JOIN sales_billing_statement_detail d
                    ON d.deliveryreceipts_detail_id = x.id AND NOT d.disable
                  JOIN sales_billing_statement s ON s.id = d.salesbilling_statement_id
                  WHERE x.deliveryreceipts_id = r.id
                    AND document_is_live(s.cancelled_date, s.cancelled_by, s.disable))
    ORDER BY r.id;
$$;

-- syBa_fnGetProcessedInRtsIds_NonConfirmingMaterials: non-conforming materials reports a return
-- to supplier returns (the return's ncm_id, or its lines' report lines).
DROP FUNCTION IF EXISTS syba_fngetprocessedinrtsids_nonconfirmingmaterials CASCADE;
CREATE FUNCTION syba_fngetprocessedinrtsids_nonconfirmingmaterials()
RETURNS TABLE (processed_in_rts integer)
LANGUAGE sql STABLE AS $$
    SELECT n.id
    FROM non_confirming_materials n
    WHERE EXISTS (SELECT 1 FROM return_to_supplier t
                  WHERE t.ncm_id = n.id::text
                    AND document_is_live(t.cancelled_date, t.cancelled_by, t.disable))
       OR EXISTS (SELECT 1
                  FROM non_confirming_materials_detail x
                  JOIN return_to_supplier_detail d ON d.ncm_detail_id = x.id AND NOT d.disable
                  JOIN return_to_supplier t ON t.id = d.return_to_supplier_id
                  WHERE x.ncm_id = n.id
                    AND document_is_live(t.cancelled_date, t.cancelled_by, t.disable))
    ORDER BY n.id;
$$;

-- syBa_fnGetProcessedInPRIds_ProvisionForSuppliesAndMaterials: provisions a purchase request was
-- made from (the request names the provision's number as its rsm_psm_no).
DROP FUNCTION IF EXISTS syba_fngetprocessedinprids_provisionforsuppliesandmaterials CASCADE;
CREATE FUNCTION syba_fngetprocessedinprids_provisionforsuppliesandmaterials()
RETURNS TABLE (processed_in_pr integer)
LANGUAGE sql STABLE AS $$
    SELECT s.id
    FROM syba_provisionforsuppliesandmaterials s
    WHERE coalesce(s.number, '') <> ''
      AND EXISTS (SELECT 1 FROM syba_purchaserequest p
                  WHERE p.rsm_psm_no = s.number
                    AND document_is_live(p.cancelled_date, p.cancelled_by, p.disable))
    ORDER BY s.id;
$$;

-- syBa_fnGetProcessedInCanvassIds_ProvisionForSuppliesAndMaterials: provisions a canvass was made
-- from (the canvass names the provision's number as its rsm_number).
DROP FUNCTION IF EXISTS syba_fngetprocessedincanvassids_provisionforsuppliesandmaterials CASCADE;
CREATE FUNCTION syba_fngetprocessedincanvassids_provisionforsuppliesandmaterials()
RETURNS TABLE (processed_in_canvass integer)
LANGUAGE sql STABLE AS $$
    SELECT s.id
    FROM syba_provisionforsuppliesandmaterials s
    WHERE coalesce(s.number, '') <> ''
      AND EXISTS (SELECT 1 FROM syba_canvass c
                  WHERE c.rsm_number = s.number
                    AND document_is_live(c.cancelled_date, c.cancelled_by, c.disable))
    ORDER BY s.id;
$$;

-- purchase_order_receipt: per purchase order a receiving report takes (on its header or through
-- its lines), whether some ordered quantity is still to be received by the reports' lines.
DROP VIEW IF EXISTS purchase_order_receipt CASCADE;
CREATE VIEW purchase_order_receipt AS
SELECT o.id,
       EXISTS (SELECT 1
               FROM purchase_order_detail d
               WHERE d.purchase_order_id = o.id AND NOT d.disable
                 AND d.quantity > coalesce((SELECT sum(l.quantity)
                                            FROM syba_receivingdetail l
                                            JOIN syba_receiving r ON r.id = l.receiving_id
                                            WHERE l.purchase_order_detail_id = d.id
                                              AND NOT l.disable
                                              AND document_is_live(r.cancelled_date, r.cancelled_by,
                                                                   r.disable)), 0)) AS is_partial
FROM syba_purchaseorder o
WHERE EXISTS (SELECT 1 FROM syba_receiving r
              WHERE r.purchase_order_id = o.id
                AND document_is_live(r.cancelled_date, r.cancelled_by, r.disable))
   OR EXISTS (SELECT 1
              FROM purchase_order_detail d
              JOIN syba_receivingdetail l ON l.purchase_order_detail_id = d.id AND NOT l.disable
              JOIN syba_receiving r ON r.id = l.receiving_id
              WHERE d.purchase_order_id = o.id
                AND document_is_live(r.cancelled_date, r.cancelled_by, r.disable));

-- syBa_fnGetProcessedInRRIds_PurchaseOrder: purchase orders a receiving report receives.
DROP FUNCTION IF EXISTS syba_fngetprocessedinrrids_purchaseorder CASCADE;
CREATE FUNCTION syba_fngetprocessedinrrids_purchaseorder()
RETURNS TABLE (processed_in_rr integer)
LANGUAGE sql STABLE AS $$
    SELECT v.id FROM purchase_order_receipt v ORDER BY v.id;
$$;

-- syBa_fnGetPartialReceivedProcessedInRRIds_PurchaseOrder: of those, the orders with a line whose
-- quantity the receiving lines have not all received yet.
DROP FUNCTION IF EXISTS syba_fngetpartialreceivedprocessedinrrids_purchaseorder CASCADE;
CREATE FUNCTION syba_fngetpartialreceivedprocessedinrrids_purchaseorder()
RETURNS TABLE (processed_in_rr integer)
LANGUAGE sql STABLE AS $$
    SELECT v.id FROM purchase_order_receipt v WHERE v.is_partial ORDER BY v.id;
$$;

-- syBa_fnGetProcessedInPOIds_PurchaseRequest: purchase requests a purchase order was made from
-- (the order's purchase_request_id, or its lines' request lines).
DROP FUNCTION IF EXISTS syba_fngetprocessedinpoids_purchaserequest CASCADE;
CREATE FUNCTION syba_fngetprocessedinpoids_purchaserequest()
RETURNS TABLE (processed_in_po integer)
LANGUAGE sql STABLE AS $$
    SELECT p.id
    FROM syba_purchaserequest p
    WHERE EXISTS (SELECT 1 FROM syba_purchaseorder o
                  WHERE o.purchase_request_id = p.id
                    AND document_is_live(o.cancelled_date, o.cancelled_by, o.disable))
       OR EXISTS (SELECT 1
                  FROM syba_purchaserequestdetail x
                  JOIN purchase_order_detail d ON d.purchase_request_detail_id = x.id AND NOT d.disable
                  JOIN syba_purchaseorder o ON o.id = d.purchase_order_id
                  WHERE x.purchase_request_id = p.id
                    AND document_is_live(o.cancelled_date, o.cancelled_by, o.disable))
    ORDER BY p.id;
$$;

-- syBa_fnGetProcessedInCanvassIds_PurchaseRequest: purchase requests a canvass was made from.
DROP FUNCTION IF EXISTS syba_fngetprocessedincanvassids_purchaserequest CASCADE;
CREATE FUNCTION syba_fngetprocessedincanvassids_purchaserequest()
RETURNS TABLE (processed_in_canvass integer)
LANGUAGE sql STABLE AS $$
    SELECT p.id
    FROM syba_purchaserequest p
    WHERE EXISTS (SELECT 1 FROM syba_canvass c
                  WHERE c.purchase_request_id = p.id
                    AND document_is_live(c.cancelled_date, c.cancelled_by, c.disable))
    ORDER BY p.id;
$$;

-- syBa_fnGetProcessedInInvoiceIds_SalesBillingStatement: billing statements whose delivery
-- receipt a sales invoice bills (an invoice names the delivery receipt it is made for).
DROP FUNCTION IF EXISTS syba_fngetprocessedininvoiceids_salesbillingstatement CASCADE;
CREATE FUNCTION syba_fngetprocessedininvoiceids_salesbillingstatement()
RETURNS TABLE (processed_in_invoice integer)
LANGUAGE sql STABLE AS $$
    SELECT b.id
    FROM sales_billing_statement b
    WHERE b.delivery_receipts_id <> 0
      AND EXISTS (SELECT 1 FROM sales_invoice s
                  WHERE s.delivery_receipts_id = b.delivery_receipts_id
                    AND document_is_live(s.cancelled_date, s.cancelled_by, s.disable))
    ORDER BY b.id;
$$;

-- syBa_fnGetProcessedInRsrIds_ServiceCompletion: service completions a reopened service request
-- reopens.
DROP FUNCTION IF EXISTS syba_fngetprocessedinrsrids_servicecompletion CASCADE;
CREATE FUNCTION syba_fngetprocessedinrsrids_servicecompletion()
RETURNS TABLE (processed_in_rsr integer)
LANGUAGE sql STABLE AS $$
    SELECT c.id
    FROM service_completion c
    WHERE EXISTS (SELECT 1 FROM reopened_service_request r
                  WHERE r.service_completion_id = c.id
                    AND document_is_live(r.cancelled_date, r.cancelled_by, r.disable))
    ORDER BY c.id;
$$;
