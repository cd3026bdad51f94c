/*
 * Adds nothing to QuotationDetail; an instance carries exactly its properties.
 */
namespace CalvaLin.BusinessEntities
{
    public class QuotationDetailCriteria : QuotationDetail
    {
    }
}
