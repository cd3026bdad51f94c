/*
 * Adds nothing to Users; an instance carries exactly its properties.
 */
namespace CalvaLin.BusinessEntities
{
    public class UsersCriteria : Users
    {
    }
}
