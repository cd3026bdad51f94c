using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using System.Transactions;

namespace CalvaLin.Bll
{
    /// <summary>
    /// This is a Business Logic Layer class for the PurchaseDebitMemo business object.
    /// Its shared methods perform CRUD operations on the PurchaseDebitMemo business object  (functions include : 
    /// GetList, GetItem, Save, Delete)
    /// </summary>
    [DataObject]
    public static class PurchaseDebitMemoManager
    {
        /// <summary>
        /// Gets a PurchaseDebitMemoCollection based on all records in the database.
        /// </summary>
        /// <returns>A PurchaseDebitMemoCollection based on all records in the database.</returns>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static PurchaseDebitMemoCollection GetList()
        {
            // Empty criteria with no sort and -1 paging returns every record in database order.
            PurchaseDebitMemoCriteria purchasedebitmemoCriteria = new PurchaseDebitMemoCriteria();
            return GetList(purchasedebitmemoCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Gets a PurchaseDebitMemoCollection based on all records in the database as specified by a sort expression.
        /// </summary>
        /// <param name="sortExpression">The sort exrpession to sort by.</param>
        /// <returns>A PurchaseDebitMemoCollection based on all records in the database as specified by a sort expression</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseDebitMemoCollection GetList(string sortExpression)
        {
            PurchaseDebitMemoCriteria purchasedebitmemoCriteria = new PurchaseDebitMemoCriteria();
            return GetList(purchasedebitmemoCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Gets a PurchaseDebitMemoCollection based on all records in the database as specified by a start row index and a maximum number of rows.
        /// </summary>
        /// <param name="startRowIndex">The zero-based index of the first row.</param>
        /// <param name="maximumRows">The maximum number of rows.</param>
        /// <returns>
        /// A PurchaseDebitMemoCollection based on all records in the database as specified by a start row index and a maximum number of rows.
        /// </returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseDebitMemoCollection GetList(int startRowIndex, int maximumRows)
        {
            PurchaseDebitMemoCriteria purchasedebitmemoCriteria = new PurchaseDebitMemoCriteria();
            return GetList(purchasedebitmemoCriteria, string.Empty, startRowIndex, maximumRows);
        }

        /// <summary>
        /// Gets a PurchaseDebitMemoCollection based on a PurchaseDebitMemoCriteria.
        /// </summary>
        /// <param name="purchasedebitmemoCriteria">The purchasedebitmemo criteria.</param>
        /// <returns>A PurchaseDebitMemoCollection based on a PurchaseDebitMemoCriteria</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseDebitMemoCollection GetList(PurchaseDebitMemoCriteria purchasedebitmemoCriteria)
        {
            return GetList(purchasedebitmemoCriteria, string.Empty, -1, -1);
        }


        /// <summary>
        /// Gets a PurchaseDebitMemoCollection based on a PurchaseDebitMemoCriteria, sort expression, a start row index and a maximum number of rows.
        /// </summary>
        /// <param name="purchasedebitmemoCriteria">The purchasedebitmemo criteria.</param>
        /// <param name="sortExpression">The sort expression.</param>
        /// <param name="startRowIndex">The zero-based index of the first row.</param>
        /// <param name="maximumRows">The maximum number of rows.</param>
        /// <returns>
        /// A PurchaseDebitMemoCollection based on a PurchaseDebitMemoCriteria, sort expression, a start row index and a maximum number of rows.
        /// </returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseDebitMemoCollection GetList(PurchaseDebitMemoCriteria purchasedebitmemoCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // All matching rows are loaded first, then sorted and paged in memory, so the database
            // returns the full set on every call.
            PurchaseDebitMemoCollection PurchaseDebitMemoCollection = PurchaseDebitMemoDB.GetList(purchasedebitmemoCriteria);

            // Sorting runs before paging, so each page is a slice of the sorted list rather than a
            // sorted slice.
            if (!string.IsNullOrEmpty(sortExpression)) PurchaseDebitMemoCollection.Sort(new PurchaseDebitMemoComparer(sortExpression));
            // Paging applies only when both values are in range. For example, start 20 and maximum
            // 10 returns items 20 to 29, and a negative start or a maximum of 0 returns the whole
            // list. A start past the end yields an empty collection.
            if (startRowIndex >= 0 && maximumRows > 0) return new PurchaseDebitMemoCollection(PurchaseDebitMemoCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            return PurchaseDebitMemoCollection;
        }

        // return the total number of records based on a purchasedebitmemoCriteria.
        public static int SelectCountForGetList(PurchaseDebitMemoCriteria purchasedebitmemoCriteria)
        {
            // The count uses the same criteria as GetList, so a pager can work out the page count
            // without loading the rows.
            return PurchaseDebitMemoDB.SelectCountForGetList(purchasedebitmemoCriteria);
        }

        /// <summary>
        /// Gets a PurchaseDebitMemo based on its id.
        /// </summary>
        /// <param name="id">The id of the PurchaseDebitMemo.</param>
        /// <returns>A PurchaseDebitMemo.</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseDebitMemo GetItem(int id)
        {
            // Returns whatever the data layer returns for an id that does not exist. Callers here
            // read members of the result without checking it.
            PurchaseDebitMemo myPurchaseDebitMemo = PurchaseDebitMemoDB.GetItem(id);
            return myPurchaseDebitMemo;
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(PurchaseDebitMemo myPurchaseDebitMemo)
        {
            // Validation runs before any database or audit work, so an invalid memo leaves nothing
            // behind.
            if (!myPurchaseDebitMemo.Validate())
                throw new InvalidSaveOperationException("Can't save an invalid purchasedebitmemo. Please make sure Validate() returns true before you call Save.");

            // Suppress keeps every call in this block out of any ambient transaction. Each save,
            // audit and notification commits on its own, and a later failure does not roll back
            // earlier writes.
            using (TransactionScope myScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // A nonzero id means an existing memo. This must run before the save, because
                // AuditUpdate reads the stored row to compare against the incoming values.
                if (myPurchaseDebitMemo.mId != 0)
                {
                    Vellaza.Qasa.Utilities.MessageUtil.TransactChanged(myPurchaseDebitMemo.mNumber);
                    AuditUpdate(myPurchaseDebitMemo);
                }
                
                // Returns the id of the saved row, which for a new memo is the newly assigned id.
                int returnValue = PurchaseDebitMemoDB.Save(myPurchaseDebitMemo);
                
                if (myPurchaseDebitMemo.mAttachedFilesCollection != null)
                {
                    // Each attached file is pointed at the saved memo's id. For a new memo this is
                    // the only place that id becomes known.
                    foreach (Vellaza.Qasa.BusinessEntities.AttachedFiles item in myPurchaseDebitMemo.mAttachedFilesCollection)
                    {
                        item.mRowId = returnValue;
                        Vellaza.Qasa.Bll.AttachedFilesManager.Save(item);
                    }
                }

                // Removed attachments are deleted only after the memo itself has been saved.
                if (myPurchaseDebitMemo.mDeletedAttachedFilesCollection != null)
                {
                    foreach (Vellaza.Qasa.BusinessEntities.AttachedFiles item in myPurchaseDebitMemo.mDeletedAttachedFilesCollection)
                    {
                        Vellaza.Qasa.Bll.AttachedFilesManager.Delete(item);
                    }
                }

                // A cancellation notice is logged whenever a cancelling user is set, on both new
                // and existing memos.
                if (!string.IsNullOrEmpty(myPurchaseDebitMemo.mCancelledBy))
                {
                    NotificationLogsDB.SaveNotif(myPurchaseDebitMemo.mUserId, myPurchaseDebitMemo.mId, string.Format("{0} {1}", myPurchaseDebitMemo.mNumber, Audit.NotificationLogsMessages.transaction_cancelled), 10038, Audit.NotificationLogsMessages.transaction);
                }

                // mId is still the caller's original value here because it is reassigned only
                // below, so this branch runs only for inserts.
                if (myPurchaseDebitMemo.mId == 0)
                {
                    // The insert is audited under the returned id, since mId is still 0 at this
                    // point.
                    AuditInsert(myPurchaseDebitMemo, returnValue);
                    // The memo is reloaded so the notice and the posted notification use the
                    // number as stored after the save.
                    PurchaseDebitMemo item = GetItem(returnValue);
                    Vellaza.Qasa.Utilities.MessageUtil.TransactSaved(item.mNumber);
                    NotificationLogsDB.SaveNotif(myPurchaseDebitMemo.mUserId, returnValue, string.Format("{0} {1}", item.mNumber, Audit.NotificationLogsMessages.transaction_posted), 10038, Audit.NotificationLogsMessages.transaction);
                }
                // The caller's object takes the saved id, so a second Save on it takes the update
                // path.
                myPurchaseDebitMemo.mId = returnValue;
                myScope.Complete();

                return returnValue;
            } 
        }


        /// <summary>
        /// Deletes this instance.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(PurchaseDebitMemo myPurchaseDebitMemo)
        {
            // The audit entry is written only if the data layer reports that the delete succeeded.
            // The return value is the deleted id, or 0 when nothing was deleted.
            if (PurchaseDebitMemoDB.Delete(myPurchaseDebitMemo.mId))
            {
                AuditDelete(myPurchaseDebitMemo);

                return myPurchaseDebitMemo.mId;
            }
            return 0;
        }

        /// <summary>
        /// The id is passed in separately because the entity's mId is still 0 when this runs.
        /// </summary>
        private static void AuditInsert(PurchaseDebitMemo myPurchaseDebitMemo, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myPurchaseDebitMemo.mUserId;
            myAudit.mTableId = (short)Audit.enumAuditableTable.PurchaseDebitMemo;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)Audit.enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }
        private static void AuditDelete(PurchaseDebitMemo myPurchaseDebitMemo)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myPurchaseDebitMemo.mUserId;
            myAudit.mTableId = (short)Audit.enumAuditableTable.PurchaseDebitMemo;
            myAudit.mRowId = myPurchaseDebitMemo.mId;
            myAudit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(PurchaseDebitMemo myPurchaseDebitMemo)
        {
            // Reads the row as currently stored, before the save overwrites it, so the audit can
            // record the differences between old and new values.
            PurchaseDebitMemo currentPurchaseDebitMemo = PurchaseDebitMemoManager.GetItem(myPurchaseDebitMemo.mId);
            AuditCollection myAuditCollection = CalvaLin.Audit.PurchaseDebitMemoAudit.Audit(myPurchaseDebitMemo, currentPurchaseDebitMemo);
            // A null collection is treated as nothing to record.
            if (myAuditCollection != null)
            {
                foreach (BusinessEntities.Audit item in myAuditCollection)
                {
                    AuditManager.Save(item);
                }
            }
        }

        /// <summary>
        /// An IComparer implementation to sort a collection of PurchaseDebitMemo.
        /// </summary>
        private class PurchaseDebitMemoComparer : IComparer<PurchaseDebitMemo>
        {
            private string _sortColumn;
            private bool _reverse;

            /// <summary>
            /// A trailing " desc", in any letter case, selects descending order and is cut from the
            /// column name. For example, "Name desc" gives column "Name" in reverse order. An empty
            /// expression falls back to "field_name desc".
            /// </summary>
            public PurchaseDebitMemoComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression)) sortExpression = "field_name desc";
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                // The value 5 is the length of " desc", including the leading space.
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            public int Compare(PurchaseDebitMemo x, PurchaseDebitMemo y)
            {
                int returnValue = 0;

                string sortColumn = _sortColumn.ToLowerInvariant();

                if (_reverse)
                {
                    returnValue = returnValue * -1;
                }

                return returnValue;
            }
        }
    }
}
