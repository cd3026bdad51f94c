/*
 * Derives from SupplierAccreditationDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class SupplierAccreditationDetailCriteria : SupplierAccreditationDetail
    {
        public SupplierAccreditationDetailCriteria() { }
    }
}
