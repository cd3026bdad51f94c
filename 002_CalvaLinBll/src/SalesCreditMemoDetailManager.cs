/*
 * Gives static list, lookup, save and delete access to SalesCreditMemoDetail rows over
 * SalesCreditMemoDetailDB, auditing each change. Reads load all rows matching a criteria object,
 * optionally sort them in memory and cut out one page, with SelectCountForGetList supplying the
 * unpaged total. Save refuses an entity whose Validate returns false, diffs an existing row before
 * overwriting it and logs an insert once the new id is known. Delete audits only a delete the
 * database confirms. Update audits go through AuditManager.Save, and the comparer recognises no
 * column name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaLin.Dal;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using CalvaLin.Audit;
using System.Transactions;
using System.ComponentModel;

namespace CalvaLin.Bll
{
    [System.ComponentModel.DataObject] 
    public static class SalesCreditMemoDetailManager
    {
        /// <summary>
        /// Default select method: empty criteria, no sort, whole list.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)] 
        public static SalesCreditMemoDetailCollection GetList()
        {
            SalesCreditMemoDetailCriteria mySalesCreditMemoDetailCriteria = new SalesCreditMemoDetailCriteria();
            return GetList(mySalesCreditMemoDetailCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)] 
        public static SalesCreditMemoDetailCollection GetList(string sortExpression)
        {
            SalesCreditMemoDetailCriteria mySalesCreditMemoDetailCriteria = new SalesCreditMemoDetailCriteria();
            return GetList(mySalesCreditMemoDetailCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Paging over the unfiltered, unsorted list, e.g. (0, 10) returns the first ten rows.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesCreditMemoDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            SalesCreditMemoDetailCriteria mySalesCreditMemoDetailCriteria = new SalesCreditMemoDetailCriteria();
            return GetList(mySalesCreditMemoDetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesCreditMemoDetailCollection GetList(SalesCreditMemoDetailCriteria salescreditmemodetailCriteria)
        {
            return GetList(salescreditmemodetailCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Returns list of SalesCreditMemoDetail instances matching the criteria in SalesCreditMemoDetailCriteria, and ordered by the sortExpression parameter.
        /// </summary>
        /// <param name="sortExpression">Sort expression. Example: "name desc".</param>
        /// <param name="startRowIndex">The first row to return, use -1 for all.</param>
        /// <param name="maximumRows">The amount of rows to return, use -1 for all starting from the first row.</param>
        /// <returns>Instance of SalesCreditMemoDetailCollection (inherited from BusinessCollectionBase).</returns> 
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesCreditMemoDetailCollection GetList(SalesCreditMemoDetailCriteria salescreditmemodetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Loads every matching row; the optional sort and page below work in memory on this
            // collection.
            SalesCreditMemoDetailCollection salescreditmemodetailList = SalesCreditMemoDetailDB.GetList(salescreditmemodetailCriteria);

            // Skipped for a null or empty expression; otherwise the comparer below is used, which
            // gives every pair the same rank.
            if (!string.IsNullOrEmpty(sortExpression))
                salescreditmemodetailList.Sort(new SalesCreditMemoDetailComparer(sortExpression));

            // Paging needs startRowIndex of at least 0 and maximumRows of at least 1. Example: (5,
            // 5) over 7 rows returns rows 5 and 6 in a new collection; -1 for either value returns
            // the whole list.
            if (startRowIndex >= 0 && maximumRows > 0)
                return new SalesCreditMemoDetailCollection(salescreditmemodetailList.Skip(startRowIndex).Take(maximumRows).ToList());
            else
                return salescreditmemodetailList;
        }

        /// <summary>
        /// This method is used when using GetList(...) methods to get the full count.
        /// </summary>
        /// <returns>total number of SalesCreditMemoDetail</returns>
        public static int SelectCountForGetList(SalesCreditMemoDetailCriteria salescreditmemodetailCriteria)
        {
            // Unpaged total for the same criteria, so a pager can size itself while GetList
            // returns one page.
            return SalesCreditMemoDetailDB.SelectCountForGetList(salescreditmemodetailCriteria);
        }


        /// <summary>
        /// Instance of SalesCreditMemoDetail matching the specified id.
        /// </summary>
        /// <param name="id">The value for the id field.</param>
        /// <returns>Instance of SalesCreditMemoDetail.</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesCreditMemoDetail GetItem(int id)
        {
            // Returns the DB lookup for the id unchanged; AuditUpdate relies on it to read the
            // stored row.
            SalesCreditMemoDetail mySalesCreditMemoDetail = SalesCreditMemoDetailDB.GetItem(id);
            return mySalesCreditMemoDetail;
        }


        /// <summary>
        /// Saves the instance of SalesCreditMemoDetail in the database.
        /// </summary>
        /// <param name="mySalesCreditMemoDetail">The SalesCreditMemoDetail instance to save.</param>
        /// <returns>The id of the SalesCreditMemoDetail saved.</returns>
        /// <exception cref="InvalidSaveOperationException">InvalidSaveOperationException</exception>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SalesCreditMemoDetail mySalesCreditMemoDetail)
        {
            // An invalid entity raises InvalidSaveOperationException before any database or audit
            // work.
            if (!mySalesCreditMemoDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid salescreditmemodetail. Please make sure Validate() returns true before you call Save.");
            }
            // Suppress leaves the body outside any ambient transaction, so the audit writes and
            // the save each commit independently.
            using (TransactionScope myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The diff audit must precede the save, since it compares against the values still
                // stored for this mId.
                if (mySalesCreditMemoDetail.mId != 0)
                    AuditUpdate(mySalesCreditMemoDetail);

                int id = SalesCreditMemoDetailDB.Save(mySalesCreditMemoDetail);

                // mId is unchanged until the assignment below, so this still tells an insert
                // apart; the audit is keyed by the newly returned id.
                if (mySalesCreditMemoDetail.mId == 0)
                    AuditInsert(mySalesCreditMemoDetail, id);

                // Storing the id makes a repeat Save update the same row instead of inserting
                // another.
                mySalesCreditMemoDetail.mId = id;

                myTransactionScope.Complete();

                return id;
            }
        }

        /// <summary>
        /// Deletes the instance of SalesCreditMemoDetail in the database.
        /// </summary>
        /// <param name="mySalesCreditMemoDetail">The SalesCreditMemoDetail instance to delete.</param>
        /// <returns>The id of the SalesCreditMemoDetail deleted.</returns>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SalesCreditMemoDetail mySalesCreditMemoDetail)
        {
            // Audit and the non-zero return happen only when the database reports the row deleted;
            // 0 means nothing was removed.
            if (SalesCreditMemoDetailDB.Delete(mySalesCreditMemoDetail.mId))
            {
                AuditDelete(mySalesCreditMemoDetail);
                return mySalesCreditMemoDetail.mId;
            }
            return 0;
        }

        /// <summary>
        /// Insert audit row for this table, keyed by the new id and attributed to the entity's
        /// mUserId.
        /// </summary>
        private static void AuditInsert(SalesCreditMemoDetail mySalesCreditMemoDetail, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = mySalesCreditMemoDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesCreditMemoDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Delete audit keyed by the entity's own mId, built from the in-memory entity because the
        /// stored row is already gone.
        /// </summary>
        private static void AuditDelete(SalesCreditMemoDetail mySalesCreditMemoDetail)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = mySalesCreditMemoDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesCreditMemoDetail;
            myAudit.mRowId = mySalesCreditMemoDetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Diffs the incoming row against the stored one through SalesCreditMemoDetailAudit.Audit;
        /// each returned entry is written with AuditManager.Save, and a null result writes nothing.
        /// </summary>
        private static void AuditUpdate(SalesCreditMemoDetail mySalesCreditMemoDetail)
        {
            SalesCreditMemoDetail oldSalesCreditMemoDetail = GetItem(mySalesCreditMemoDetail.mId);
            AuditCollection salescreditmemodetailAudits = SalesCreditMemoDetailAudit.Audit(mySalesCreditMemoDetail, oldSalesCreditMemoDetail);
            if (salescreditmemodetailAudits != null)
            {
                foreach (BusinessEntities.Audit salescreditmemodetailAudit in salescreditmemodetailAudits)
                {
                    AuditManager.Save(salescreditmemodetailAudit);
                }
            }
        }


        /// <summary>
        /// Splits the sort expression into a column name and a descending flag once, for use in
        /// Compare.
        /// </summary>
        private class SalesCreditMemoDetailComparer : IComparer<SalesCreditMemoDetail>
        {
            private string _sortColumn;
            private bool _reverse;
            public SalesCreditMemoDetailComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // A trailing " desc" in any letter case sets reverse, and the five characters are
                // removed, e.g. "name desc" leaves "name".
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            public int Compare(SalesCreditMemoDetail x, SalesCreditMemoDetail y)
            {
                var myResult = 0;
                // The switch has no cases, so myResult stays 0 and Compare returns 0 for every
                // pair whatever the expression, leaving no defined order among the rows.
                switch (_sortColumn.ToLowerInvariant())
                {
                }

                // The reverse multiplier is -1 for descending and 1 otherwise; multiplied by 0 the
                // result is still 0.
                var myReverseModifier = _reverse ? -1 : 1;
                return myResult * myReverseModifier;
            }
        }
    }


}
