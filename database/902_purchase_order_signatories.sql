-- Purchase order signatories (PurchaseOrderDB.GetListPurchaseOrderSignatories): for each order
-- (320_purchase_order.sql) the signatures its preparer, approver, checker and noter keep in
-- personnel (205_personnel.sql). A person not set, not found or without a signature gives NULL.

-- syBa_spPurchaseOrderSearchListSignatories: every order, by id.
DROP FUNCTION IF EXISTS syba_sppurchaseordersearchlistsignatories CASCADE;
CREATE FUNCTION syba_sppurchaseordersearchlistsignatories(
    OUT id                     integer,
    OUT prepared_by_signature  bytea,
    OUT approved_by_signature  bytea,
    OUT checked_by_signature   bytea,
    OUT noted_by_signature     bytea)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT o.id, pp.signature_img, pa.signature_img, pc.signature_img, pn.signature_img
    FROM syba_purchaseorder o
    LEFT JOIN personnel pp ON pp.id = o.prepared_by_id
    LEFT JOIN personnel pa ON pa.id = o.approved_by_id
    LEFT JOIN personnel pc ON pc.id = o.checked_by_id
    LEFT JOIN personnel pn ON pn.id = o.noted_by_id
    ORDER BY o.id;
$$;
