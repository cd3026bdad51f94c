/*
 * Derives from SystemConfiguration and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class SystemConfigurationCriteria : SystemConfiguration
    {
        public SystemConfigurationCriteria() { }
    }
}
