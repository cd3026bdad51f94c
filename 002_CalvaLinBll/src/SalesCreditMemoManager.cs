/*
 * Provides the business-layer entry points for sales credit memos, and its DataObject attributes
 * let data-bound controls call the static methods directly. Every GetList overload passes its
 * arguments to the four-argument form, which loads all matching rows from SalesCreditMemoDB and
 * then sorts and pages them in memory. Save validates first and writes field-level audit entries
 * against the stored copy before overwriting it. It then writes the memo, saves or deletes its
 * attached files, and logs notifications. Delete and the insert path of Save add their own audit
 * rows through the private helpers, and the nested comparer parses the sort expression that
 * GetList uses.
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
    /// DataObject marks the class for data source designers such as ObjectDataSource, and each
    /// DataObjectMethod attribute below says which method is the default for its operation.
    /// </summary>
    [System.ComponentModel.DataObject]
    public static class SalesCreditMemoManager
    {
        #region Retrieval Methods

        /// <summary>
        /// Gets a list of SalesCreditMemoCollection
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static SalesCreditMemoCollection GetList()
        {
            // A criteria object with no values set stands for an unfiltered request;
            // SalesCreditMemoDB decides what it actually selects.
            SalesCreditMemoCriteria salescreditmemoCriteria = new SalesCreditMemoCriteria();
            
            // -1 for both paging arguments turns paging off in the full overload, and the empty
            // sort expression skips sorting, so the data layer's list is returned unchanged.
            return GetList(salescreditmemoCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Gets a list of SalesCreditMemoCollection based on sort expression
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesCreditMemoCollection GetList(string sortExpression)
        {
            SalesCreditMemoCriteria salescreditmemoCriteria = new SalesCreditMemoCriteria();
            
            return GetList(salescreditmemoCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Gets a list of SalesCreditMemoCollection. used in paging scenarios
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesCreditMemoCollection GetList(int startRowIndex, int maximumRows)
        {
            SalesCreditMemoCriteria salescreditmemoCriteria = new SalesCreditMemoCriteria();
            
            // No sort is applied, so a page such as (0, 10) holds the first ten rows in the order
            // the data layer returned them.
            return GetList(salescreditmemoCriteria, string.Empty, startRowIndex, maximumRows);
        }

        /// <summary>
        /// Gets a list of SalesCreditMemoCollection based on critiera. used in searching scenarios
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesCreditMemoCollection GetList(SalesCreditMemoCriteria salescreditmemoCriteria)
        {
            return GetList(salescreditmemoCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Gets a list of SalesCreditMemoCollection based on critiera. used in serching and paging scenarios. it's a full
        /// blown approach. other methods just call this method in with default values.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesCreditMemoCollection GetList(SalesCreditMemoCriteria salescreditmemoCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The whole filtered result is loaded here; sorting and paging below work only on this
            // in-memory list.
            SalesCreditMemoCollection mySalesCreditMemoCollection = SalesCreditMemoDB.GetList(salescreditmemoCriteria);
            
            //Sort
            if (!string.IsNullOrEmpty(sortExpression))
            {
                // Sorting comes before paging so that a page is a slice of the sorted order, not
                // of the raw database order.
                mySalesCreditMemoCollection.Sort(new SalesCreditMemoComparer(sortExpression));
            }
            
            //Page
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                // Both bounds must be set; a negative start or a zero page size returns the full
                // list. Example: start 20 and size 10 keep items 20 to 29, a 25-row list yields
                // the 5 items 20 to 24, and a start past the end gives an empty collection.
                return new SalesCreditMemoCollection(mySalesCreditMemoCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }

            return mySalesCreditMemoCollection;
        }

        /// <summary>
        /// gets an int for total records of GetList in paging scenarios
        /// </summary>
        public static int SelectCountForGetList(SalesCreditMemoCriteria salescreditmemoCriteria)
        {
            // The total is counted by the data layer separately, so a pager can show it while
            // GetList returns one page; pass the same criteria to both.
            return SalesCreditMemoDB.SelectCountForGetList(salescreditmemoCriteria);
        }

        /// <summary>
        /// Gets a single SalesCreditMemo object based on salescreditmemoID
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesCreditMemo GetItem(int id)
        {
            SalesCreditMemo mySalesCreditMemo = SalesCreditMemoDB.GetItem(id);
            return mySalesCreditMemo;
        }

        #endregion

        /// <summary>
        /// Saves a SalesCreditMemo Object
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static int Save(SalesCreditMemo mySalesCreditMemo)
        {
            // Validation runs before anything is written, so an invalid memo throws and no audit,
            // memo or file change happens.
            if (!mySalesCreditMemo.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid salesdebitmemo. Please make sure Validate() returns true before you call Save.");
            }
            // Suppress runs the enclosed calls outside any ambient transaction, so Complete at the
            // end does not bind the audit, memo, file and notification writes into one atomic
            // unit.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // A nonzero mId marks an existing memo. AuditUpdate must run before
                // SalesCreditMemoDB.Save because it reads the stored copy through GetItem to
                // compare against, and after the save that copy would already hold the new values.
                if (mySalesCreditMemo.mId != 0)
                {
                    MessageUtil.TransactChanged(mySalesCreditMemo.mNumber);
                    AuditUpdate(mySalesCreditMemo);
                }

                int salescreditmemoID = SalesCreditMemoDB.Save(mySalesCreditMemo);


                #region Attached Files

                if (mySalesCreditMemo.mAttachedFilesCollection != null)
                {
                    // Each file is given the id returned by the save as its row id, so files added
                    // to a new memo link to the id that was just created.
                    foreach (AttachedFiles myAttachedFiles in mySalesCreditMemo.mAttachedFilesCollection)
                    {
                        myAttachedFiles.mRowId = salescreditmemoID;
                        AttachedFilesManager.Save(myAttachedFiles);
                    }
                }

                if (mySalesCreditMemo.mDeletedAttachedFilesCollection != null)
                {
                    // Files the caller removed are kept in a separate collection and deleted here,
                    // after the memo itself is saved.
                    foreach (AttachedFiles myAttachedFiles in mySalesCreditMemo.mDeletedAttachedFilesCollection)
                    {
                        AttachedFilesManager.Delete(myAttachedFiles);
                    }
                }

                #endregion

                //notif
                if (!string.IsNullOrEmpty(mySalesCreditMemo.mCancelledBy))
                {
                    // Whenever mCancelledBy is non-empty, this save logs a cancelled notification
                    // with the fixed code 10039 and the memo's current mNumber.
                    NotificationLogsDB.SaveNotif(mySalesCreditMemo.mUserId, mySalesCreditMemo.mId, string.Format("{0} {1}", mySalesCreditMemo.mNumber, NotificationLogsMessages.transaction_cancelled), 10039, NotificationLogsMessages.transaction);

                }
                // mId still holds the caller's value at this point, so 0 still means this save
                // created the memo; this is why the new id is written back only at the end.
                if (mySalesCreditMemo.mId == 0)
                {
                    // The new id is passed explicitly because the entity's mId has not been set
                    // yet.
                    AuditInsert(mySalesCreditMemo, salescreditmemoID);

                    // The memo is read back so that the message and the posted notification use
                    // mNumber as stored, not the in-memory value.
                    SalesCreditMemo myCreatedSalesCreditMemo = GetItem(salescreditmemoID);
                    MessageUtil.TransactSaved(myCreatedSalesCreditMemo.mNumber);

                    //notif
                    NotificationLogsDB.SaveNotif(mySalesCreditMemo.mUserId, salescreditmemoID, string.Format("{0} {1}", myCreatedSalesCreditMemo.mNumber, NotificationLogsMessages.transaction_posted), 10039, NotificationLogsMessages.transaction);
                }

                // Writing the id back lets the caller keep using the same object for later saves;
                // it has to stay after the mId == 0 check above.
                mySalesCreditMemo.mId = salescreditmemoID;
                transaction.Complete(); //to complete operation call complete method explicitly
                return salescreditmemoID;
            }
        }

        /// <summary>
        /// Deletes a SalesCreditMemo object
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static int Delete(SalesCreditMemo mySalesCreditMemo)
        {
            // An audit row is written only when the data layer reports success; the deleted id is
            // returned, or 0 when nothing was deleted.
            if (SalesCreditMemoDB.Delete(mySalesCreditMemo.mId))
            {
                AuditDelete(mySalesCreditMemo);
                return mySalesCreditMemo.mId;
            }
            else
            {
                return 0;
            }
        }

        #region Helper Methods

        /// <summary>
        /// Writes one insert audit row for the new memo, keyed by the id from the save, since the
        /// entity's mId is still 0 when Save calls this.
        /// </summary>
        private static void AuditInsert(SalesCreditMemo mySalesCreditMemo, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = mySalesCreditMemo.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesCreditMemo;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert; // insert
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Records one delete entry keyed by the memo's mId; Delete calls it only after the row was
        /// removed.
        /// </summary>
        private static void AuditDelete(SalesCreditMemo mySalesCreditMemo)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = mySalesCreditMemo.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesCreditMemo;
            myAudit.mRowId = mySalesCreditMemo.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete; // delete
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Compares the incoming memo with the stored one and saves each resulting audit entry
        /// through AuditManager; a null collection means nothing is recorded.
        /// </summary>
        private static void AuditUpdate(SalesCreditMemo mySalesCreditMemo)
        {
            SalesCreditMemo myOldSalesCreditMemo = GetItem(mySalesCreditMemo.mId);

            AuditCollection myAuditCollection = SalesCreditMemoAudit.Audit(mySalesCreditMemo, myOldSalesCreditMemo);

            if (myAuditCollection != null)
            {
                foreach (Audit myAudit in myAuditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }

        /// <summary>
        /// Turns a sort expression into a column name and a direction for the List.Sort call in
        /// GetList.
        /// </summary>
        private class SalesCreditMemoComparer : IComparer<SalesCreditMemo>
        {
            /// <summary>
            /// Column part of the expression, with any trailing " desc" removed.
            /// </summary>
            string _sortColumn;
            /// <summary>
            /// True when the expression ends in " desc", in any letter case.
            /// </summary>
            bool _reverse;

            public SalesCreditMemoComparer(string sortExpression)
            {
                // GetList builds a comparer only for a non-empty expression, so this default is
                // not reached from there.
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // Example: "Number desc" ends with " desc", so _reverse is true and the last five
                // characters are cut, leaving "Number"; "Number asc" has no such suffix and is
                // kept whole as the column name.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            public int Compare(SalesCreditMemo x, SalesCreditMemo y)
            {
                int returnValue = 0;

                // Matching uses the lowercase column name; a name with no case leaves returnValue
                // at 0, which counts the two items as equal.
                switch (_sortColumn.ToLowerInvariant())
                {
                    default:
                        break;
                }

                // Multiplying by -1 flips the sign for a descending expression, while a result of
                // 0 stays 0.
                return returnValue * (_reverse ? -1 : 1);
            }
        }

        #endregion
    }
}
