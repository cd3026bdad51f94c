/*
 * Adds nothing to Customer; an instance carries exactly Customer's properties and validation
 * attributes.
 */
namespace CalvaLin.BusinessEntities
{
    public class CustomerCriteria : Customer
    {
    }
}
