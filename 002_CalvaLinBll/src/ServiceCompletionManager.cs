/*
 * Business-layer access to service completions: reads lists, counts and single items from
 * ServiceCompletionDB, and saves or deletes them with audit rows and user notifications. GetList
 * overloads converge on one method that loads all matching rows, then sorts and pages them in
 * memory. Save validates, then audits and reports changes to existing rows before writing. After
 * writing it logs a cancelled notification when a canceller is set; for new rows it records an
 * insert audit and, only when posted, a saved message and posted notification. Delete audits only
 * a successful removal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalvaLin.Dal;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.Collection;
using CalvaLin.BusinessEntities.Interfaces;
using CalvaLin.Validation;
using System.Linq;
using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Audit;
using System.Transactions;
using Vellaza.Qasa.Utilities;

namespace CalvaLin.Bll
{
    using Audit = CalvaLin.BusinessEntities.Audit;

    /// <summary>
    /// Marked as a data object so design-time data source tools can bind to it; the method
    /// attributes flag the default select, update and delete.
    /// </summary>
    [DataObject(true)]
    public static class ServiceCompletionManager
    {
        #region "Get Methods"
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ServiceCompletionCollection GetList()
        {
            ServiceCompletionCriteria servicecompletionCriteria = new ServiceCompletionCriteria();

            // Empty criteria and -1 paging return every row, unsorted.
            return GetList(servicecompletionCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ServiceCompletionCollection GetList(string sortExpression)
        {
            ServiceCompletionCriteria servicecompletionCriteria = new ServiceCompletionCriteria();

            return GetList(servicecompletionCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ServiceCompletionCollection GetList(int startRowIndex, int maximumRows)
        {
            ServiceCompletionCriteria servicecompletionCriteria = new ServiceCompletionCriteria();
            // Paging only; for example 10 and 10 return rows 10 to 19.
            return GetList(servicecompletionCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ServiceCompletionCollection GetList(ServiceCompletionCriteria servicecompletionCriteria)
        {
            return GetList(servicecompletionCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ServiceCompletionCollection GetList(ServiceCompletionCriteria servicecompletionCriteria,
            string sortExpression, int startRowIndex, int maximumRows)
        {
            // Rows are fetched in full; sort and page are applied afterwards.
            ServiceCompletionCollection myCollection = ServiceCompletionDB.GetList(servicecompletionCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                myCollection.Sort(new ServiceCompletionComparer(sortExpression));
            }

            // A negative start or a non-positive maximum disables paging.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new ServiceCompletionCollection(myCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }

            return myCollection;
        }

        public static int SelectCountForGetList(ServiceCompletionCriteria servicecompletionCriteria)
        {
            // Counts matching rows in the data layer, for pairing with a paged list.
            return ServiceCompletionDB.SelectCountForGetList(servicecompletionCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ServiceCompletion GetItem(int id)
        {
            ServiceCompletion myServiceCompletion = ServiceCompletionDB.GetItem(id);

            return myServiceCompletion;
        }
        #endregion

        #region "Save Methods"
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ServiceCompletion myServiceCompletion)
        {
            // A validation failure throws before anything is written.
            if (!myServiceCompletion.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid servicecompletion. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress means no ambient transaction, so each write inside is not grouped with the
            // others by this scope.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // For existing rows the change message and audit diff run before the save, so the
                // diff can still read the old stored row.
                if (myServiceCompletion.mId != 0)
                {
                    MessageUtil.TransactChanged(myServiceCompletion.mNumber);
                    AuditUpdate(myServiceCompletion);
                }

                // Returns the id of the inserted or updated row.
                int id = ServiceCompletionDB.Save(myServiceCompletion);

                // A non-empty canceller adds a cancelled notification with the in-memory number,
                // on inserts and updates alike.
                if (!string.IsNullOrEmpty(myServiceCompletion.mCancelledBy))
                {
                    NotificationLogsDB.SaveNotif(myServiceCompletion.mUserId, id, string.Format("{0} {1}", myServiceCompletion.mNumber, NotificationLogsMessages.transaction_cancelled), 10079, NotificationLogsMessages.transaction);
                }

                // mId is only overwritten below, so 0 here marks an insert made by this call.
                if (myServiceCompletion.mId == 0)
                {
                    AuditInsert(myServiceCompletion, id);

                    // Unposted new completions get the insert audit but no saved message or posted
                    // notification.
                    if (myServiceCompletion.mPost)
                    {
                        // The stored row is reloaded so the message and notification show the
                        // number as saved.
                        ServiceCompletion completion = GetItem(id);
                        MessageUtil.TransactSaved(completion.mNumber);
                        NotificationLogsDB.SaveNotif(myServiceCompletion.mUserId, id, string.Format("{0} {1}", completion.mNumber, NotificationLogsMessages.transaction_posted), 10079, NotificationLogsMessages.transaction);
                    }
                }

                // Writing back the id makes the next Save of this object an update.
                myServiceCompletion.mId = id;

                scope.Complete();

                return id;
            }
        }
        #endregion

        #region "Delete Methods"
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ServiceCompletion myServiceCompletion)
        {
            // The audit happens only if the data layer reports the delete succeeded; the method
            // then returns the id, otherwise 0.
            if (ServiceCompletionDB.Delete(myServiceCompletion.mId))
            {
                AuditDelete(myServiceCompletion);
                return myServiceCompletion.mId;
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// Parses a sort expression into a column and a descending flag for GetList.
        /// </summary>
        private class ServiceCompletionComparer : IComparer<ServiceCompletion>
        {
            private string _sortColumn;
            private bool _reverse;

            public ServiceCompletionComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    // Fallback for null or empty input, which GetList never passes because it
                    // sorts only for a non-empty expression.
                    sortExpression = "field_name desc";
                }

                // " desc" is matched without regard to case.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                // For "number desc" the flag is set and the column becomes "number"; without the
                // suffix the expression is used whole.
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            #region IComparer<ServiceCompletion> Members

            public int Compare(ServiceCompletion x, ServiceCompletion y)
            {
                int result = 0;

                string sortColumn = _sortColumn.ToLowerInvariant();

                // A true descending flag negates the result.
                return result * (_reverse ? -1 : 1);
            }

            #endregion
        }

        #region "Audit Methods"
        static void AuditInsert(ServiceCompletion myServiceCompletion, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myServiceCompletion.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.ServiceCompletion;
            // Keyed by the id returned from the save, since mId is still 0 at this point.
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }

        static void AuditDelete(ServiceCompletion myServiceCompletion)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myServiceCompletion.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.ServiceCompletion;
            myAudit.mRowId = myServiceCompletion.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }

        static void AuditUpdate(ServiceCompletion myServiceCompletion)
        {
            // Fetches the stored row, which still holds the pre-save values.
            ServiceCompletion oldServiceCompletion = GetItem(myServiceCompletion.mId);
            AuditCollection myAuditCollection = CalvaLin.Audit.ServiceCompletionAudit.Audit(myServiceCompletion, oldServiceCompletion);

            // A null diff records nothing; otherwise each entry is saved through
            // AuditManager.Save.
            if (myAuditCollection != null)
            {
                foreach (Audit myAudit in myAuditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }
        #endregion
    }
}
