/*
 * Derives from CanvassDetailAliasCode and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class CanvassDetailAliasCodeCriteria : CanvassDetailAliasCode
    {
        public CanvassDetailAliasCodeCriteria() { }
    }
}
