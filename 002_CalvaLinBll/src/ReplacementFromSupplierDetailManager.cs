/*
 * Gives data-bound pages read and write access to supplier replacement detail records through a
 * static class over ReplacementFromSupplierDetailDB. GetList lets the data layer filter by
 * criteria, then sorts with the nested comparer and pages in memory; the shorter overloads supply
 * empty criteria, no sort or no paging. Save and Delete write to the data layer and add audit
 * rows: a field diff before an update, and a single row after an insert or a successful delete.
 */
#region Namespaces

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Transactions;

using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.Audit;
#endregion

namespace CalvaLin.Bll
{
    /// <summary>
    /// The DataObject attributes expose these static methods to design-time tools such as
    /// ObjectDataSource and mark the default select, update and delete.
    /// </summary>
    [DataObject]
    public static class ReplacementFromSupplierDetailManager
    {
        #region Object Data Source Methods
        /// <summary>
        /// Default select: empty criteria, no sort, and -1 paging values, so the full filtered list
        /// comes back.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ReplacementFromSupplierDetailCollection GetList()
        {
            var replacementfromsupplierdetailCriteria = new ReplacementFromSupplierDetailCriteria();
            return GetList(replacementfromsupplierdetailCriteria, string.Empty, -1, -1);
        }
        
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReplacementFromSupplierDetailCollection GetList(string sortExpression)
        {
            var replacementfromsupplierdetailCriteria = new ReplacementFromSupplierDetailCriteria();
            return GetList(replacementfromsupplierdetailCriteria, sortExpression, -1, -1);
        }
        
        /// <summary>
        /// Paging with no sort; pages follow the data layer's order.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReplacementFromSupplierDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            var replacementfromsupplierdetailCriteria = new ReplacementFromSupplierDetailCriteria();
            return GetList(replacementfromsupplierdetailCriteria, string.Empty, startRowIndex, maximumRows);
        }
        
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReplacementFromSupplierDetailCollection GetList(ReplacementFromSupplierDetailCriteria replacementfromsupplierdetailCriteria)
        {
            return GetList(replacementfromsupplierdetailCriteria, string.Empty, -1, -1);
        }
        
        /// <summary>
        /// The order is filter, then sort, then page, so the requested window is taken from the
        /// sorted list.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReplacementFromSupplierDetailCollection GetList(ReplacementFromSupplierDetailCriteria replacementfromsupplierdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            var replacementfromsupplierdetailCollection = CalvaLin.Dal.ReplacementFromSupplierDetailDB.GetList(replacementfromsupplierdetailCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
                replacementfromsupplierdetailCollection.Sort(new ReplacementFromSupplierDetailComparer(sortExpression));

            // Both conditions must hold. Example: start 10, size 5 returns the items at indexes 10
            // to 14 in a new collection; start -1 or size 0 returns the whole collection object.
            if ((startRowIndex >= 0) && (maximumRows > 0))
                return new ReplacementFromSupplierDetailCollection(replacementfromsupplierdetailCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            else
                return replacementfromsupplierdetailCollection;
        }
        
        /// <summary>
        /// Counts matches in the data layer, so a pager can show totals without GetList returning
        /// every row.
        /// </summary>
        public static int SelectCountForGetList(ReplacementFromSupplierDetailCriteria replacementfromsupplierdetailCriteria)
        {
            return ReplacementFromSupplierDetailDB.SelectCountForGetList(replacementfromsupplierdetailCriteria);
        }
        
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReplacementFromSupplierDetail GetItem(int id)
        {
            return CalvaLin.Dal.ReplacementFromSupplierDetailDB.GetItem(id);
        }
        
        /// <summary>
        /// Rejects invalid objects with InvalidSaveOperationException before any write. mId 0 marks
        /// an insert; non-zero marks an update.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ReplacementFromSupplierDetail myReplacementFromSupplierDetail)
        {
            if (!myReplacementFromSupplierDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid replacementfromsupplierdetail. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress keeps these writes out of any ambient transaction, so a caller's rollback
            // does not undo them.
            using (var scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The diff must be taken before the save, while GetItem still returns the stored
                // values.
                if (myReplacementFromSupplierDetail.mId != 0)
                    AuditUpdate(myReplacementFromSupplierDetail);

                int id = CalvaLin.Dal.ReplacementFromSupplierDetailDB.Save(myReplacementFromSupplierDetail);

                // The insert audit needs the returned id, and this test still sees 0 only because
                // mId is assigned afterwards.
                if (myReplacementFromSupplierDetail.mId == 0)
                    AuditInsert(myReplacementFromSupplierDetail, id);
                
                // Puts the stored key on the caller's object, e.g. 0 becomes the new id after an
                // insert.
                myReplacementFromSupplierDetail.mId = id;

                scope.Complete();

                return id;
            }
        }
        
        /// <summary>
        /// Returns the id if the data layer reports the delete, otherwise 0; the audit is written
        /// only on success.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ReplacementFromSupplierDetail myReplacementFromSupplierDetail)
        {
            if (CalvaLin.Dal.ReplacementFromSupplierDetailDB.Delete(myReplacementFromSupplierDetail.mId))
            {
                AuditDelete(myReplacementFromSupplierDetail);
                return myReplacementFromSupplierDetail.mId;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Audits the replacementfromsupplierdetail creation process.
        /// </summary>
        /// <param name="myReplacementFromSupplierDetail">The replacementfromsupplierdetail object</param>
        /// <param name="id">The Id of the replacementfromsupplierdetail</param>
        private static void AuditInsert(ReplacementFromSupplierDetail myReplacementFromSupplierDetail, int id)
        {
            // Insert audit row: user, table, new id, Insert action, with no field values.
            var myAudit = new BusinessEntities.Audit()
            {
                mUserId = myReplacementFromSupplierDetail.mUserId,
                mTableId = (Int16)enumAuditableTable.ReplacementFromSupplierDetail,
                mRowId = id,
                mActionId = (byte)enumAuditAction.Insert
            };
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Audits the replacementfromsupplierdetail deletion.
        /// </summary>
        /// <param name="myReplacementFromSupplierDetail">The replacementfromsupplierdetail object</param>
        private static void AuditDelete(ReplacementFromSupplierDetail myReplacementFromSupplierDetail)
        {
            // Uses the entity's mId as the row id, so that id must still be set when Delete is
            // called.
            var myAudit = new BusinessEntities.Audit()
            {
                mUserId = myReplacementFromSupplierDetail.mUserId,
                mTableId = (Int16)enumAuditableTable.ReplacementFromSupplierDetail,
                mRowId = myReplacementFromSupplierDetail.mId,
                mActionId = (byte)enumAuditAction.Delete
            };
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Audits the replacementfromsupplierdetail update process.
        /// </summary>
        /// <param name="myReplacementFromSupplierDetail">The replacementfromsupplierdetail object</param>
        private static void AuditUpdate(ReplacementFromSupplierDetail myReplacementFromSupplierDetail)
        {
            // The stored version is the before image for the diff.
            var old = ReplacementFromSupplierDetailManager.GetItem(myReplacementFromSupplierDetail.mId);
            // Returns per-field entries or null; each entry goes to AuditManager.AuditSave, and
            // null writes nothing.
            var auditCol = ReplacementFromSupplierDetailAudit.Audit(myReplacementFromSupplierDetail, old);

            if (auditCol != null)
            {
                foreach (var myAudit in auditCol)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }
        #endregion

        #region ReplacementFromSupplierDetailComparer
        private class ReplacementFromSupplierDetailComparer : IComparer<ReplacementFromSupplierDetail>
        {
            #region Private Fields
            private string _sortColumn;
            private bool _reverse = false;
            #endregion

            #region Constructor
            /// <summary>
            /// Null or empty becomes "field_name desc". A trailing " desc" in any case sets reverse
            /// and is stripped: "Reason DESC" gives column "Reason", reverse true.
            /// </summary>
            public ReplacementFromSupplierDetailComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                // Length - 5 drops exactly the five characters of " desc".
                if (_reverse)
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                else
                    _sortColumn = sortExpression;
            }
            #endregion

            #region IComparer<ReplacementFromSupplierDetail> Members
            /// <summary>
            /// Compares objects of type ReplacementFromSupplierDetail
            /// </summary>
            /// <param name="x">The first object.</param>
            /// <param name="y">The second object.</param>
            /// <returns>The comparison result.</returns>
            public int Compare(ReplacementFromSupplierDetail x, ReplacementFromSupplierDetail y)
            {
                int result = 0;
                // The column is uppercased, so "field" in any letter case matches.
                switch (_sortColumn.ToUpperInvariant())
                {

                    case "FIELD":
                        // Ordinal, case-insensitive comparison of the reasons; string.Compare
                        // ranks null before non-null.
                        result = string.Compare(x.mReason, y.mReason, StringComparison.OrdinalIgnoreCase);
                        break;
                    // Unlisted columns keep result at 0, so those items compare as equal.
                    default:
                        break;
                }

                // Descending flips the sign, e.g. -1 becomes 1; 0 stays 0.
                int c = 1;
                if (_reverse)
                {
                    c = -1;
                }

                return result * c;
            }
            #endregion
        }
        #endregion
    }
}
