/*
 * Derives from PurchaseCreditMemoDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class PurchaseCreditMemoDetailCriteria : PurchaseCreditMemoDetail
    {
        public PurchaseCreditMemoDetailCriteria() { }
    }
}
