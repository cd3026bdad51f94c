/*
 * Business layer for NotificationLogs entries, wrapping NotificationLogsDB with list, count,
 * single-item, save and delete calls. GetList overloads fill in default criteria, sort and paging
 * and delegate to the full overload, which sorts and pages in memory. Save validates the entry,
 * audits an update against the stored row before writing, and audits an insert with the returned
 * id. Delete audits only when the database confirms the removal. The cancellation and posting
 * notifications written by NonConfirmingMaterialsManager call NotificationLogsDB.SaveNotif
 * directly, so they skip this class's validation and audit steps.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Transactions;
using CalvaLin.Audit;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;

#endregion

namespace CalvaLin.Bll
{
    using Audit = CalvaLin.BusinessEntities.Audit;

    [DataObject]
    public static class NotificationLogsManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static NotificationLogsCollection GetList()
        {
            NotificationLogsCriteria notificationlogsCriteria =
                new NotificationLogsCriteria();
            // The default list uses empty criteria with no sort and no paging.
            return GetList(notificationlogsCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NotificationLogsCollection GetList(string sortExpression)
        {
            NotificationLogsCriteria notificationlogsCriteria =
                new NotificationLogsCriteria();
            return GetList(notificationlogsCriteria, sortExpression, -1, -1);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NotificationLogsCollection GetList(int startRowIndex, int maximumRows)
        {
            NotificationLogsCriteria notificationlogsCriteria =
                new NotificationLogsCriteria();
            return GetList(notificationlogsCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NotificationLogsCollection GetList(
            NotificationLogsCriteria
            notificationlogsCriteria)
        {
            return GetList(notificationlogsCriteria, string.Empty, -1, -1);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NotificationLogsCollection GetList(
            NotificationLogsCriteria
            notificationlogsCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            NotificationLogsCollection
                notificationlogsCollection =
                    NotificationLogsDB.GetList(notificationlogsCriteria);
            // No comparer is built for a null or empty expression, so rows stay in database order.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                notificationlogsCollection.Sort(new NotificationLogsComparer(sortExpression));
            }
            // Both startRowIndex >= 0 and maximumRows > 0 are needed to page. For example, start 5
            // with max 5 returns entries 5 to 9. Otherwise the whole fetched collection is
            // returned.
            return startRowIndex >= 0 && maximumRows > 0 ? new NotificationLogsCollection(notificationlogsCollection.Skip(startRowIndex).Take(
                    maximumRows).ToList()) : notificationlogsCollection;
        }

        /// <summary>
        /// Total count for the criteria, used together with a paged GetList.
        /// </summary>
        public static int SelectCountForGetList(NotificationLogsCriteria notificationlogsCriteria)
        {
            return NotificationLogsDB.SelectCountForGetList(notificationlogsCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NotificationLogs GetItem(int id)
        {
            NotificationLogs myNotificationLogs = NotificationLogsDB.GetItem(id);

            return myNotificationLogs;
        }

        
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(NotificationLogs myNotificationLogs)
        {
            // Validation failure throws before anything is written.
            if (!myNotificationLogs.Validate())
            {
                throw new InvalidSaveOperationException(
                    "Can't save an invalid notificationlogs. Please make sure Validate() returns true before you call Save.");
            }

            // Writes inside this scope do not join an ambient transaction, so the save and its
            // audit rows are not rolled back together.
            using (
                TransactionScope myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))            {
                // The old row is read for the audit before the save replaces it.
                if (myNotificationLogs.mId != 0){
                    AuditUpdate(myNotificationLogs);}

                int saveMyNotificationLogs =                    NotificationLogsDB.Save(myNotificationLogs);


                // mId is still unchanged here, so 0 still identifies an insert. The insert audit
                // gets the id the database returned.
                if (myNotificationLogs.mId == 0)
                    AuditInsert(myNotificationLogs, saveMyNotificationLogs);

                // After this assignment, saving the same object again takes the update path.
                myNotificationLogs.mId = saveMyNotificationLogs;

                myTransactionScope.Complete();

                return saveMyNotificationLogs;
            }
        }

        
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(NotificationLogs myNotificationLogs)
        {
            // The audit is written only after a confirmed delete. The method returns the id, or 0
            // when the database reported no delete.
            if (NotificationLogsDB.Delete(myNotificationLogs.mId))
            {
                AuditDelete(myNotificationLogs);
                return myNotificationLogs.mId;
            }
            return 0;
        }


        private static void AuditInsert(NotificationLogs myNotificationLogs, int id)
        {
            Audit audit = new Audit
            {
                mUserId = myNotificationLogs.mUserId,
                mTableId = (short)enumAuditableTable.NotificationLogs,
                mRowId = id,
                mActionId = (byte) enumAuditAction.Insert
            };
            AuditDB.Save(audit);
        }

        private static void AuditDelete(NotificationLogs myNotificationLogs)
        {
            // The delete audit takes its user from the entity passed in.
            Audit audit = new Audit {mUserId = myNotificationLogs.mUserId, mTableId = (short)enumAuditableTable.NotificationLogs, mRowId = myNotificationLogs.mId, mActionId = (byte) enumAuditAction.Delete};
            AuditDB.Save(audit);
        }

        private static void AuditUpdate(NotificationLogs myNotificationLogs)
        {
            // Fetches the stored entry and passes new and old to NotificationLogsAudit.Audit. The
            // resulting entries, if any, are saved through AuditManager.
            NotificationLogs oldNotificationLogs = GetItem(myNotificationLogs.mId);
            AuditCollection auditCollection = NotificationLogsAudit.Audit(myNotificationLogs, oldNotificationLogs);
            if (auditCollection != null)
            {
                foreach (Audit audit in auditCollection)
                {
                    AuditManager.Save(audit);
                }
            }
        }

        #region Nested type: NotificationLogsComparer

        private class NotificationLogsComparer : IComparer<NotificationLogs>
        {
            private readonly string _sortColumn;
            private readonly bool _reverse;

            public NotificationLogsComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // " desc" at the end is matched without regard to case. For example, "Date desc"
                // gives _reverse true and a _sortColumn of "Date".
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            public int Compare(NotificationLogs x, NotificationLogs y)
            {
                int compareResult = 0;
                switch (_sortColumn.ToLowerInvariant())
                {

                }

                // Descending order is produced by flipping the sign of the comparison.
                return compareResult*(_reverse ? -1 : 1);
            }
        }

        #endregion
    }
}
