/*
 * Notification entry naming the acting user, the recipient, the module, and the referenced
 * transaction and table, with message text, a grouping string and a read flag.
 */
using System;
using Qtech.Qasa.BusinessEntities;

namespace CalvaLin.BusinessEntities
{
    public class NotificationLogs : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public DateTime mDatetime { get; set; }
        public int mCurrentUserId { get; set; }
        public int mTransactionRefId { get; set; }
        public string mNotifMsg { get; set; }
        public int mModuleId { get; set; }
        /// <summary>
        /// This starts false when the object is created and stays so until set.
        /// </summary>
        public bool mIsRead { get; set; }
        public string mGrouping { get; set; }
        public string mRefTable { get; set; }
        public int mSentToUserId { get; set; }

    }
}
