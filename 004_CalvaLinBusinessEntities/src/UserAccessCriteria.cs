/*
 * Adds nothing to UserAccess; an instance carries exactly its properties.
 */
namespace CalvaLin.BusinessEntities
{
    public class UserAccessCriteria : UserAccess
    {
    }
}
