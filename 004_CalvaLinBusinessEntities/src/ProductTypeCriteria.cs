/*
 * Derives from ProductType and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class ProductTypeCriteria : ProductType
    {
        public ProductTypeCriteria() { }
    }
}
