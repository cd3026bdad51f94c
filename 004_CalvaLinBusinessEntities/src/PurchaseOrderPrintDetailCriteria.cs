/*
 * Derives from PurchaseOrderPrintDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class PurchaseOrderPrintDetailCriteria : PurchaseOrderPrintDetail
    {
        public PurchaseOrderPrintDetailCriteria() { }
    }
}
