/*
 * Derives from ProductGrouping and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class ProductGroupingCriteria : ProductGrouping
    {
        public ProductGroupingCriteria() { }
    }
}
