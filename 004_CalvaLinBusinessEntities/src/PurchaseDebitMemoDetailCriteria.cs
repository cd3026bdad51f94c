/*
 * Derives from PurchaseDebitMemoDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class PurchaseDebitMemoDetailCriteria : PurchaseDebitMemoDetail
    {
        public PurchaseDebitMemoDetailCriteria() { }
    }
}
