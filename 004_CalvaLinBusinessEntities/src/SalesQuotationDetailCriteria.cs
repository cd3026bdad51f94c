/*
 * Derives from SalesQuotationDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class SalesQuotationDetailCriteria : SalesQuotationDetail
    {
        public SalesQuotationDetailCriteria() { }
    }
}
