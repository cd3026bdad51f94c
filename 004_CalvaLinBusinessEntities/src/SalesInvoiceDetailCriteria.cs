/*
 * Derives from SalesInvoiceDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class SalesInvoiceDetailCriteria : SalesInvoiceDetail 
    {
        public SalesInvoiceDetailCriteria() { }
    }
}
