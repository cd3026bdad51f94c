/*
 * Derives from ProductLocation and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class ProductLocationCriteria : ProductLocation
    {
        public ProductLocationCriteria() { }
    }
}
