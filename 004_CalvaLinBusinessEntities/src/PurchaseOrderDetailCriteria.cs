/*
 * Adds nothing to PurchaseOrderDetail; an instance carries exactly its properties.
 */
namespace CalvaLin.BusinessEntities
{
    public class PurchaseOrderDetailCriteria : PurchaseOrderDetail
    {
    }
}
