/*
 * Adds nothing to Supplier; an instance carries exactly its properties.
 */
namespace CalvaLin.BusinessEntities
{
    public class SupplierCriteria : Supplier
    {
    }
}
