/*
 * Derives from RsmMonitoringChecking and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class RsmMonitoringCheckingCriteria : RsmMonitoringChecking
    {
        public RsmMonitoringCheckingCriteria() { }
    }
}
