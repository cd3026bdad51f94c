/*
 * Derives from ReturnToSupplierShippingLabel and adds no members beyond a parameterless
 * constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class ReturnToSupplierShippingLabelCriteria : ReturnToSupplierShippingLabel
    {
        public ReturnToSupplierShippingLabelCriteria() { }
    }
}
