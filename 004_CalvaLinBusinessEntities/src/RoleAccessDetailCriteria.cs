/*
 * Derives from RoleAccessDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class RoleAccessDetailCriteria : RoleAccessDetail
    {
        public RoleAccessDetailCriteria() { }
    }
}
