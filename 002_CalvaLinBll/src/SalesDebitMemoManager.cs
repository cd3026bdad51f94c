/*
 * Provides the business-layer entry points for sales debit memos, exposed through DataObject
 * attributes so that data-bound controls can call the static methods. Every GetList overload
 * passes its arguments to the four-argument form, which fetches all matching rows from
 * SalesDebitMemoDB and then sorts and pages them in memory. Save validates the memo and writes
 * field-level audit entries against the stored copy before overwriting it. It then saves the memo,
 * saves or deletes its attached files, and logs cancelled and posted notifications. Delete and the
 * insert branch of Save record audit rows through the private helpers, and the nested comparer
 * interprets sort expressions for GetList.
 */
namespace CalvaLin.Bll
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.Transactions;

    using Vellaza.Qasa.BusinessEntities;
    using Vellaza.Qasa.Bll;

    using CalvaLin.BusinessEntities;
    using CalvaLin.Dal;
    using CalvaLin.Validation;
    using CalvaLin.Audit;

    using Vellaza.Qasa.Utilities;

    /// <summary>
    /// The attributes mark the class and its methods for data source designers, which pick the
    /// default select, update and delete methods from the DataObjectMethod flags.
    /// </summary>
    [System.ComponentModel.DataObject]
    public static class SalesDebitMemoManager
    {
        #region Retrieval Methods

        /// <summary>
        /// Gets a list of SalesDebitMemoCollection
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static SalesDebitMemoCollection GetList()
        {
            // A criteria object with nothing set requests every memo that SalesDebitMemoDB returns
            // for default criteria.
            SalesDebitMemoCriteria salesdebitmemoCriteria = new SalesDebitMemoCriteria();
            
            // -1 for both paging arguments and an empty sort expression make the full overload
            // return the loaded list unchanged.
            return GetList(salesdebitmemoCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Gets a list of SalesDebitMemoCollection based on sort expression
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesDebitMemoCollection GetList(string sortExpression)
        {
            SalesDebitMemoCriteria salesdebitmemoCriteria = new SalesDebitMemoCriteria();
            
            return GetList(salesdebitmemoCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Gets a list of SalesDebitMemoCollection. used in paging scenarios
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesDebitMemoCollection GetList(int startRowIndex, int maximumRows)
        {
            SalesDebitMemoCriteria salesdebitmemoCriteria = new SalesDebitMemoCriteria();
            
            // Only paging applies, so rows keep the order the data layer gave them.
            return GetList(salesdebitmemoCriteria, string.Empty, startRowIndex, maximumRows);
        }

        /// <summary>
        /// Gets a list of SalesDebitMemoCollection based on critiera. used in searching scenarios
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesDebitMemoCollection GetList(SalesDebitMemoCriteria salesdebitmemoCriteria)
        {
            return GetList(salesdebitmemoCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Gets a list of SalesDebitMemoCollection based on critiera. used in serching and paging scenarios. it's a full
        /// blown approach. other methods just call this method in with default values.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesDebitMemoCollection GetList(SalesDebitMemoCriteria salesdebitmemoCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The full filtered result is loaded into memory; the sort and page steps below never
            // go back to the database.
            SalesDebitMemoCollection mySalesDebitMemoCollection = SalesDebitMemoDB.GetList(salesdebitmemoCriteria);
            
            //Sort
            if (!string.IsNullOrEmpty(sortExpression))
            {
                // Sorting first means every page is a slice of the sorted order.
                mySalesDebitMemoCollection.Sort(new SalesDebitMemoComparer(sortExpression));
            }
            
            //Page
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                // Paging needs a start of at least 0 and a positive size. Example: start 10 and
                // size 10 on 15 rows yield rows 10 to 14, and a start of 15 yields an empty
                // collection.
                return new SalesDebitMemoCollection(mySalesDebitMemoCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }

            return mySalesDebitMemoCollection;
        }

        /// <summary>
        /// gets an int for total records of GetList in paging scenarios
        /// </summary>
        public static int SelectCountForGetList(SalesDebitMemoCriteria salesdebitmemoCriteria)
        {
            // Gives a pager the total for the same criteria, since GetList returns only one page
            // of it.
            return SalesDebitMemoDB.SelectCountForGetList(salesdebitmemoCriteria);
        }

        /// <summary>
        /// Gets a single SalesDebitMemo object based on salesdebitmemoID
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesDebitMemo GetItem(int id)
        {
            SalesDebitMemo mySalesDebitMemo = SalesDebitMemoDB.GetItem(id);
            return mySalesDebitMemo;
        }

        #endregion

        /// <summary>
        /// Saves a SalesDebitMemo Object
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static int Save(SalesDebitMemo mySalesDebitMemo)
        {
            // Validation comes before every write, so an invalid memo throws with nothing changed.
            if (!mySalesDebitMemo.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid salesdebitmemo. Please make sure Validate() returns true before you call Save.");
            }
            // Suppress keeps the enclosed calls out of any ambient transaction, so calling
            // Complete does not commit the audit, memo, file and notification writes as one unit.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // A nonzero mId means an update. The change message and AuditUpdate come before
                // SalesDebitMemoDB.Save because the audit diff reads the still-unchanged stored
                // memo through GetItem.
                if (mySalesDebitMemo.mId != 0)
                {
                    MessageUtil.TransactChanged(mySalesDebitMemo.mNumber);
                    AuditUpdate(mySalesDebitMemo);
                }

                int salesdebitmemoID = SalesDebitMemoDB.Save(mySalesDebitMemo);


                #region Attached Files

                if (mySalesDebitMemo.mAttachedFilesCollection != null)
                {
                    foreach (AttachedFiles myAttachedFiles in mySalesDebitMemo.mAttachedFilesCollection)
                    {
                        // Each file gets the id returned by the save as its row id, which links
                        // files on a new memo to the id just created.
                        myAttachedFiles.mRowId = salesdebitmemoID;
                        AttachedFilesManager.Save(myAttachedFiles);
                    }
                }

                if (mySalesDebitMemo.mDeletedAttachedFilesCollection != null)
                {
                    foreach (AttachedFiles myAttachedFiles in mySalesDebitMemo.mDeletedAttachedFilesCollection)
                    {
                        // Files the caller removed are deleted only after the memo save has
                        // returned.
                        AttachedFilesManager.Delete(myAttachedFiles);
                    }
                }

                #endregion

                //notif
                if (!string.IsNullOrEmpty(mySalesDebitMemo.mCancelledBy))
                {
                    // Any save that carries a non-empty mCancelledBy logs a cancelled notification
                    // with the fixed code 10044 and the memo's current mNumber.
                    NotificationLogsDB.SaveNotif(mySalesDebitMemo.mUserId, mySalesDebitMemo.mId, string.Format("{0} {1}", mySalesDebitMemo.mNumber, NotificationLogsMessages.transaction_cancelled), 10044, NotificationLogsMessages.transaction);

                }
                // mId has not been overwritten yet, so 0 still identifies a newly created memo.
                if (mySalesDebitMemo.mId == 0)
                {
                    // The id from the save is passed explicitly because mId is still 0.
                    AuditInsert(mySalesDebitMemo, salesdebitmemoID);

                    // The memo is re-read so that the saved message and the posted notification
                    // show mNumber as stored.
                    SalesDebitMemo myCreatedSalesDebitMemo = GetItem(salesdebitmemoID);
                    MessageUtil.TransactSaved(myCreatedSalesDebitMemo.mNumber);

                    //notif
                    NotificationLogsDB.SaveNotif(mySalesDebitMemo.mUserId, salesdebitmemoID, string.Format("{0} {1}", myCreatedSalesDebitMemo.mNumber, NotificationLogsMessages.transaction_posted), 10044, NotificationLogsMessages.transaction);
                }

                // The id is written back last, after the checks that use the old mId, so the
                // caller's object now refers to the stored row.
                mySalesDebitMemo.mId = salesdebitmemoID;
                transaction.Complete(); //to complete operation call complete method explicitly
                return salesdebitmemoID;
            }
        }

        /// <summary>
        /// Deletes a SalesDebitMemo object
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static int Delete(SalesDebitMemo mySalesDebitMemo)
        {
            // The audit row is written only when the data layer reports a successful delete; the
            // return value is the deleted id, or 0.
            if (SalesDebitMemoDB.Delete(mySalesDebitMemo.mId))
            {
                AuditDelete(mySalesDebitMemo);
                return mySalesDebitMemo.mId;
            }
            else
            {
                return 0;
            }
        }

        #region Helper Methods

        /// <summary>
        /// Creates one insert audit entry keyed by the id from the save, because the entity does
        /// not carry it yet when Save calls this.
        /// </summary>
        private static void AuditInsert(SalesDebitMemo mySalesDebitMemo, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = mySalesDebitMemo.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesDebitMemo;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert; // insert
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Records one delete entry for the memo's mId; Delete calls it only after a successful
        /// delete.
        /// </summary>
        private static void AuditDelete(SalesDebitMemo mySalesDebitMemo)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = mySalesDebitMemo.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesDebitMemo;
            myAudit.mRowId = mySalesDebitMemo.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete; // delete
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Loads the stored memo, diffs it against the incoming one and saves each audit entry; a
        /// null collection records nothing.
        /// </summary>
        private static void AuditUpdate(SalesDebitMemo mySalesDebitMemo)
        {
            SalesDebitMemo myOldSalesDebitMemo = GetItem(mySalesDebitMemo.mId);

            AuditCollection myAuditCollection = SalesDebitMemoAudit.Audit(mySalesDebitMemo, myOldSalesDebitMemo);

            if (myAuditCollection != null)
            {
                foreach (Audit myAudit in myAuditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }

        /// <summary>
        /// Converts a sort expression into a column name and a direction for the List.Sort call in
        /// GetList.
        /// </summary>
        private class SalesDebitMemoComparer : IComparer<SalesDebitMemo>
        {
            /// <summary>
            /// Column part of the expression, with a trailing " desc" removed when present.
            /// </summary>
            string _sortColumn;
            /// <summary>
            /// Whether the expression ends in " desc", ignoring case.
            /// </summary>
            bool _reverse;

            public SalesDebitMemoComparer(string sortExpression)
            {
                // Not reached from GetList, which only builds a comparer for a non-empty
                // expression.
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                // Example: "Date desc" has 9 characters, ends with " desc", and is cut to its
                // first 4, leaving "Date" with _reverse true; "Date" alone keeps _reverse false.
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            public int Compare(SalesDebitMemo x, SalesDebitMemo y)
            {
                int returnValue = 0;

                // Cases are matched on the lowercase name; with no matching case, returnValue
                // stays 0 and the pair counts as equal.
                switch (_sortColumn.ToLowerInvariant())
                {
                    default:
                        break;
                }

                // For a descending expression the comparison is negated, while 0 stays 0.
                return returnValue * (_reverse ? -1 : 1);
            }
        }

        #endregion
    }
}
