/*
 * Handles sales quotation detail rows through SalesQuotationDetailDB: list, count, get, save and
 * delete. Lists are sorted and paged in memory once the whole criteria match has been loaded. Save
 * audits an update field by field by first reading the stored row, then writes the row. A new row
 * gets one insert audit carrying the returned id, and a successful delete gets one delete audit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Transactions;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Audit;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
    [DataObject]
    public static class SalesQuotationDetailManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static SalesQuotationDetailCollection GetList()
        {
            SalesQuotationDetailCriteria mySalesQuotationDetailCriteria = new SalesQuotationDetailCriteria();
            return SalesQuotationDetailManager.GetList(mySalesQuotationDetailCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesQuotationDetailCollection GetList(string sortExpression)
        {
            SalesQuotationDetailCriteria mySalesQuotationDetailCriteria = new SalesQuotationDetailCriteria();
            return SalesQuotationDetailManager.GetList(mySalesQuotationDetailCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesQuotationDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            SalesQuotationDetailCriteria mySalesQuotationDetailCriteria = new SalesQuotationDetailCriteria();
            return SalesQuotationDetailManager.GetList(mySalesQuotationDetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesQuotationDetailCollection GetList(SalesQuotationDetailCriteria salesquotationdetailCriteria)
        {
            return SalesQuotationDetailManager.GetList(salesquotationdetailCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Example: sortExpression "Field desc", startRowIndex 10 and maximumRows 5 fetch all
        /// matches, sort them by mRemarks descending, and return rows 10 to 14. A negative start or
        /// a zero maximumRows returns the full list.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesQuotationDetailCollection GetList(SalesQuotationDetailCriteria salesquotationdetailCriteria, string sortExpression,
            int startRowIndex, int maximumRows)
        {
            SalesQuotationDetailCollection salesquotationdetailCollection = SalesQuotationDetailDB.GetList(salesquotationdetailCriteria);

            // Sort if a sort expression has been assigned
            if (!string.IsNullOrEmpty(sortExpression))
            {
                salesquotationdetailCollection.Sort(new SalesQuotationDetailComparer(sortExpression));
            }

            //perform row paging as appropriate
            if ((startRowIndex >= 0) && (maximumRows > 0))
            {
                // The requested window is copied into a fresh collection.
                return new SalesQuotationDetailCollection(salesquotationdetailCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
            {
                return salesquotationdetailCollection;
            }
        }

        /// <summary>
        /// Counts in the database with the same criteria, which lets paged callers know the total
        /// number of rows.
        /// </summary>
        public static int SelectCountForGetList(SalesQuotationDetailCriteria salesquotationdetailCriteria)
        {
            return SalesQuotationDetailDB.SelectCountForGetList(salesquotationdetailCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesQuotationDetail GetItem(int id)
        {
            SalesQuotationDetail salesquotationdetail = SalesQuotationDetailDB.GetItem(id);
            return salesquotationdetail;
        }

        /// <summary>
        /// Returns the saved id and also stores it in mId; an mId of 0 on entry marks a new row.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SalesQuotationDetail mySalesQuotationDetail)
        {
            // Saving an invalid row throws InvalidSaveOperationException rather than returning a
            // status.
            if (!mySalesQuotationDetail.Validate())
            {
                throw new InvalidSaveOperationException(
                "Can't save an invalid salesquotationdetail. Please make sure Validate() returns true before you call Save.");
            }

            // The suppressed scope gives the audit and save calls no ambient transaction, even
            // when the caller has one open.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The audit has to come before the save because it compares against the values
                // still in the database.
                if (mySalesQuotationDetail.mId != 0)
                    AuditUpdate(mySalesQuotationDetail);
                int id = SalesQuotationDetailDB.Save(mySalesQuotationDetail);
                // The mId check still sees 0 for a new row because mId is only replaced after this
                // line.
                if (mySalesQuotationDetail.mId == 0)
                    AuditInsert(mySalesQuotationDetail, id);
                mySalesQuotationDetail.mId = id;
                ts.Complete();
                return id;
            }
        }

        /// <summary>
        /// Gives back the id on a successful database delete, with its audit row written, and 0
        /// when the delete reports failure.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SalesQuotationDetail mySalesQuotationDetail)
        {
            if (SalesQuotationDetailDB.Delete(mySalesQuotationDetail.mId))
            {
                AuditDelete(mySalesQuotationDetail);
                return mySalesQuotationDetail.mId;
            }
            return 0;
        }

        #region Audit SECTION
        private static void AuditInsert(SalesQuotationDetail mySalesQuotationDetail, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = mySalesQuotationDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesQuotationDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }
        private static void AuditDelete(SalesQuotationDetail mySalesQuotationDetail)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = mySalesQuotationDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesQuotationDetail;
            myAudit.mRowId = mySalesQuotationDetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Loads the stored copy, asks SalesQuotationDetailAudit for the field changes, and saves
        /// each entry; a null result writes nothing.
        /// </summary>
        private static void AuditUpdate(SalesQuotationDetail mySalesQuotationDetail)
        {
            SalesQuotationDetail salesquotationdetailOld = SalesQuotationDetailManager.GetItem(mySalesQuotationDetail.mId);
            AuditCollection myAuditCollection = SalesQuotationDetailAudit.Audit(mySalesQuotationDetail, salesquotationdetailOld);
            if (myAuditCollection != null)
            {
                foreach (BusinessEntities.Audit fieldAudit in myAuditCollection)
                {
                    AuditManager.AuditSave(false, fieldAudit);
                }
            }
        }
        #endregion

        #region Comparer Class
        /// <summary>
        /// Reads "column" or "column desc" from the expression; the suffix is found
        /// case-insensitively and then removed, so "FIELD Desc" gives column "FIELD" with _reverse
        /// true.
        /// </summary>
        private class SalesQuotationDetailComparer : IComparer<SalesQuotationDetail>
        {
            private string _sortColumn;
            private bool _reverse;

            public SalesQuotationDetailComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                {
                    // Five characters is the length of " desc".
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(SalesQuotationDetail x, SalesQuotationDetail y)
            {
                int result = 0;
                // FIELD, in any casing, compares mRemarks ignoring case; every other column name
                // returns 0, treating all rows as equal.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        result = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;                                                                                    
                    default:
                        break;
                }

                int modifier = 1;
                if (_reverse)
                {
                    modifier = -1;
                }
                // Descending order flips the sign of the result.
                return result * modifier;
            }
        }
        #endregion

    }
}
