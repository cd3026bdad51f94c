/*
 * Derives from MaterialRequest and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class MaterialRequestCriteria : MaterialRequest
    {
        public MaterialRequestCriteria() { }
    }
}
