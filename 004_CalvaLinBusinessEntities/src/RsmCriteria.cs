/*
 * Derives from Rsm and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class RsmCriteria : Rsm
    {
        public RsmCriteria() { }
    }
}
