/*
 * Derives from PurchaseCharges and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class PurchaseChargesCriteria : PurchaseCharges
    {
        public PurchaseChargesCriteria() { }
    }
}
