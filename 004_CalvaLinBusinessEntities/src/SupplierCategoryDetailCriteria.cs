/*
 * Derives from SupplierCategoryDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class SupplierCategoryDetailCriteria : SupplierCategoryDetail
    {
        public SupplierCategoryDetailCriteria() { }
    }
}
