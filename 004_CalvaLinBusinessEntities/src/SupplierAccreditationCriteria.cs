/*
 * Derives from SupplierAccreditation and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class SupplierAccreditationCriteria : SupplierAccreditation
    {
        public SupplierAccreditationCriteria() { }
    }
}
