/*
 * Derives from Status and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class StatusCriteria : Status
    {
        public StatusCriteria() { }
    }
}
