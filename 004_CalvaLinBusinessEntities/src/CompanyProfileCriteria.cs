/*
 * Derives from CompanyProfile and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class CompanyProfileCriteria : CompanyProfile
    {
        public CompanyProfileCriteria() { }
    }
}
