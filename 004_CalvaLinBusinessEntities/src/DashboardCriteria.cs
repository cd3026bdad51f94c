/*
 * Derives from Dashboard and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class DashboardCriteria : Dashboard
    {
        public DashboardCriteria() { }
    }
}
