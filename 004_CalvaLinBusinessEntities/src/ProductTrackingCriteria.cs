/*
 * Derives from ProductTracking and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class ProductTrackingCriteria : ProductTracking
    {
        public ProductTrackingCriteria() { }
    }
}
