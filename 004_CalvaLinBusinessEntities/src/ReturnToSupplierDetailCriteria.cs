/*
 * Derives from ReturnToSupplierDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class ReturnToSupplierDetailCriteria : ReturnToSupplierDetail
    {
        public ReturnToSupplierDetailCriteria() { }
    }
}
