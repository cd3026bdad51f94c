/*
 * Provides static list, lookup, save and delete calls for SalesBillingStatementDetail rows. Each
 * call forwards to SalesBillingStatementDetailDB and writes audit rows around the changes. List
 * reads load every row matching a criteria object, then sort and page that result in memory, while
 * SelectCountForGetList gives the unpaged total for a pager. Save validates first, diffs against
 * the stored row before an update, and records an insert audit only once the database has assigned
 * an id; Delete audits only when the database reports success. The DataObject attributes mark
 * these methods for design-time data-source binding, with the parameterless GetList, Save and
 * Delete as the defaults.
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
    public static class SalesBillingStatementDetailManager
    {
        /// <summary>
        /// Default select method: an empty criteria object, no sort, and -1/-1 so the whole list
        /// comes back.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)] 
        public static SalesBillingStatementDetailCollection GetList()
        {
            SalesBillingStatementDetailCriteria mySalesBillingStatementDetailCriteria = new SalesBillingStatementDetailCriteria();
            return GetList(mySalesBillingStatementDetailCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)] 
        public static SalesBillingStatementDetailCollection GetList(string sortExpression)
        {
            SalesBillingStatementDetailCriteria mySalesBillingStatementDetailCriteria = new SalesBillingStatementDetailCriteria();
            return GetList(mySalesBillingStatementDetailCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Paging without a filter or sort, e.g. (20, 10) returns the 21st to 30th rows in the
        /// order the database returned them.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesBillingStatementDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            SalesBillingStatementDetailCriteria mySalesBillingStatementDetailCriteria = new SalesBillingStatementDetailCriteria();
            return GetList(mySalesBillingStatementDetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesBillingStatementDetailCollection GetList(SalesBillingStatementDetailCriteria salesbillingstatementdetailCriteria)
        {
            return GetList(salesbillingstatementdetailCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Returns list of SalesBillingStatementDetail instances matching the criteria in SalesBillingStatementDetailCriteria, and ordered by the sortExpression parameter.
        /// </summary>
        /// <param name="sortExpression">Sort expression. Example: "name desc".</param>
        /// <param name="startRowIndex">The first row to return, use -1 for all.</param>
        /// <param name="maximumRows">The amount of rows to return, use -1 for all starting from the first row.</param>
        /// <returns>Instance of SalesBillingStatementDetailCollection (inherited from BusinessCollectionBase).</returns> 
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesBillingStatementDetailCollection GetList(SalesBillingStatementDetailCriteria salesbillingstatementdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The whole matching set is loaded first; sorting and paging below work on this
            // in-memory collection, so the work done depends on how many rows match, not on the
            // page size.
            SalesBillingStatementDetailCollection salesbillingstatementdetailList = SalesBillingStatementDetailDB.GetList(salesbillingstatementdetailCriteria);

            // A null or empty expression skips sorting and keeps the order
            // SalesBillingStatementDetailDB.GetList returned.
            if (!string.IsNullOrEmpty(sortExpression))
                salesbillingstatementdetailList.Sort(new SalesBillingStatementDetailComparer(sortExpression));

            // Paging applies only when startRowIndex is at least 0 and maximumRows at least 1; -1
            // for either, or maximumRows 0, returns the whole sorted list. Example: (10, 5) over
            // 12 rows yields rows 10 and 11 in a new collection, and a start past the end yields
            // an empty one.
            if (startRowIndex >= 0 && maximumRows > 0)
                return new SalesBillingStatementDetailCollection(salesbillingstatementdetailList.Skip(startRowIndex).Take(maximumRows).ToList());
            else
                return salesbillingstatementdetailList;
        }

        /// <summary>
        /// This method is used when using GetList(...) methods to get the full count.
        /// </summary>
        /// <returns>total number of SalesBillingStatementDetail</returns>
        public static int SelectCountForGetList(SalesBillingStatementDetailCriteria salesbillingstatementdetailCriteria)
        {
            // Counts in the database with the same criteria, ignoring sort and paging, so a pager
            // can show the total while GetList returns a single page.
            return SalesBillingStatementDetailDB.SelectCountForGetList(salesbillingstatementdetailCriteria);
        }


        /// <summary>
        /// Instance of SalesBillingStatementDetail matching the specified id.
        /// </summary>
        /// <param name="id">The value for the id field.</param>
        /// <returns>Instance of SalesBillingStatementDetail.</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesBillingStatementDetail GetItem(int id)
        {
            // Returns what SalesBillingStatementDetailDB.GetItem gives for the id unchanged;
            // AuditUpdate uses this to fetch the stored version.
            SalesBillingStatementDetail mySalesBillingStatementDetail = SalesBillingStatementDetailDB.GetItem(id);
            return mySalesBillingStatementDetail;
        }


        /// <summary>
        /// Saves the instance of SalesBillingStatementDetail in the database.
        /// </summary>
        /// <param name="mySalesBillingStatementDetail">The SalesBillingStatementDetail instance to save.</param>
        /// <returns>The id of the SalesBillingStatementDetail saved.</returns>
        /// <exception cref="InvalidSaveOperationException">InvalidSaveOperationException</exception>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SalesBillingStatementDetail mySalesBillingStatementDetail)
        {
            // Validation is a precondition: an invalid entity raises InvalidSaveOperationException
            // before any database or audit call.
            if (!mySalesBillingStatementDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid salesbillingstatementdetail. Please make sure Validate() returns true before you call Save.");
            }
            // Suppress runs the body with no ambient transaction, so the audit writes and the save
            // each commit on their own and Complete does not group them; a failure after the save
            // leaves the row stored.
            using (TransactionScope myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // A non-zero mId marks an existing row; the diff audit has to run before the save
                // because it reads the values still stored.
                if (mySalesBillingStatementDetail.mId != 0)
                    AuditUpdate(mySalesBillingStatementDetail);

                int id = SalesBillingStatementDetailDB.Save(mySalesBillingStatementDetail);

                // mId still holds the pre-save value here, so this detects an insert; the insert
                // audit needs the id just returned.
                if (mySalesBillingStatementDetail.mId == 0)
                    AuditInsert(mySalesBillingStatementDetail, id);

                // Writing the id back makes a later Save of the same object take the update path.
                mySalesBillingStatementDetail.mId = id;

                myTransactionScope.Complete();

                return id;
            }
        }

        /// <summary>
        /// Deletes the instance of SalesBillingStatementDetail in the database.
        /// </summary>
        /// <param name="mySalesBillingStatementDetail">The SalesBillingStatementDetail instance to delete.</param>
        /// <returns>The id of the SalesBillingStatementDetail deleted.</returns>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SalesBillingStatementDetail mySalesBillingStatementDetail)
        {
            // The audit row and the non-zero return follow only a delete the database reports as
            // done; otherwise 0 tells the caller nothing was removed.
            if (SalesBillingStatementDetailDB.Delete(mySalesBillingStatementDetail.mId))
            {
                AuditDelete(mySalesBillingStatementDetail);
                return mySalesBillingStatementDetail.mId;
            }
            return 0;
        }

        /// <summary>
        /// Builds one audit row naming this table, the new row id and the Insert action, attributed
        /// to the entity's mUserId.
        /// </summary>
        private static void AuditInsert(SalesBillingStatementDetail mySalesBillingStatementDetail, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = mySalesBillingStatementDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesBillingStatementDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Same shape as AuditInsert but keyed by the entity's own mId with the Delete action; it
        /// runs after the row is gone, so it uses only the in-memory entity.
        /// </summary>
        private static void AuditDelete(SalesBillingStatementDetail mySalesBillingStatementDetail)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = mySalesBillingStatementDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesBillingStatementDetail;
            myAudit.mRowId = mySalesBillingStatementDetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Diffs the incoming entity against the stored one through
        /// SalesBillingStatementDetailAudit.Audit and saves each returned entry with
        /// AuditManager.AuditSave; a null result writes nothing.
        /// </summary>
        private static void AuditUpdate(SalesBillingStatementDetail mySalesBillingStatementDetail)
        {
            SalesBillingStatementDetail oldSalesBillingStatementDetail = GetItem(mySalesBillingStatementDetail.mId);
            AuditCollection salesbillingstatementdetailAudits = SalesBillingStatementDetailAudit.Audit(mySalesBillingStatementDetail, oldSalesBillingStatementDetail);
            if (salesbillingstatementdetailAudits != null)
            {
                foreach (BusinessEntities.Audit salesbillingstatementdetailAudit in salesbillingstatementdetailAudits)
                {
                    AuditManager.AuditSave(false, salesbillingstatementdetailAudit);
                }
            }
        }


        /// <summary>
        /// Parses the sort expression once in the constructor, then orders entities by it in
        /// Compare.
        /// </summary>
        private class SalesBillingStatementDetailComparer : IComparer<SalesBillingStatementDetail>
        {
            private string _sortColumn;
            private bool _reverse;
            public SalesBillingStatementDetailComparer(string sortExpression)
            {
                // GetList only builds the comparer with a non-empty expression, so this fallback
                // is not reached from it.
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // A trailing " desc" in any letter case selects descending order, and its five
                // characters are cut off to leave the column name. Example: "Field DESC" gives
                // column "Field" with reverse true, while "Field asc" keeps the whole text as the
                // column and so matches no case below.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                {
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(SalesBillingStatementDetail x, SalesBillingStatementDetail y)
            {
                int myResult = 0;
                // Column names are matched upper-cased; only FIELD is handled, comparing mRemarks
                // ordinally ignoring case, and any other name leaves myResult at 0 so every pair
                // compares equal.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        myResult = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;

                }
                // Descending order comes from negating the result, e.g. 1 becomes -1, and 0 stays
                // 0.
                int myReverseModifier = 1;
                if (_reverse)
                {
                    myReverseModifier = -1;
                }
                return myResult * myReverseModifier;
            }
        }
    }


}
