/*
 * Derives from ReplacementFromSupplierDetail and adds no members beyond a parameterless
 * constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class ReplacementFromSupplierDetailCriteria : ReplacementFromSupplierDetail
    {
        public ReplacementFromSupplierDetailCriteria() { }
    }
}
