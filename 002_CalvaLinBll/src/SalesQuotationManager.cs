/*
 * Business-layer entry points for sales quotations: list, count and single-item reads, plus save
 * and delete, with storage delegated to SalesQuotationDB. Every GetList overload calls the
 * four-argument version, which fetches all matching rows and then sorts and pages them in memory.
 * Save validates the quotation and audits changes against the stored row. It then writes the
 * header, saves or deletes the detail lines and attached files under the returned id, and logs
 * notifications. Delete and Save both record audit rows through the private audit helpers.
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
using Vellaza.Qasa.Bll;
using Vellaza.Qasa.BusinessEntities;

namespace CalvaLin.Bll
{
    using Audit = CalvaLin.BusinessEntities.Audit;

    /// <summary>
    /// Marked as a data object so design-time data source tools list it; the DataObjectMethod
    /// attributes below flag the default select, update and delete methods.
    /// </summary>
    [DataObject(true)]
    public static class SalesQuotationManager
    {
        #region "Get Methods"
        /// <summary>
        /// Default select: empty criteria, no sort, and -1 paging values, so the full unsorted list
        /// is returned.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static SalesQuotationCollection GetList()
        {
            SalesQuotationCriteria salesquotationCriteria = new SalesQuotationCriteria();

            return GetList(salesquotationCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesQuotationCollection GetList(string sortExpression)
        {
            SalesQuotationCriteria salesquotationCriteria = new SalesQuotationCriteria();

            return GetList(salesquotationCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesQuotationCollection GetList(int startRowIndex, int maximumRows)
        {
            SalesQuotationCriteria salesquotationCriteria = new SalesQuotationCriteria();
            // Paging without a sort; for example 0 and 25 return the first 25 rows of the full
            // result.
            return GetList(salesquotationCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesQuotationCollection GetList(SalesQuotationCriteria salesquotationCriteria)
        {
            return GetList(salesquotationCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Paging values are honored only when startRowIndex is at least 0 and maximumRows is
        /// positive; any other pair, such as the -1 used by the overloads, returns the whole list.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesQuotationCollection GetList(SalesQuotationCriteria salesquotationCriteria,
            string sortExpression, int startRowIndex, int maximumRows)
        {
            // All rows matching the criteria are loaded first; sorting and paging happen
            // afterwards in memory, not in the query.
            SalesQuotationCollection myCollection = SalesQuotationDB.GetList(salesquotationCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                // A null or empty sort expression leaves the rows in the order the data layer
                // returned them.
                myCollection.Sort(new SalesQuotationComparer(sortExpression));
            }

            if (startRowIndex >= 0 && maximumRows > 0)
            {
                // Example: startRowIndex 20 and maximumRows 10 yield rows 20 to 29 of the sorted
                // list, or fewer if the list is shorter; the page is returned as a new collection.
                return new SalesQuotationCollection(myCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }

            return myCollection;
        }

        /// <summary>
        /// Total row count for the same criteria, for a pager to pair with the paged GetList.
        /// </summary>
        public static int SelectCountForGetList(SalesQuotationCriteria salesquotationCriteria)
        {
            return SalesQuotationDB.SelectCountForGetList(salesquotationCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesQuotation GetItem(int id)
        {
            SalesQuotation mySalesQuotation = SalesQuotationDB.GetItem(id);

            return mySalesQuotation;
        }
        #endregion

        #region "Save Methods"
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SalesQuotation mySalesQuotation)
        {
            // A validation failure stops the save before anything is written or audited.
            if (!mySalesQuotation.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid salesquotation. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress runs the body with no ambient transaction, so the header, detail,
            // attachment, audit and notification writes are not grouped by this scope.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // A nonzero id marks an existing quotation; the audit diff must run before the
                // save because AuditUpdate reloads the stored row to compare against.
                if (mySalesQuotation.mId != 0)
                {
                    MessageUtil.TransactChanged(mySalesQuotation.mNumber);
                    AuditUpdate(mySalesQuotation);
                }

                // Inserts or updates the header and returns its id, which the child rows below are
                // linked to.
                int id = SalesQuotationDB.Save(mySalesQuotation);

                if (mySalesQuotation.mSalesQuotationDetailCollection != null)
                {
                    foreach (SalesQuotationDetail mySalesQuotationDetail in mySalesQuotation.mSalesQuotationDetailCollection)
                    {
                        // Each current detail is pointed at the header id, which matters for a new
                        // quotation whose id did not exist until now, and carries the header's
                        // user id.
                        mySalesQuotationDetail.mSalesQuotationId = id;
                        mySalesQuotationDetail.mUserId = mySalesQuotation.mUserId;
                        SalesQuotationDetailManager.Save(mySalesQuotationDetail);
                    }
                }

                if (mySalesQuotation.mDeletedSalesQuotationDetailCollection != null)
                {
                    foreach (SalesQuotationDetail mySalesQuotationDetail in mySalesQuotation.mDeletedSalesQuotationDetailCollection)
                    {
                        // Removed detail lines are deleted after the current ones are saved, and
                        // they take the header's user id.
                        mySalesQuotationDetail.mUserId = mySalesQuotation.mUserId;
                        SalesQuotationDetailManager.Delete(mySalesQuotationDetail);
                    }
                }

                if (mySalesQuotation.mAttachedFilesCollection != null)
                {
                    foreach (AttachedFiles attachedfiles in mySalesQuotation.mAttachedFilesCollection)
                    {
                        // Attachments are tied to the quotation through mRowId.
                        attachedfiles.mRowId = id;
                        AttachedFilesManager.Save(attachedfiles);
                    }
                }

                if (mySalesQuotation.mDeletedAttachedFilesCollection != null)
                {
                    foreach (AttachedFiles attachedfiles in mySalesQuotation.mDeletedAttachedFilesCollection)
                    {
                        AttachedFilesManager.Delete(attachedfiles);
                    }
                }

                // Any non-empty canceller adds a cancelled notification on every save, new or
                // existing, using the number held in memory.
                if (!string.IsNullOrEmpty(mySalesQuotation.mCancelledBy))
                {
                    NotificationLogsDB.SaveNotif(mySalesQuotation.mUserId, id, string.Format("{0} {1}", mySalesQuotation.mNumber, NotificationLogsMessages.transaction_cancelled), 10060, NotificationLogsMessages.transaction);
                }

                // mId still holds the caller's value here, since it is assigned only after this
                // block, so 0 still means the quotation was just inserted.
                if (mySalesQuotation.mId == 0)
                {
                    AuditInsert(mySalesQuotation, id);
                    // The saved row is reloaded, and its stored number rather than the in-memory
                    // one goes into the saved message and the posted notification.
                    SalesQuotation quotation = GetItem(id);
                    MessageUtil.TransactSaved(quotation.mNumber);
                    NotificationLogsDB.SaveNotif(mySalesQuotation.mUserId, id, string.Format("{0} {1}", quotation.mNumber, NotificationLogsMessages.transaction_posted), 10060, NotificationLogsMessages.transaction);
                }

                // Writing the id back makes a later Save of the same object take the update path.
                mySalesQuotation.mId = id;

                scope.Complete();

                return id;
            }
        }
        #endregion

        #region "Delete Methods"
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SalesQuotation mySalesQuotation)
        {
            // The audit row is written only when the data layer reports the delete succeeded; the
            // return is the deleted id on success and 0 otherwise.
            if (SalesQuotationDB.Delete(mySalesQuotation.mId))
            {
                AuditDelete(mySalesQuotation);
                return mySalesQuotation.mId;
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// Orders quotations for GetList from a sort expression made of a column name with an
        /// optional " desc" suffix.
        /// </summary>
        private class SalesQuotationComparer : IComparer<SalesQuotation>
        {
            private string _sortColumn;
            private bool _reverse;

            public SalesQuotationComparer(string sortExpression)
            {
                // Null or empty input falls back to a descending default; GetList never passes
                // one, since it skips sorting in that case.
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // The suffix test ignores case, so "Field DESC" and "field desc" both set
                // descending.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                if (_reverse)
                {
                    // Strips the five characters of " desc"; for example "Field desc" leaves
                    // "Field".
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            #region IComparer<SalesQuotation> Members

            public int Compare(SalesQuotation x, SalesQuotation y)
            {
                int result = 0;

                // Column matching ignores case: "field" or "FIELD" compares by mRemarks, ordinal
                // and case-insensitive; any other column gives 0 for every pair.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        result = String.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                    default:
                        break;
                }

                // Multiplying by -1 flips the order for descending; for example a result of 1
                // becomes -1.
                int upOrDown = 1;

                if (_reverse)
                {
                    upOrDown = -1;
                }
                return result * upOrDown;
            }

            #endregion
        }

        #region "Audit Methods"
        /// <summary>
        /// Writes one insert audit row keyed by the new id, since the entity's mId is still 0 when
        /// this runs.
        /// </summary>
        static void AuditInsert(SalesQuotation mySalesQuotation, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = mySalesQuotation.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesQuotation;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Uses the entity's own mId as the row id of the delete audit.
        /// </summary>
        static void AuditDelete(SalesQuotation mySalesQuotation)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = mySalesQuotation.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesQuotation;
            myAudit.mRowId = mySalesQuotation.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }

        static void AuditUpdate(SalesQuotation mySalesQuotation)
        {
            // Loads the stored version, which is still the old state because Save calls this
            // before writing.
            SalesQuotation oldSalesQuotation = GetItem(mySalesQuotation.mId);
            AuditCollection myAuditCollection = CalvaLin.Audit.SalesQuotationAudit.Audit(mySalesQuotation, oldSalesQuotation);

            // A null result from the diff writes nothing.
            if (myAuditCollection != null)
            {
                foreach (Audit myAudit in myAuditCollection)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }
        #endregion
    }
}
