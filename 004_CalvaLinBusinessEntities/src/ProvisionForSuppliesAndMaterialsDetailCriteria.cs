/*
 * Extends ProvisionForSuppliesAndMaterialsDetail with one boolean, _hasProductCode, which is false
 * unless set.
 */
namespace CalvaLin.BusinessEntities
{
    public class ProvisionForSuppliesAndMaterialsDetailCriteria : ProvisionForSuppliesAndMaterialsDetail
    {
        public bool _hasProductCode { get; set; }
        public ProvisionForSuppliesAndMaterialsDetailCriteria() { }
    }
}
