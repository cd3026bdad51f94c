/*
 * Adds nothing to Personnel; an instance carries exactly Personnel's properties.
 */
namespace CalvaLin.BusinessEntities
{
    public class PersonnelCriteria : Personnel
    {
    }
}
