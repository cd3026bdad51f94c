/*
 * Derives from ProductCategory and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class ProductCategoryCriteria : ProductCategory
    {
        public ProductCategoryCriteria() { }
    }
}
