/*
 * Serializable collection of NotificationLogs entities; BusinessCollectionBase<NotificationLogs>
 * supplies everything except the two constructors.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region NotificationLogsCollection
    /// <summary>
    /// Collections of NotificationLogs Business Entities
    /// </summary>
    [Serializable()]
    public class NotificationLogsCollection : BusinessCollectionBase<NotificationLogs>
    {
        public NotificationLogsCollection()
        {

        }

        /// <summary>
        /// Passes initialList through to the base constructor.
        /// </summary>
        public NotificationLogsCollection(IList<NotificationLogs> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
