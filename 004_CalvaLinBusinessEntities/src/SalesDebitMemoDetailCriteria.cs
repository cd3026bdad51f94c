/*
 * Derives from SalesDebitMemoDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class SalesDebitMemoDetailCriteria : SalesDebitMemoDetail
    {
        public SalesDebitMemoDetailCriteria() { }
    }
}
