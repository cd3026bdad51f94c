/*
 * Manages SalesBillingStatement headers through static list, lookup, save and delete calls over
 * SalesBillingStatementDB. It uses the same in-memory sort, paging and audit pattern as the detail
 * manager. Save is the main path: it validates the header, audits and reports a change for an
 * existing header, and stores it. It then saves the attached detail lines under the returned id
 * and deletes the lines queued for removal, both through SalesBillingStatementDetailManager. Next
 * it writes notification log entries for a cancelled statement and for a newly posted one, and
 * only at the end copies the new id onto the entity, because several earlier steps test mId to
 * tell an insert from an update.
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
using Vellaza.Qasa.Utilities;

namespace CalvaLin.Bll
{
    [System.ComponentModel.DataObject] 
    public static class SalesBillingStatementManager
    {
        /// <summary>
        /// Default select method: no filter, no sort, no paging.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)] 
        public static SalesBillingStatementCollection GetList()
        {
            SalesBillingStatementCriteria mySalesBillingStatementCriteria = new SalesBillingStatementCriteria();
            return GetList(mySalesBillingStatementCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)] 
        public static SalesBillingStatementCollection GetList(string sortExpression)
        {
            SalesBillingStatementCriteria mySalesBillingStatementCriteria = new SalesBillingStatementCriteria();
            return GetList(mySalesBillingStatementCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesBillingStatementCollection GetList(int startRowIndex, int maximumRows)
        {
            SalesBillingStatementCriteria mySalesBillingStatementCriteria = new SalesBillingStatementCriteria();
            return GetList(mySalesBillingStatementCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesBillingStatementCollection GetList(SalesBillingStatementCriteria salesbillingstatementCriteria)
        {
            return GetList(salesbillingstatementCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Returns list of SalesBillingStatement instances matching the criteria in SalesBillingStatementCriteria, and ordered by the sortExpression parameter.
        /// </summary>
        /// <param name="sortExpression">Sort expression. Example: "name desc".</param>
        /// <param name="startRowIndex">The first row to return, use -1 for all.</param>
        /// <param name="maximumRows">The amount of rows to return, use -1 for all starting from the first row.</param>
        /// <returns>Instance of SalesBillingStatementCollection (inherited from BusinessCollectionBase).</returns> 
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesBillingStatementCollection GetList(SalesBillingStatementCriteria salesbillingstatementCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Every header matching the criteria is loaded before the in-memory sort and paging
            // below.
            SalesBillingStatementCollection salesbillingstatementList = SalesBillingStatementDB.GetList(salesbillingstatementCriteria);

            // Sorting happens before paging, so a page is cut from the sorted order rather than
            // from the database order.
            if (!string.IsNullOrEmpty(sortExpression))
                salesbillingstatementList.Sort(new SalesBillingStatementComparer(sortExpression));

            // Both bounds must be in range to page. Example: (0, 25) returns the first 25 headers
            // in a new collection, while (-1, 25) returns them all.
            if (startRowIndex >= 0 && maximumRows > 0)
                return new SalesBillingStatementCollection(salesbillingstatementList.Skip(startRowIndex).Take(maximumRows).ToList());
            else
                return salesbillingstatementList;
        }

        /// <summary>
        /// This method is used when using GetList(...) methods to get the full count.
        /// </summary>
        /// <returns>total number of SalesBillingStatement</returns>
        public static int SelectCountForGetList(SalesBillingStatementCriteria salesbillingstatementCriteria)
        {
            // Total matching headers for a pager, unaffected by sort or paging.
            return SalesBillingStatementDB.SelectCountForGetList(salesbillingstatementCriteria);
        }


        /// <summary>
        /// Instance of SalesBillingStatement matching the specified id.
        /// </summary>
        /// <param name="id">The value for the id field.</param>
        /// <returns>Instance of SalesBillingStatement.</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SalesBillingStatement GetItem(int id)
        {
            // Used by AuditUpdate to read the stored header and by Save to read a new header back
            // after insertion.
            SalesBillingStatement mySalesBillingStatement = SalesBillingStatementDB.GetItem(id);
            return mySalesBillingStatement;
        }


        /// <summary>
        /// Saves the instance of SalesBillingStatement in the database.
        /// </summary>
        /// <param name="mySalesBillingStatement">The SalesBillingStatement instance to save.</param>
        /// <returns>The id of the SalesBillingStatement saved.</returns>
        /// <exception cref="InvalidSaveOperationException">InvalidSaveOperationException</exception>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SalesBillingStatement mySalesBillingStatement)
        {
            // Only the header's Validate is checked here; each detail line is validated later by
            // SalesBillingStatementDetailManager.Save, which throws for an invalid line after the
            // header has already been stored.
            if (!mySalesBillingStatement.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid salesbillingstatement. Please make sure Validate() returns true before you call Save.");
            }
            // With Suppress there is no ambient transaction, so the header save, every detail save
            // or delete, the audits and the notifications each commit separately; a step that
            // throws leaves earlier writes in place.
            using (TransactionScope myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // For an existing header, TransactChanged receives the entity's mNumber and the
                // diff audit is taken before the save overwrites the stored row.
                if (mySalesBillingStatement.mId != 0)
                {
                    MessageUtil.TransactChanged(mySalesBillingStatement.mNumber);
                    AuditUpdate(mySalesBillingStatement);
                }

                // id is the header key; for a new header it exists only after this call, which is
                // why the detail lines are saved afterwards.
                int id = SalesBillingStatementDB.Save(mySalesBillingStatement);
               
                // Each attached line is linked to this header by id and given the header's user
                // for its own audit rows, then saved as an insert or update depending on its mId;
                // a null collection skips this step.
                if (mySalesBillingStatement.mSalesBillingStatementDetailCollection != null)
                {
                    foreach (SalesBillingStatementDetail mySalesBillingStatementDetail in mySalesBillingStatement.mSalesBillingStatementDetailCollection)
                    {
                        mySalesBillingStatementDetail.mSalesbillingStatementId = id;
                        mySalesBillingStatementDetail.mUserId = mySalesBillingStatement.mUserId;
                        SalesBillingStatementDetailManager.Save(mySalesBillingStatementDetail);
                    }
                }
                   
                // Lines queued for removal take the header's user so their delete audit is
                // attributed to it, then are deleted one at a time; a delete the database rejects
                // returns 0, which is not checked here.
                if (mySalesBillingStatement.mDeletedSalesBillingStatementDetailCollection != null)
                {
                    foreach (SalesBillingStatementDetail mySalesBillingStatementDetail in mySalesBillingStatement.mDeletedSalesBillingStatementDetailCollection)
                    {
                        mySalesBillingStatementDetail.mUserId = mySalesBillingStatement.mUserId;
                        SalesBillingStatementDetailManager.Delete(mySalesBillingStatementDetail);
                    }
                }

                // A non-empty mCancelledBy logs a notification of the form "<number> <cancelled
                // text>" for this header id; the test runs on every save of such a header, not
                // just the first one.
                if (!string.IsNullOrEmpty(mySalesBillingStatement.mCancelledBy))
                {
                    NotificationLogsDB.SaveNotif(mySalesBillingStatement.mUserId, id,
                        string.Format("{0} {1}", mySalesBillingStatement.mNumber, NotificationLogsMessages.transaction_cancelled),
                        (int)enumAuditableTable.SalesBillingStatement, NotificationLogsMessages.transaction);
                }
                
                // mId is still 0 only on an insert, since it is assigned further down.
                if (mySalesBillingStatement.mId == 0)
                {
                    AuditInsert(mySalesBillingStatement, id);

                    // The header is read back by its new id, and the stored mNumber, rather than
                    // the in-memory one, feeds the saved message and the posted notification.
                    SalesBillingStatement obj = GetItem(id);
                    MessageUtil.TransactSaved(obj.mNumber);

                    NotificationLogsDB.SaveNotif(mySalesBillingStatement.mUserId, id,
                        string.Format("{0} {1}", obj.mNumber, NotificationLogsMessages.transaction_posted),
                         (int)enumAuditableTable.SalesBillingStatement, NotificationLogsMessages.transaction);
                }
                        
                // Assigned after the insert checks so they see the pre-save value; later Saves of
                // this object then follow the update path.
                mySalesBillingStatement.mId = id;

                myTransactionScope.Complete();

                return id;
            }
        }

        /// <summary>
        /// Deletes the instance of SalesBillingStatement in the database.
        /// </summary>
        /// <param name="mySalesBillingStatement">The SalesBillingStatement instance to delete.</param>
        /// <returns>The id of the SalesBillingStatement deleted.</returns>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SalesBillingStatement mySalesBillingStatement)
        {
            // Only the header row is deleted here, and detail lines are not touched by this
            // method; the audit and the id return follow a successful delete, otherwise 0.
            if (SalesBillingStatementDB.Delete(mySalesBillingStatement.mId))
            {
                AuditDelete(mySalesBillingStatement);
                return mySalesBillingStatement.mId;
            }
            return 0;
        }

        /// <summary>
        /// One Insert audit row for the header table, keyed by the id the save just returned.
        /// </summary>
        private static void AuditInsert(SalesBillingStatement mySalesBillingStatement, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = mySalesBillingStatement.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesBillingStatement;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Delete audit keyed by the entity's own mId, written after the row is gone.
        /// </summary>
        private static void AuditDelete(SalesBillingStatement mySalesBillingStatement)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = mySalesBillingStatement.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesBillingStatement;
            myAudit.mRowId = mySalesBillingStatement.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Diffs the incoming header against the stored one and saves each returned entry through
        /// AuditManager.AuditSave; a null result writes nothing.
        /// </summary>
        private static void AuditUpdate(SalesBillingStatement mySalesBillingStatement)
        {
            SalesBillingStatement oldSalesBillingStatement = GetItem(mySalesBillingStatement.mId);
            AuditCollection salesbillingstatementAudits = SalesBillingStatementAudit.Audit(mySalesBillingStatement, oldSalesBillingStatement);
            if (salesbillingstatementAudits != null)
            {
                foreach (BusinessEntities.Audit salesbillingstatementAudit in salesbillingstatementAudits)
                {
                    AuditManager.AuditSave(false, salesbillingstatementAudit);
                }
            }
        }


        private class SalesBillingStatementComparer : IComparer<SalesBillingStatement>
        {
            private string _sortColumn;
            private bool _reverse;
            /// <summary>
            /// GetList passes only non-empty expressions, so the "field_name desc" fallback is not
            /// used from there.
            /// </summary>
            public SalesBillingStatementComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // A case-insensitive trailing " desc" sets reverse and is stripped. Example:
                // "field desc" becomes column "field", which the switch matches as FIELD.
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

            public int Compare(SalesBillingStatement x, SalesBillingStatement y)
            {
                int myResult = 0;
                // Only FIELD is recognised and compares mRemarks ignoring case; any other column
                // leaves myResult 0, so all headers compare equal.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        myResult = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;

                }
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
