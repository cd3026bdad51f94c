/*
 * Derives from SalesCreditMemoDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class SalesCreditMemoDetailCriteria : SalesCreditMemoDetail
    {
        public SalesCreditMemoDetailCriteria() { }
    }
}
