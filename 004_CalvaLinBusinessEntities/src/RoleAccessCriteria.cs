/*
 * Derives from RoleAccess and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class RoleAccessCriteria : RoleAccess
    {
        public RoleAccessCriteria() { }
    }
}
