/*
 * Business-layer access to work center records, built the same way as the warehouse manager and
 * exposed to data-binding controls through DataObject attributes. Lists are read from WorkCenterDB
 * by criteria, then sorted and paged in memory by the five-argument GetList that all overloads
 * call. Save validates, audits and writes the entity, relying on mId being 0 for new rows; Delete
 * audits only rows the database actually removed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Transactions;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Dal;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
    /// <summary>
    /// Summary description for WorkCenterManager.
    /// </summary>
    [DataObject]
    public static class WorkCenterManager
    {
        #region GetList Methods

        /// <summary>
        /// Default select method returning the unfiltered, unsorted, unpaged list.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static WorkCenterCollection GetList()
        {
            var workcenterCriteria = new WorkCenterCriteria();
            return GetList(workcenterCriteria, string.Empty, 
                -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static WorkCenterCollection GetList(string sortExpression)
        {
            var workcenterCriteria = new WorkCenterCriteria();
            return GetList(workcenterCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static WorkCenterCollection GetList(int startRowIndex, int maximumRows)
        {
            var workcenterCriteria = new WorkCenterCriteria();
            return GetList(workcenterCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static WorkCenterCollection GetList(WorkCenterCriteria workcenterCriteria)
        {
            return GetList(workcenterCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Criteria go to the database; the sort expression and paging values are applied
        /// afterwards to the full returned collection.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static WorkCenterCollection GetList(WorkCenterCriteria workcenterCriteria, string sortExpression, 
            int startRowIndex, int maximumRows)
        {
            var workcenters = WorkCenterDB.GetList(workcenterCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                // Sorting precedes paging so each page is a slice of the sorted order.
                workcenters.Sort(new WorkCenterComparer(sortExpression));
            }

            // A negative start or non-positive page size means no paging; start 0 with maximumRows
            // 25 returns the first 25 rows.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new WorkCenterCollection(
                    workcenters.Skip(startRowIndex).
                        Take(maximumRows).ToList());
            }

            return workcenters;
        }

        /// <summary>
        /// Total count for the same criteria, used alongside paged GetList calls; sort and paging
        /// do not affect it.
        /// </summary>
        public static int SelectCountForGetList(WorkCenterCriteria workcenterCriteria)
        {
            return WorkCenterDB.SelectCountForGetList(workcenterCriteria);
        }

        #endregion

        #region CRUD Methods

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static WorkCenter GetItem(int id)
        {

            var workcenter = WorkCenterDB.GetItem(id);
            return workcenter;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(WorkCenter myWorkCenter)
        {
            // Saving requires Validate() to return true first; otherwise an
            // InvalidSaveOperationException is thrown and nothing is written.
            if (myWorkCenter.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save an invalid workcenter. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress keeps these calls out of any ambient transaction, so Complete does not
            // enlist them in the caller's work.
            using (var transactionScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // Existing rows are audited before the write so GetItem still returns the old
                // values for comparison.
                if (myWorkCenter.mId != 0) AuditUpdate(myWorkCenter);
                var id = WorkCenterDB.Save(myWorkCenter);
                // New rows are audited after the write because only then is the generated id
                // known; mId is still the original 0 at this point.
                if (myWorkCenter.mId == 0) AuditInsert(myWorkCenter, id);
                myWorkCenter.mId = id;

                transactionScope.Complete();

                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(WorkCenter myWorkCenter)
        {
            // Returns the deleted id when WorkCenterDB reports success, else 0, and writes the
            // delete audit only on success.
            if (WorkCenterDB.Delete(myWorkCenter.mId))
            {
              
                AuditDelete(myWorkCenter);
                return myWorkCenter.mId;
            }

            return 0;
        }

        #endregion


        #region Audit Methods
        /// <summary>
        /// Audit entry for a new row: the entity's user, the work center table code, the new id and
        /// the insert action.
        /// </summary>
        private static void AuditInsert(WorkCenter myWorkCenter, int id)
        {
            var audit = new BusinessEntities.Audit();
            audit.mUserId = myWorkCenter.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.WorkCenter;
            audit.mRowId = id;
            audit.mActionId = (byte)Audit.enumAuditAction.Insert;
            AuditDB.Save(audit);
        }
        private static void AuditDelete(WorkCenter myWorkCenter)
        {
            var audit = new BusinessEntities.Audit();
            audit.mUserId = myWorkCenter.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.WorkCenter;
            audit.mRowId = myWorkCenter.mId;
            audit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(audit);
        }
        /// <summary>
        /// Compares the incoming entity with the stored one through the work center audit helper
        /// and saves each resulting entry through AuditManager.
        /// </summary>
        private static void AuditUpdate(WorkCenter myWorkCenter)
        {
            var oldWorkCenter = GetItem(myWorkCenter.mId);
            var auditCol = Audit.WorkCenterAudit.Audit(myWorkCenter, oldWorkCenter);
            if (auditCol != null)
            {
                foreach (BusinessEntities.Audit itemAudit in auditCol)
                {
                    AuditManager.AuditSave(false, itemAudit);
                }
            }
        }
        #endregion Audit Methods




        #region WorkCenterComparer Class

        /// <summary>
        /// Summary description for WorkCenterComparer.
        /// </summary>
        private class WorkCenterComparer : IComparer<WorkCenter>
        {
            /// <summary>
            /// Falls back to a default expression when empty; a case-insensitive " desc" suffix
            /// marks descending and is stripped by length, so "Code desc" becomes column "Code".
            /// </summary>
            public WorkCenterComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                _reverse =
                    sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                if (_reverse)
                {
                    _sortColumn = sortExpression.Substring(0, (sortExpression.Length - 5));
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(WorkCenter x, WorkCenter y)
            {
                int compareResult = 0;
                int direction = 1;

                // Descending order is expressed by multiplying the result by -1.
                if (_reverse)
                {
                    direction = -1;
                }


                return (compareResult * direction);
            }

            private string _sortColumn;

            private bool _reverse;
        }

        #endregion
    }
}
