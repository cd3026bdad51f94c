/*
 * Derives from SupplierAddressesDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class SupplierAddressesDetailCriteria : SupplierAddressesDetail
    {
        public SupplierAddressesDetailCriteria() { }
    }
}
