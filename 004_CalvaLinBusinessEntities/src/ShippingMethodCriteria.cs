/*
 * Derives from ShippingMethod and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class ShippingMethodCriteria : ShippingMethod
    {
        public ShippingMethodCriteria() { }
    }
}
