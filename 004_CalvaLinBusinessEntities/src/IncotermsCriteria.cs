/*
 * Derives from Incoterms and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class IncotermsCriteria : Incoterms
    {
        public IncotermsCriteria() { }
    }
}
