/*
 * Derives from TypeOfIndustry and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class TypeOfIndustryCriteria : TypeOfIndustry
    {
        public TypeOfIndustryCriteria() { }
    }
}
