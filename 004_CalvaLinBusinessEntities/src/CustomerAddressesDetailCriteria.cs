/*
 * Derives from CustomerAddressesDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class CustomerAddressesDetailCriteria : CustomerAddressesDetail
    {
        public CustomerAddressesDetailCriteria() { }
    }
}
