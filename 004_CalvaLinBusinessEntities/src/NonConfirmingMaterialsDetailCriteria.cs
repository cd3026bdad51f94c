/*
 * Derives from NonConfirmingMaterialsDetail and adds no members beyond a parameterless
 * constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class NonConfirmingMaterialsDetailCriteria : NonConfirmingMaterialsDetail
    {
        public NonConfirmingMaterialsDetailCriteria() { }
    }
}
