/*
 * Derives from NotificationLogs and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class NotificationLogsCriteria : NotificationLogs
    {
        public NotificationLogsCriteria() { }
    }
}
