/*
 * Derives from Department and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class DepartmentCriteria : Department
    {
        public DepartmentCriteria() { }
    }
}
