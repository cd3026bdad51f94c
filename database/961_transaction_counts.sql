-- The counts per status of each kind of document (the DAL's GetTransactionCount calls:
-- SELECT * FROM syBa_fnGetList...TransactionCount(@start_date, @end_date ...)), one row whose
-- columns are named as FillDataRecordOfTransactionCount reads them. A document counts when its
-- date lies in start_date..end_date (whole days, the end day included; a NULL bound is open), and
-- it counts in one status only: cancelled first, then the furthest step it has reached. Total
-- counts every document of the range, as the document's list does. A document taken into the
-- next document (960_processed_in_ids.sql) counts under that step (Requested, Ordered, Billed...).

-- in_day_range: the value lies from the start bound's day to the end bound's day, whole days.
DROP FUNCTION IF EXISTS in_day_range CASCADE;
CREATE FUNCTION in_day_range(
    p_value  timestamp,
    p_start  timestamp,
    p_end    timestamp)
RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT (p_start IS NULL OR p_value >= p_start::date)
       AND (p_end IS NULL OR p_value < p_end::date + 1);
$$;

-- syBa_fnGetListCanvassTransactionCount: canvasses prepared in start_date..end_date and needed in
-- start_date_needed..end_date_needed. Disapproved, Requested (taken into a purchase request),
-- Approved (approver or status 'Approved'), ForApproval (checker or status 'For Approval'),
-- ForChecking (posted or status 'For Checking'), else ForCanvassing.
DROP FUNCTION IF EXISTS syba_fngetlistcanvasstransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistcanvasstransactioncount(
    start_date         timestamp DEFAULT NULL,
    end_date           timestamp DEFAULT NULL,
    start_date_needed  timestamp DEFAULT NULL,
    end_date_needed    timestamp DEFAULT NULL)
RETURNS TABLE ("ForCanvassing" integer, "ForChecking" integer, "ForApproval" integer,
               "Approved" integer, "Disapproved" integer, "Cancelled" integer,
               "Requested" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForCanvassing')::integer,
           count(*) FILTER (WHERE t.status = 'ForChecking')::integer,
           count(*) FILTER (WHERE t.status = 'ForApproval')::integer,
           count(*) FILTER (WHERE t.status = 'Approved')::integer,
           count(*) FILTER (WHERE t.status = 'Disapproved')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*) FILTER (WHERE t.status = 'Requested')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(c.cancelled_date, c.cancelled_by) THEN 'Cancelled'
                      WHEN c.disapproved_by_id <> 0 OR c.status = 'Disapproved' THEN 'Disapproved'
                      WHEN c.id IN (SELECT processed_in_pr
                                    FROM syba_fngetprocessedinprids_canvass()) THEN 'Requested'
                      WHEN c.approved_by_id <> 0 OR c.status = 'Approved' THEN 'Approved'
                      WHEN c.checked_by_id <> 0 OR c.status = 'For Approval' THEN 'ForApproval'
                      WHEN c.post OR c.status = 'For Checking' THEN 'ForChecking'
                      ELSE 'ForCanvassing'
                 END AS status
          FROM syba_canvass c
          WHERE in_day_range(c.date_prepared, start_date, end_date)
            AND in_day_range(c.date_needed, start_date_needed, end_date_needed)) t;
$$;

-- syBa_fnGetListCollectionReceiptsTransactionCount: collection receipts; Invoiced once checked or
-- approved, else ForChecking.
DROP FUNCTION IF EXISTS syba_fngetlistcollectionreceiptstransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistcollectionreceiptstransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForChecking" integer, "Cancelled" integer, "Invoiced" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForChecking')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*) FILTER (WHERE t.status = 'Invoiced')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(r.cancelled_date, r.cancelled_by) THEN 'Cancelled'
                      WHEN r.checked_by_id <> 0 OR r.approved_by_id <> 0 THEN 'Invoiced'
                      ELSE 'ForChecking'
                 END AS status
          FROM collection_receipts r
          WHERE in_day_range(r.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListCustomerPOTransactionCount: customer orders; Ordered (taken into a delivery
-- receipt), Checked, else ForChecking.
DROP FUNCTION IF EXISTS syba_fngetlistcustomerpotransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistcustomerpotransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForChecking" integer, "Checked" integer, "Cancelled" integer, "Ordered" integer,
               "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForChecking')::integer,
           count(*) FILTER (WHERE t.status = 'Checked')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*) FILTER (WHERE t.status = 'Ordered')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(o.cancelled_date, o.cancelled_by) THEN 'Cancelled'
                      WHEN o.id IN (SELECT processed_in_dr
                                    FROM syba_fngetprocessedindrids_customerpo()) THEN 'Ordered'
                      WHEN o.checked_by_id <> 0 THEN 'Checked'
                      ELSE 'ForChecking'
                 END AS status
          FROM customer_po o
          WHERE in_day_range(o.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListDeliveryReceiptsTransactionCount: delivery receipts; Invoiced (taken into a sales
-- invoice), Billed (taken into a billing statement), Approved, ForApproval (checked), else
-- ForChecking.
DROP FUNCTION IF EXISTS syba_fngetlistdeliveryreceiptstransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistdeliveryreceiptstransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForChecking" integer, "ForApproval" integer, "Approved" integer,
               "Cancelled" integer, "Invoiced" integer, "Billed" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForChecking')::integer,
           count(*) FILTER (WHERE t.status = 'ForApproval')::integer,
           count(*) FILTER (WHERE t.status = 'Approved')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*) FILTER (WHERE t.status = 'Invoiced')::integer,
           count(*) FILTER (WHERE t.status = 'Billed')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(r.cancelled_date, r.cancelled_by) THEN 'Cancelled'
                      WHEN r.id IN (SELECT processed_in_invoice
                                    FROM syba_fngetprocessedininvoiceids_deliveryreceipts()) THEN 'Invoiced'
                      WHEN r.id IN (SELECT processed_in_billing
                                    FROM syba_fngetprocessedinbillingids_deliveryreceipts()) THEN 'Billed'
                      WHEN r.approved_by_id <> 0 THEN 'Approved'
                      WHEN r.checked_by_id <> 0 THEN 'ForApproval'
                      ELSE 'ForChecking'
                 END AS status
          FROM delivery_receipts r
          WHERE in_day_range(r.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListNonConfirmingMaterialsTransactionCount: non-conforming materials reports;
-- Disapproved, Returned (taken into a return to supplier), Approved, ForApproval (checked), else
-- ForChecking.
DROP FUNCTION IF EXISTS syba_fngetlistnonconfirmingmaterialstransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistnonconfirmingmaterialstransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForChecking" integer, "ForApproval" integer, "Approved" integer,
               "Disapproved" integer, "Cancelled" integer, "Returned" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForChecking')::integer,
           count(*) FILTER (WHERE t.status = 'ForApproval')::integer,
           count(*) FILTER (WHERE t.status = 'Approved')::integer,
           count(*) FILTER (WHERE t.status = 'Disapproved')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*) FILTER (WHERE t.status = 'Returned')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(n.cancelled_date, n.cancelled_by) THEN 'Cancelled'
                      WHEN n.disapproved_by_id <> 0 THEN 'Disapproved'
                      WHEN n.id IN (SELECT processed_in_rts
                                    FROM syba_fngetprocessedinrtsids_nonconfirmingmaterials()) THEN 'Returned'
                      WHEN n.approved_by_id <> 0 THEN 'Approved'
                      WHEN n.checked_by_id <> 0 THEN 'ForApproval'
                      ELSE 'ForChecking'
                 END AS status
          FROM non_confirming_materials n
          WHERE in_day_range(n.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListProvisionForSuppliesAndMaterialsTransactionCount: provisions; Canvassed (taken
-- into a canvass), Requested (taken into a purchase request), Submitted (reviewed and posted),
-- Reviewed, else ForReview.
DROP FUNCTION IF EXISTS syba_fngetlistprovisionforsuppliesandmaterialstransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistprovisionforsuppliesandmaterialstransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForReview" integer, "Reviewed" integer, "Submitted" integer, "Requested" integer,
               "Canvassed" integer, "Cancelled" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForReview')::integer,
           count(*) FILTER (WHERE t.status = 'Reviewed')::integer,
           count(*) FILTER (WHERE t.status = 'Submitted')::integer,
           count(*) FILTER (WHERE t.status = 'Requested')::integer,
           count(*) FILTER (WHERE t.status = 'Canvassed')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(s.cancelled_date, s.cancelled_by) THEN 'Cancelled'
                      WHEN s.id IN (SELECT processed_in_canvass
                                    FROM syba_fngetprocessedincanvassids_provisionforsuppliesandmaterials()) THEN 'Canvassed'
                      WHEN s.id IN (SELECT processed_in_pr
                                    FROM syba_fngetprocessedinprids_provisionforsuppliesandmaterials()) THEN 'Requested'
                      WHEN s.reviewed_by_id <> 0 AND s.post THEN 'Submitted'
                      WHEN s.reviewed_by_id <> 0 THEN 'Reviewed'
                      ELSE 'ForReview'
                 END AS status
          FROM syba_provisionforsuppliesandmaterials s
          WHERE in_day_range(s.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListPurchaseCreditMemoTransactionCount: purchase credit memos; Parked once posted,
-- else ForParking.
DROP FUNCTION IF EXISTS syba_fngetlistpurchasecreditmemotransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistpurchasecreditmemotransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForParking" integer, "Parked" integer, "Cancelled" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForParking')::integer,
           count(*) FILTER (WHERE t.status = 'Parked')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(m.cancelled_date, m.cancelled_by) THEN 'Cancelled'
                      WHEN m.post THEN 'Parked'
                      ELSE 'ForParking'
                 END AS status
          FROM purchase_credit_memo m
          WHERE in_day_range(m.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListPurchaseDebitMemoTransactionCount: purchase debit memos, as the credit memos.
DROP FUNCTION IF EXISTS syba_fngetlistpurchasedebitmemotransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistpurchasedebitmemotransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForParking" integer, "Parked" integer, "Cancelled" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForParking')::integer,
           count(*) FILTER (WHERE t.status = 'Parked')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(m.cancelled_date, m.cancelled_by) THEN 'Cancelled'
                      WHEN m.post THEN 'Parked'
                      ELSE 'ForParking'
                 END AS status
          FROM purchase_debit_memo m
          WHERE in_day_range(m.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListPurchaseOrderTransactionCount: purchase orders dated in start_date..end_date and
-- to be delivered in start_delivery_date..end_delivery_date; Disapproved, Received / Partially
-- Received (taken into receiving reports, with or without quantity still to receive), Approved,
-- ForApproval (noted), ForNotation (checked), else ForChecking.
DROP FUNCTION IF EXISTS syba_fngetlistpurchaseordertransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistpurchaseordertransactioncount(
    start_date           timestamp DEFAULT NULL,
    end_date             timestamp DEFAULT NULL,
    start_delivery_date  timestamp DEFAULT NULL,
    end_delivery_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForChecking" integer, "ForNotation" integer, "ForApproval" integer,
               "Approved" integer, "Disapproved" integer, "Cancelled" integer,
               "PartiallyReceived" integer, "Received" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForChecking')::integer,
           count(*) FILTER (WHERE t.status = 'ForNotation')::integer,
           count(*) FILTER (WHERE t.status = 'ForApproval')::integer,
           count(*) FILTER (WHERE t.status = 'Approved')::integer,
           count(*) FILTER (WHERE t.status = 'Disapproved')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*) FILTER (WHERE t.status = 'PartiallyReceived')::integer,
           count(*) FILTER (WHERE t.status = 'Received')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(o.cancelled_date, o.cancelled_by) THEN 'Cancelled'
                      WHEN o.disapproved_by_id <> 0 THEN 'Disapproved'
                      WHEN v.is_partial THEN 'PartiallyReceived'
                      WHEN v.id IS NOT NULL THEN 'Received'
                      WHEN o.approved_by_id <> 0 THEN 'Approved'
                      WHEN o.noted_by_id <> 0 THEN 'ForApproval'
                      WHEN o.checked_by_id <> 0 THEN 'ForNotation'
                      ELSE 'ForChecking'
                 END AS status
          FROM syba_purchaseorder o
          LEFT JOIN purchase_order_receipt v ON v.id = o.id
          WHERE in_day_range(o.date, start_date, end_date)
            AND in_day_range(o.delivery_date, start_delivery_date, end_delivery_date)) t;
$$;

-- syBa_fnGetListPurchaseRequestTransactionCount: purchase requests dated in start_date..end_date
-- and needed in start_date_needed..end_date_needed; Ordered (taken into a purchase order),
-- Approved, ForApproval (checked), else ForChecking.
DROP FUNCTION IF EXISTS syba_fngetlistpurchaserequesttransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistpurchaserequesttransactioncount(
    start_date         timestamp DEFAULT NULL,
    end_date           timestamp DEFAULT NULL,
    start_date_needed  timestamp DEFAULT NULL,
    end_date_needed    timestamp DEFAULT NULL)
RETURNS TABLE ("ForChecking" integer, "ForApproval" integer, "Approved" integer,
               "Cancelled" integer, "Ordered" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForChecking')::integer,
           count(*) FILTER (WHERE t.status = 'ForApproval')::integer,
           count(*) FILTER (WHERE t.status = 'Approved')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*) FILTER (WHERE t.status = 'Ordered')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(p.cancelled_date, p.cancelled_by) THEN 'Cancelled'
                      WHEN p.id IN (SELECT processed_in_po
                                    FROM syba_fngetprocessedinpoids_purchaserequest()) THEN 'Ordered'
                      WHEN p.approved_by_id <> 0 THEN 'Approved'
                      WHEN p.checked_by_id <> 0 THEN 'ForApproval'
                      ELSE 'ForChecking'
                 END AS status
          FROM syba_purchaserequest p
          WHERE in_day_range(p.date, start_date, end_date)
            AND in_day_range(p.date_required, start_date_needed, end_date_needed)) t;
$$;

-- syBa_fnGetListInventoryTransactionCount: the products (not disabled) whose item_type is
-- inventory_module_type (NULL or '' = every product), and how many of them have a balance other
-- than 0: the beginning quantity, plus what receiving reports (not cancelled or disabled) dated
-- in the range received, less what issuances (not disabled) dated in the range issued.
DROP FUNCTION IF EXISTS syba_fngetlistinventorytransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistinventorytransactioncount(
    start_date             timestamp DEFAULT NULL,
    end_date               timestamp DEFAULT NULL,
    inventory_module_type  text DEFAULT NULL)
RETURNS TABLE ("AllInventory" integer, "AllNonZeroInventory" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*)::integer, count(*) FILTER (WHERE t.balance <> 0)::integer
    FROM (SELECT p.beginning_qty
                 + coalesce((SELECT sum(l.quantity)
                             FROM syba_receivingdetail l
                             JOIN syba_receiving r ON r.id = l.receiving_id
                             WHERE l.product_id = p.id AND NOT l.disable
                               AND document_is_live(r.cancelled_date, r.cancelled_by, r.disable)
                               AND in_day_range(r.date, start_date, end_date)), 0)
                 - coalesce((SELECT sum(d.quantity)
                             FROM issuance_detail d
                             JOIN issuance i ON i.id = d.issuance_id
                             WHERE d.product_id = p.id AND NOT d.disable AND NOT i.disable
                               AND in_day_range(i.date, start_date, end_date)), 0) AS balance
          FROM syba_product p
          WHERE NOT p.disable
            AND (coalesce(inventory_module_type, '') = '' OR p.item_type = inventory_module_type)) t;
$$;

-- syBa_fnGetListReceiptsTransactionCount: the lines (not disabled) of the receiving reports (not
-- cancelled or disabled) dated in the range, by the status of their latest inspection (not
-- disabled): Passed, Failed (any other status), or ForInspect when not inspected yet.
DROP FUNCTION IF EXISTS syba_fngetlistreceiptstransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistreceiptstransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForInspect" integer, "Passed" integer, "Failed" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE coalesce(t.status, '') = '')::integer,
           count(*) FILTER (WHERE t.status = 'Passed')::integer,
           count(*) FILTER (WHERE coalesce(t.status, '') NOT IN ('', 'Passed'))::integer,
           count(*)::integer
    FROM (SELECT (SELECT i.status
                  FROM syba_receiptsmaterialsinspection i
                  WHERE i.receiving_detail_id = l.id AND i.disable = 0
                  ORDER BY i.id DESC
                  LIMIT 1) AS status
          FROM syba_receivingdetail l
          JOIN syba_receiving r ON r.id = l.receiving_id
          WHERE NOT l.disable
            AND document_is_live(r.cancelled_date, r.cancelled_by, r.disable)
            AND in_day_range(r.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListReceivingTransactionCount: receiving reports; Approved, ForApproval (checked),
-- else ForChecking (as the receiving listing of 800_purchasing_reports.sql names them).
DROP FUNCTION IF EXISTS syba_fngetlistreceivingtransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistreceivingtransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForChecking" integer, "ForApproval" integer, "Approved" integer,
               "Cancelled" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForChecking')::integer,
           count(*) FILTER (WHERE t.status = 'ForApproval')::integer,
           count(*) FILTER (WHERE t.status = 'Approved')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(r.cancelled_date, r.cancelled_by) THEN 'Cancelled'
                      WHEN r.approved_by_id <> 0 THEN 'Approved'
                      WHEN r.checked_by_id <> 0 THEN 'ForApproval'
                      ELSE 'ForChecking'
                 END AS status
          FROM syba_receiving r
          WHERE in_day_range(r.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListReopenedServiceRequestTransactionCount: reopened service requests; Closed once
-- noted, else ForNotation.
DROP FUNCTION IF EXISTS syba_fngetlistreopenedservicerequesttransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistreopenedservicerequesttransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForNotation" integer, "Closed" integer, "Cancelled" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForNotation')::integer,
           count(*) FILTER (WHERE t.status = 'Closed')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(r.cancelled_date, r.cancelled_by) THEN 'Cancelled'
                      WHEN r.noted_by_id <> 0 THEN 'Closed'
                      ELSE 'ForNotation'
                 END AS status
          FROM reopened_service_request r
          WHERE in_day_range(r.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListReturnToSupplierTransactionCount: returns to supplier; Closed (received back),
-- Issued, ForIssuance (noted), else ForNotation.
DROP FUNCTION IF EXISTS syba_fngetlistreturntosuppliertransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistreturntosuppliertransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForNotation" integer, "ForIssuance" integer, "Issued" integer, "Closed" integer,
               "Cancelled" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForNotation')::integer,
           count(*) FILTER (WHERE t.status = 'ForIssuance')::integer,
           count(*) FILTER (WHERE t.status = 'Issued')::integer,
           count(*) FILTER (WHERE t.status = 'Closed')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(r.cancelled_date, r.cancelled_by) THEN 'Cancelled'
                      WHEN r.received_by_id <> 0 THEN 'Closed'
                      WHEN r.issued_by_id <> 0 THEN 'Issued'
                      WHEN r.noted_by_id <> 0 THEN 'ForIssuance'
                      ELSE 'ForNotation'
                 END AS status
          FROM return_to_supplier r
          WHERE in_day_range(r.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListSalesBillingStatementTransactionCount: billing statements; Invoiced (their
-- delivery receipt invoiced), Approved, ForApproval (checked), else ForChecking.
DROP FUNCTION IF EXISTS syba_fngetlistsalesbillingstatementtransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistsalesbillingstatementtransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForChecking" integer, "ForApproval" integer, "Approved" integer,
               "Cancelled" integer, "Invoiced" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForChecking')::integer,
           count(*) FILTER (WHERE t.status = 'ForApproval')::integer,
           count(*) FILTER (WHERE t.status = 'Approved')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*) FILTER (WHERE t.status = 'Invoiced')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(b.cancelled_date, b.cancelled_by) THEN 'Cancelled'
                      WHEN b.id IN (SELECT processed_in_invoice
                                    FROM syba_fngetprocessedininvoiceids_salesbillingstatement()) THEN 'Invoiced'
                      WHEN b.approved_by_id <> 0 THEN 'Approved'
                      WHEN b.checked_by_id <> 0 THEN 'ForApproval'
                      ELSE 'ForChecking'
                 END AS status
          FROM sales_billing_statement b
          WHERE in_day_range(b.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListSalesCreditMemoTransactionCount: sales credit memos; Parked (approved and
-- posted), Approved, else ForApproval.
DROP FUNCTION IF EXISTS syba_fngetlistsalescreditmemotransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistsalescreditmemotransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForApproval" integer, "Approved" integer, "Parked" integer, "Cancelled" integer,
               "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForApproval')::integer,
           count(*) FILTER (WHERE t.status = 'Approved')::integer,
           count(*) FILTER (WHERE t.status = 'Parked')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(m.cancelled_date, m.cancelled_by) THEN 'Cancelled'
                      WHEN m.approved_by_id <> 0 AND m.post THEN 'Parked'
                      WHEN m.approved_by_id <> 0 THEN 'Approved'
                      ELSE 'ForApproval'
                 END AS status
          FROM sales_credit_memo m
          WHERE in_day_range(m.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListSalesDebitMemoTransactionCount: sales debit memos, as the credit memos.
DROP FUNCTION IF EXISTS syba_fngetlistsalesdebitmemotransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistsalesdebitmemotransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForApproval" integer, "Approved" integer, "Parked" integer, "Cancelled" integer,
               "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForApproval')::integer,
           count(*) FILTER (WHERE t.status = 'Approved')::integer,
           count(*) FILTER (WHERE t.status = 'Parked')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(m.cancelled_date, m.cancelled_by) THEN 'Cancelled'
                      WHEN m.approved_by_id <> 0 AND m.post THEN 'Parked'
                      WHEN m.approved_by_id <> 0 THEN 'Approved'
                      ELSE 'ForApproval'
                 END AS status
          FROM sales_debit_memo m
          WHERE in_day_range(m.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListSalesInvoiceTransactionCount: sales invoices; Approved, ForApproval (checked),
-- else ForNotation.
DROP FUNCTION IF EXISTS syba_fngetlistsalesinvoicetransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistsalesinvoicetransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForNotation" integer, "ForApproval" integer, "Approved" integer,
               "Cancelled" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForNotation')::integer,
           count(*) FILTER (WHERE t.status = 'ForApproval')::integer,
           count(*) FILTER (WHERE t.status = 'Approved')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(s.cancelled_date, s.cancelled_by) THEN 'Cancelled'
                      WHEN s.approved_by_id <> 0 THEN 'Approved'
                      WHEN s.checked_by_id <> 0 THEN 'ForApproval'
                      ELSE 'ForNotation'
                 END AS status
          FROM sales_invoice s
          WHERE in_day_range(s.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListSalesQuotationTransactionCount: sales quotations, by the name of their status
-- (602): Declined (cancelled, or status 'Declined'), Invoiced (status 'Accepted' or 'Invoiced'),
-- ForAccepted (posted, i.e. sent), else ForSent.
DROP FUNCTION IF EXISTS syba_fngetlistsalesquotationtransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistsalesquotationtransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForSent" integer, "ForAccepted" integer, "Invoiced" integer, "Declined" integer,
               "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForSent')::integer,
           count(*) FILTER (WHERE t.status = 'ForAccepted')::integer,
           count(*) FILTER (WHERE t.status = 'Invoiced')::integer,
           count(*) FILTER (WHERE t.status = 'Declined')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(q.cancelled_date, q.cancelled_by)
                           OR s.name ILIKE 'declined' THEN 'Declined'
                      WHEN s.name ILIKE 'accepted' OR s.name ILIKE 'invoiced' THEN 'Invoiced'
                      WHEN q.post THEN 'ForAccepted'
                      ELSE 'ForSent'
                 END AS status
          FROM sales_quotation q
          LEFT JOIN status s ON s.id = q.status_by_id
          WHERE in_day_range(q.date, start_date, end_date)) t;
$$;

-- syBa_fnGetListServiceCompletionTransactionCount: service completions; Reopened (taken into a
-- reopened service request), Completed (approved), else ForApproval.
DROP FUNCTION IF EXISTS syba_fngetlistservicecompletiontransactioncount CASCADE;
CREATE FUNCTION syba_fngetlistservicecompletiontransactioncount(
    start_date  timestamp DEFAULT NULL,
    end_date    timestamp DEFAULT NULL)
RETURNS TABLE ("ForApproval" integer, "Completed" integer, "Reopened" integer,
               "Cancelled" integer, "Total" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t.status = 'ForApproval')::integer,
           count(*) FILTER (WHERE t.status = 'Completed')::integer,
           count(*) FILTER (WHERE t.status = 'Reopened')::integer,
           count(*) FILTER (WHERE t.status = 'Cancelled')::integer,
           count(*)::integer
    FROM (SELECT CASE WHEN document_is_cancelled(c.cancelled_date, c.cancelled_by) THEN 'Cancelled'
                      WHEN c.id IN (SELECT processed_in_rsr
                                    FROM syba_fngetprocessedinrsrids_servicecompletion()) THEN 'Reopened'
                      WHEN c.approved_by_id <> 0 THEN 'Completed'
                      ELSE 'ForApproval'
                 END AS status
          FROM service_completion c
          WHERE in_day_range(c.date, start_date, end_date)) t;
$$;
