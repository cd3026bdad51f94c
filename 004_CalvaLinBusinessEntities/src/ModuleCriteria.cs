/*
 * Derives from Module and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class ModuleCriteria : Module
    {
        public ModuleCriteria() { }
    }
}
