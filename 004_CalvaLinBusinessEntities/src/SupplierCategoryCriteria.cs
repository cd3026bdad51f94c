/*
 * Derives from SupplierCategory and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class SupplierCategoryCriteria : SupplierCategory
    {
        public SupplierCategoryCriteria() { }
    }
}
