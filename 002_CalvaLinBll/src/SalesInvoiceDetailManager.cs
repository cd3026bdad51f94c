/*
 * Gives list, count, single-item, save and delete operations for sales invoice detail rows by
 * passing through to SalesInvoiceDetailDB, with sorting and paging done in memory after the fetch.
 * Every GetList overload funnels into the four-argument version, where an empty sort string means
 * no sort and -1 means no paging. Save and Delete also write audit records. An update is audited
 * field by field against the stored row before it is overwritten. An insert or a delete gets one
 * audit row once the database call has succeeded.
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
    /// <summary>
    /// The DataObject and DataObjectMethod attributes expose these methods to design-time
    /// data-source binding; the true flag marks the default method of each kind.
    /// </summary>
    [DataObject]
    public static class SalesInvoiceDetailManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static SalesInvoiceDetailCollection GetList()
        {
            SalesInvoiceDetailCriteria mySalesInvoiceDetailCriteria = new SalesInvoiceDetailCriteria();
            return SalesInvoiceDetailManager.GetList(mySalesInvoiceDetailCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesInvoiceDetailCollection GetList(string sortExpression)
        {
            SalesInvoiceDetailCriteria mySalesInvoiceDetailCriteria = new SalesInvoiceDetailCriteria();
            return SalesInvoiceDetailManager.GetList(mySalesInvoiceDetailCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesInvoiceDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            SalesInvoiceDetailCriteria mySalesInvoiceDetailCriteria = new SalesInvoiceDetailCriteria();
            return SalesInvoiceDetailManager.GetList(mySalesInvoiceDetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesInvoiceDetailCollection GetList(SalesInvoiceDetailCriteria salesinvoicedetailCriteria)
        {
            return SalesInvoiceDetailManager.GetList(salesinvoicedetailCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Loads every matching row, then sorts and pages in memory, so cost follows the full match
        /// count, not the page size. Example: startRowIndex 20 with maximumRows 10 returns rows 20
        /// to 29 of the sorted list, while a negative start or a maximumRows of 0 returns the whole
        /// collection.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesInvoiceDetailCollection GetList(SalesInvoiceDetailCriteria salesinvoicedetailCriteria, string sortExpression,
            int startRowIndex, int maximumRows)
        {
            SalesInvoiceDetailCollection salesinvoicedetailCollection = SalesInvoiceDetailDB.GetList(salesinvoicedetailCriteria);

            // Sort if a sort expression has been assigned
            if (!string.IsNullOrEmpty(sortExpression))
            {
                salesinvoicedetailCollection.Sort(new SalesInvoiceDetailComparer(sortExpression));
            }

            //perform row paging as appropriate
            if ((startRowIndex >= 0) && (maximumRows > 0))
            {
                // The page is copied into a new collection.
                return new SalesInvoiceDetailCollection(salesinvoicedetailCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
            {
                return salesinvoicedetailCollection;
            }
        }

        /// <summary>
        /// Counts with the same criteria in the database, so a pager can learn the total while
        /// GetList hands back a single page.
        /// </summary>
        public static int SelectCountForGetList(SalesInvoiceDetailCriteria salesinvoicedetailCriteria)
        {
            return SalesInvoiceDetailDB.SelectCountForGetList(salesinvoicedetailCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesInvoiceDetail GetItem(int id)
        {
            SalesInvoiceDetail salesinvoicedetail = SalesInvoiceDetailDB.GetItem(id);
            return salesinvoicedetail;
        }

        /// <summary>
        /// Returns the stored row id; for a new row (mId of 0) this is the id the save assigned,
        /// and it is also written back to mId.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SalesInvoiceDetail mySalesInvoiceDetail)
        {
            // An invalid row throws instead of returning, so callers are expected to check
            // Validate() first.
            if (!mySalesInvoiceDetail.Validate())
            {
                throw new InvalidSaveOperationException(
                "Can't save an invalid salesinvoicedetail. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress runs the body with no ambient transaction even if the caller has one, so
            // the audit writes and the save stay outside any caller transaction.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The update audit has to run before the save because it reads the stored row to
                // compare the old values with the new ones.
                if (mySalesInvoiceDetail.mId != 0)
                    AuditUpdate(mySalesInvoiceDetail);
                int id = SalesInvoiceDetailDB.Save(mySalesInvoiceDetail);
                // mId is still 0 here for a new row because it is only overwritten below; the
                // insert audit needs the id returned by the save.
                if (mySalesInvoiceDetail.mId == 0)
                    AuditInsert(mySalesInvoiceDetail, id);
                mySalesInvoiceDetail.mId = id;
                ts.Complete();
                return id;
            }
        }

        /// <summary>
        /// Returns the row id when the database reports the delete succeeded and 0 otherwise; the
        /// audit row is written only on success.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SalesInvoiceDetail mySalesInvoiceDetail)
        {
            if (SalesInvoiceDetailDB.Delete(mySalesInvoiceDetail.mId))
            {
                AuditDelete(mySalesInvoiceDetail);
                return mySalesInvoiceDetail.mId;
            }
            return 0;
        }

        #region Audit SECTION
        private static void AuditInsert(SalesInvoiceDetail mySalesInvoiceDetail, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = mySalesInvoiceDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesInvoiceDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }
        private static void AuditDelete(SalesInvoiceDetail mySalesInvoiceDetail)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = mySalesInvoiceDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesInvoiceDetail;
            myAudit.mRowId = mySalesInvoiceDetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Compares the incoming detail with the copy still in the database; a null result writes
        /// nothing, otherwise each field-level entry is saved on its own.
        /// </summary>
        private static void AuditUpdate(SalesInvoiceDetail mySalesInvoiceDetail)
        {
            SalesInvoiceDetail salesinvoicedetailOld = SalesInvoiceDetailManager.GetItem(mySalesInvoiceDetail.mId);
            AuditCollection myAuditCollection = SalesInvoiceDetailAudit.Audit(mySalesInvoiceDetail, salesinvoicedetailOld);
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
        /// Parses a sort expression of the form "column" or "column desc", where the suffix is
        /// matched case-insensitively. Example: "Field DESC" gives _sortColumn "Field" and _reverse
        /// true.
        /// </summary>
        private class SalesInvoiceDetailComparer : IComparer<SalesInvoiceDetail>
        {
            private string _sortColumn;
            private bool _reverse;

            public SalesInvoiceDetailComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                {
                    // Cuts five characters, exactly the length of " desc".
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(SalesInvoiceDetail x, SalesInvoiceDetail y)
            {
                int result = 0;
                // Only the column name FIELD, in any casing, has an ordering (mRemarks,
                // case-insensitive); any other name leaves result 0, so every pair compares equal.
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
                // Multiplying by -1 reverses the comparison for descending order.
                return result * modifier;
            }
        }
        #endregion

    }
}
