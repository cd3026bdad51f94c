/*
 * Derives from Unit and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class UnitCriteria : Unit
    {
        public UnitCriteria() { }
    }
}
