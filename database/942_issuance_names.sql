-- The names ReceiptsMaterialBarcodeDB.GetRemainingQuantity's SQL text gives issuance lines,
-- issuances, units and currencies (syBa_IssuanceDetail, syBa_Issuance, syBa_Unit,
-- syBa_Currency): views over the tables 220, 603 and 040 make, each with every column and with
-- disable as 0/1, as that text tests id.disable = 0.

DROP VIEW IF EXISTS syba_issuancedetail CASCADE;
CREATE VIEW syba_issuancedetail AS
SELECT d.id, d.issuance_id, d.search_barcode_id, d.product_id, d.receiving_detail_id,
       d.receiving_number, d.jo_machine, d.quantity, d.remarks, d.disable::integer AS disable,
       d.user_id
FROM issuance_detail d;

DROP VIEW IF EXISTS syba_issuance CASCADE;
CREATE VIEW syba_issuance AS
SELECT i.id, i.number, i.date, i.department_id, i.rsm_by_id, i.issued_by_id, i.issuance_type,
       i.is_inventory, i.remarks, i.post, i.disable::integer AS disable, i.user_id
FROM issuance i;

DROP VIEW IF EXISTS syba_unit CASCADE;
CREATE VIEW syba_unit AS
SELECT u.id, u.code, u.name, u.post, u.disable::integer AS disable, u.user_id
FROM unit u;

DROP VIEW IF EXISTS syba_currency CASCADE;
CREATE VIEW syba_currency AS
SELECT c.id, c.code, c.name, c.post, c.remarks, c.disable::integer AS disable, c.user_id
FROM currency c;
