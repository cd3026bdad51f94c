/*
 * Derives from IssuanceDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class IssuanceDetailCriteria : IssuanceDetail
    {
        public IssuanceDetailCriteria() { }
    }
}
