/*
 * Derives from MaterialRequestDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class MaterialRequestDetailCriteria : MaterialRequestDetail
    {
        public MaterialRequestDetailCriteria() { }
    }
}
