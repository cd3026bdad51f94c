/*
 * Provides the business-layer entry points for sales debit memo detail rows and exposes them to
 * data-bound controls through DataObject attributes. Every GetList overload calls the
 * four-argument form, which loads all rows matching the criteria from SalesDebitMemoDetailDB and
 * then sorts and pages them in memory. Save validates the row and writes field-level audit entries
 * for an existing row before overwriting it. It then saves the row and adds an insert audit row
 * for a new one. Unlike the two memo managers, it handles no attached files, messages or
 * notifications. Delete audits only a delete that succeeded.
 */
namespace CalvaLin.Bll
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.Transactions;

    using CalvaLin.BusinessEntities;
    using CalvaLin.Dal;
    using CalvaLin.Validation;
    using CalvaLin.Audit;

    /// <summary>
    /// The DataObject and DataObjectMethod attributes let data source designers find the class and
    /// pick the default select, update and delete methods.
    /// </summary>
    [System.ComponentModel.DataObject]
    public static class SalesDebitMemoDetailManager
    {
        #region Retrieval Methods

        /// <summary>
        /// Gets a list of SalesDebitMemoDetailCollection
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static SalesDebitMemoDetailCollection GetList()
        {
            // An empty criteria object asks for an unfiltered list; what it selects is up to
            // SalesDebitMemoDetailDB.
            SalesDebitMemoDetailCriteria salesdebitmemodetailCriteria = new SalesDebitMemoDetailCriteria();
            
            // Passing -1 twice disables paging, and string.Empty disables sorting in the full
            // overload.
            return GetList(salesdebitmemodetailCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Gets a list of SalesDebitMemoDetailCollection based on sort expression
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesDebitMemoDetailCollection GetList(string sortExpression)
        {
            SalesDebitMemoDetailCriteria salesdebitmemodetailCriteria = new SalesDebitMemoDetailCriteria();
            
            return GetList(salesdebitmemodetailCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Gets a list of SalesDebitMemoDetailCollection. used in paging scenarios
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesDebitMemoDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            SalesDebitMemoDetailCriteria salesdebitmemodetailCriteria = new SalesDebitMemoDetailCriteria();
            
            // Paging without sorting: the page is cut from the data layer's own order.
            return GetList(salesdebitmemodetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        /// <summary>
        /// Gets a list of SalesDebitMemoDetailCollection based on critiera. used in searching scenarios
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesDebitMemoDetailCollection GetList(SalesDebitMemoDetailCriteria salesdebitmemodetailCriteria)
        {
            return GetList(salesdebitmemodetailCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Gets a list of SalesDebitMemoDetailCollection based on critiera. used in serching and paging scenarios. it's a full
        /// blown approach. other methods just call this method in with default values.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesDebitMemoDetailCollection GetList(SalesDebitMemoDetailCriteria salesdebitmemodetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // All matching detail rows are loaded first; sorting and paging below act only on this
            // list.
            SalesDebitMemoDetailCollection mySalesDebitMemoDetailCollection = SalesDebitMemoDetailDB.GetList(salesdebitmemodetailCriteria);

            //Sort
            if (!string.IsNullOrEmpty(sortExpression))
            {
                // The sort runs before the page is cut, so each page is taken from the sorted
                // sequence.
                mySalesDebitMemoDetailCollection.Sort(new SalesDebitMemoDetailComparer(sortExpression));
            }
            
            //Page
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                // Both a start of at least 0 and a positive size are needed. Example: start 0 and
                // size 15 on 40 rows return rows 0 to 14, while start 40 returns an empty
                // collection.
                return new SalesDebitMemoDetailCollection(mySalesDebitMemoDetailCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }

            return mySalesDebitMemoDetailCollection;
        }

        /// <summary>
        /// gets an int for total records of GetList in paging scenarios
        /// </summary>
        public static int SelectCountForGetList(SalesDebitMemoDetailCriteria salesdebitmemodetailCriteria)
        {
            // Lets a pager show the total row count for the same criteria while GetList returns a
            // single page.
            return SalesDebitMemoDetailDB.SelectCountForGetList(salesdebitmemodetailCriteria);
        }

        /// <summary>
        /// Gets a single SalesDebitMemoDetail object based on salesdebitmemodetailID
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static SalesDebitMemoDetail GetItem(int id)
        {
            SalesDebitMemoDetail mySalesDebitMemoDetail = SalesDebitMemoDetailDB.GetItem(id);
            return mySalesDebitMemoDetail;
        }

        #endregion

        /// <summary>
        /// Saves a SalesDebitMemoDetail Object
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static int Save(SalesDebitMemoDetail mySalesDebitMemoDetail)
        {
            // An invalid row throws before any audit or database write happens.
            if (!mySalesDebitMemoDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid salesdebitmemodetail. Please make sure Validate() returns true before you call Save.");
            }
            // With Suppress, the calls inside do not join an ambient transaction, so Complete does
            // not make the audit and save steps atomic together.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // For an existing row, the audit must run before the save because it diffs against
                // the copy still stored in the database.
                if (mySalesDebitMemoDetail.mId != 0) AuditUpdate(mySalesDebitMemoDetail);

                int salesdebitmemodetailID = SalesDebitMemoDetailDB.Save(mySalesDebitMemoDetail);

                // mId is still 0 here for a new row, so this check detects an insert; the audit
                // row uses the id returned by the save.
                if (mySalesDebitMemoDetail.mId == 0) AuditInsert(mySalesDebitMemoDetail, salesdebitmemodetailID);

                // The new id is stored on the object only after both mId checks, which depend on
                // its old value.
                mySalesDebitMemoDetail.mId = salesdebitmemodetailID;
                transaction.Complete(); //to complete operation call complete method explicitly
                return salesdebitmemodetailID;
            }
        }

        /// <summary>
        /// Deletes a SalesDebitMemoDetail object
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static int Delete(SalesDebitMemoDetail mySalesDebitMemoDetail)
        {
            // The delete is audited only when the data layer reports success; the result is the
            // deleted id, or 0 otherwise.
            if (SalesDebitMemoDetailDB.Delete(mySalesDebitMemoDetail.mId))
            {
                AuditDelete(mySalesDebitMemoDetail);
                return mySalesDebitMemoDetail.mId;
            }
            else
            {
                return 0;
            }
        }

        #region Helper Methods

        /// <summary>
        /// Writes one insert audit row keyed by the id returned from the save, since the entity's
        /// mId is not yet set.
        /// </summary>
        private static void AuditInsert(SalesDebitMemoDetail mySalesDebitMemoDetail, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = mySalesDebitMemoDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesDebitMemoDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert; // insert
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Records a single delete entry for the row's mId after a successful delete.
        /// </summary>
        private static void AuditDelete(SalesDebitMemoDetail mySalesDebitMemoDetail)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = mySalesDebitMemoDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesDebitMemoDetail;
            myAudit.mRowId = mySalesDebitMemoDetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete; // delete
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Reads the stored row, diffs it against the incoming one and saves each audit entry
        /// returned; a null result saves nothing.
        /// </summary>
        private static void AuditUpdate(SalesDebitMemoDetail mySalesDebitMemoDetail)
        {
            SalesDebitMemoDetail myOldSalesDebitMemoDetail = GetItem(mySalesDebitMemoDetail.mId);

            AuditCollection myAuditCollection = SalesDebitMemoDetailAudit.Audit(mySalesDebitMemoDetail, myOldSalesDebitMemoDetail);

            if (myAuditCollection != null)
            {
                foreach (Audit myAudit in myAuditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }

        /// <summary>
        /// Splits a sort expression into a column and a direction for the Sort call in GetList.
        /// </summary>
        private class SalesDebitMemoDetailComparer : IComparer<SalesDebitMemoDetail>
        {
            /// <summary>
            /// Column name with any trailing " desc" stripped off.
            /// </summary>
            string _sortColumn;
            /// <summary>
            /// Set when the expression ends in " desc", in any letter case.
            /// </summary>
            bool _reverse;

            public SalesDebitMemoDetailComparer(string sortExpression)
            {
                // GetList never passes an empty expression, so this default only matters for other
                // callers.
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                // Example: "Quantity DESC" matches the suffix without regard to case, so 5
                // characters are removed, leaving "Quantity" with _reverse true.
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            public int Compare(SalesDebitMemoDetail x, SalesDebitMemoDetail y)
            {
                int returnValue = 0;

                // Column names are compared in lowercase; an unmatched name leaves returnValue at
                // 0, which treats the pair as equal.
                switch (_sortColumn.ToLowerInvariant())
                {
                    default:
                        break;
                }

                // A descending expression negates the comparison result.
                return returnValue * (_reverse ? -1 : 1);
            }
        }

        #endregion
    }
}
