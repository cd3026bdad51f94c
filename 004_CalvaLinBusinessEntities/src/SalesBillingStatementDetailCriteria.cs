/*
 * Derives from SalesBillingStatementDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class SalesBillingStatementDetailCriteria : SalesBillingStatementDetail
    {
        public SalesBillingStatementDetailCriteria() { }
    }
}
