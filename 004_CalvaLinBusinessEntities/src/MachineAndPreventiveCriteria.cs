/*
 * Derives from MachineAndPreventive and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class MachineAndPreventiveCriteria : MachineAndPreventive
    {
        public MachineAndPreventiveCriteria() { }
    }
}
