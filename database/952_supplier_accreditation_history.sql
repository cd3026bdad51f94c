-- A supplier's accreditation history (SupplierAccreditationDetailDB.GetListSupplierAccreditationDetail,
-- syBa_GetSupplierAccreditationDetailsHistory): each accreditation of the supplier (622) with its
-- category (610) and status, and against each criterion of that category (611) its weight and
-- the rate the supplier was given (623; 0 when not rated).

DROP FUNCTION IF EXISTS syba_getsupplieraccreditationdetailshistory CASCADE;
CREATE FUNCTION syba_getsupplieraccreditationdetailshistory(
    supplier_id     integer,
    OUT date        timestamp,
    OUT category    text,
    OUT criteria    text,
    OUT percentage  integer,
    OUT rate        integer,
    OUT status      text)
RETURNS SETOF record
LANGUAGE sql AS $$
    SELECT coalesce(a.date, '1900-01-01'::timestamp), coalesce(c.name, ''), k.name,
           round(k.percent)::integer,
           coalesce((SELECT d.rate FROM supplier_accreditation_detail d
                     WHERE d.supplier_id = a.supplier_id AND d.supplier_criteria_id = k.id
                       AND NOT d.disable
                     ORDER BY d.id DESC LIMIT 1), 0),
           coalesce(a.status, '')
    FROM supplier_accreditation a
    LEFT JOIN supplier_category c ON c.id = a.supplier_category_id
    JOIN syba_suppliercategorydetail k ON k.supplier_category_id = a.supplier_category_id
                                      AND NOT k.disable
    WHERE a.supplier_id = $1 AND NOT a.disable
    ORDER BY a.date DESC, a.id DESC, k.id;
$$;
