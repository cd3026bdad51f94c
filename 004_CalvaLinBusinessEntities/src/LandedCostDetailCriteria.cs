/*
 * Derives from LandedCostDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class LandedCostDetailCriteria : LandedCostDetail
    {
        public LandedCostDetailCriteria() { }
    }
}
