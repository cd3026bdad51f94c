/*
 * Provides list, single-item, save and delete operations for replacement-from-supplier records,
 * exposed as a data object so data-bound UI can call them, and writes an audit trail for each
 * change. Every GetList overload forwards to the four-argument version, which loads matching rows
 * through the data layer and then sorts and pages them in memory. Save validates the record and
 * writes the row. It then saves its detail lines and deletes the detail lines queued for removal,
 * passing the parent id and user id down to each. Audit helpers record inserts, deletes and
 * field-level update differences against the stored row.
 */
using System;
using System.Linq;
using System.Transactions;
using System.ComponentModel;

using Vellaza.Qasa.BusinessEntities;

using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
    [DataObject]
    public static partial class ReplacementFromSupplierManager
    {
        #region Select Method
        /// <summary>
        /// Loads every row matching a default criteria; the empty sort expression and -1 paging
        /// values turn both sorting and paging off.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ReplacementFromSupplierCollection GetList()
        {
            ReplacementFromSupplierCriteria replacementfromsupplierCriteria = new ReplacementFromSupplierCriteria();

            return ReplacementFromSupplierManager.GetList(replacementfromsupplierCriteria, string.Empty, -1, -1);
        }


        /// <summary>
        /// Sorts the full default result by the given expression without paging.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReplacementFromSupplierCollection GetList(string sortExpression)
        {
            ReplacementFromSupplierCriteria replacementfromsupplierCriteria = new ReplacementFromSupplierCriteria();

            return ReplacementFromSupplierManager.GetList(replacementfromsupplierCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Pages over all rows in data-layer order; for example, startRowIndex 0 with maximumRows
        /// 25 returns the first 25 rows.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReplacementFromSupplierCollection GetList(
                                    int startRowIndex,
                                    int maximumRows)
        {
            ReplacementFromSupplierCriteria replacementfromsupplierCriteria = new ReplacementFromSupplierCriteria();

            return ReplacementFromSupplierManager.GetList(replacementfromsupplierCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReplacementFromSupplierCollection GetList(ReplacementFromSupplierCriteria replacementfromsupplierCriteria)
        {
            return ReplacementFromSupplierManager.GetList(replacementfromsupplierCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReplacementFromSupplierCollection GetList(ReplacementFromSupplierCriteria replacementfromsupplierCriteria,
                                                 string sortExpression,
                                                 int startRowIndex,
                                                 int maximumRows)
        {
            // The whole matching set is fetched before sorting and paging. Paging applies only
            // when startRowIndex is at least 0 and maximumRows is above 0, and it runs after
            // sorting. For example, 20 and 10 yield items 20 to 29 of the sorted list in a new
            // collection, while -1 returns the fetched collection itself.
            ReplacementFromSupplierCollection replacementfromsupplierCollection = ReplacementFromSupplierDB.GetList(replacementfromsupplierCriteria);
            // A null or empty expression keeps data-layer order; otherwise the nested comparer
            // decides the order.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                replacementfromsupplierCollection.Sort(new ReplacementFromSupplierComparer(sortExpression));
            }

            // Paging
            if (startRowIndex >= 0 && maximumRows > 0)
            { return new ReplacementFromSupplierCollection(replacementfromsupplierCollection.Skip(startRowIndex).Take(maximumRows).ToList()); }
            else
                return replacementfromsupplierCollection;
        }

        /// <summary>
        /// Counts rows through the data layer with the same criteria, giving a pager the total that
        /// a paged GetList result does not carry.
        /// </summary>
        public static int SelectCountForGetList(ReplacementFromSupplierCriteria replacementfromsupplierCriteria)
        {
            return ReplacementFromSupplierDB.SelectCountForGetList(replacementfromsupplierCriteria);
        }
        #endregion

        #region Select Single Item Method
        /// <summary>
        /// Returns whatever the data layer yields for the id; AuditUpdate also uses this method to
        /// read the stored version before an update.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReplacementFromSupplier GetItem(int id)
        {
            ReplacementFromSupplier myReplacementFromSupplier = ReplacementFromSupplierDB.GetItem(id);
            return myReplacementFromSupplier;
        }
        #endregion

        #region Update Method
        /// <summary>
        /// Returns the row id, new or existing, and writes it back to mId. Throws
        /// InvalidSaveOperationException before any write when Validate returns false.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ReplacementFromSupplier myReplacementFromSupplier)
        {
            if (!myReplacementFromSupplier.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid replacementfromsupplier. Please make sure Validate() returns true before you call Save.");
            }

            using (TransactionScope _myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The audit diff runs before the row is written, because it compares the incoming
                // values with the stored row that GetItem still returns at this point; mId 0 marks
                // a new record, which has nothing to compare against.
                if (myReplacementFromSupplier.mId != 0)
                    AuditUpdate(myReplacementFromSupplier);
                int id = ReplacementFromSupplierDB.Save(myReplacementFromSupplier);

                //ReplacementFromSupplierDetail
                if (myReplacementFromSupplier.mReplacementFromSupplierDetailCollection != null)
                {
                    // Each detail line gets the parent id, which for a new parent is known only
                    // after the save above, and the parent's user id so the detail's own audit
                    // entries name the same user.
                    foreach (ReplacementFromSupplierDetail childReplacementFromSupplierDetail in myReplacementFromSupplier.mReplacementFromSupplierDetailCollection)
                    {
                        childReplacementFromSupplierDetail.mReplacementFromSupplierId = id;
                        childReplacementFromSupplierDetail.mUserId = myReplacementFromSupplier.mUserId;
                        ReplacementFromSupplierDetailManager.Save(childReplacementFromSupplierDetail);
                    }
                }

                //Deleted ReplacementFromSupplierDetail
                if (myReplacementFromSupplier.mDeletedReplacementFromSupplierDetailCollection != null)
                {
                    // Removed lines are deleted after the current lines are saved, each stamped
                    // with the parent's user id for its delete audit.
                    foreach (ReplacementFromSupplierDetail childReplacementFromSupplierDetail in myReplacementFromSupplier.mDeletedReplacementFromSupplierDetailCollection)
                    {
                        childReplacementFromSupplierDetail.mUserId = myReplacementFromSupplier.mUserId;
                        ReplacementFromSupplierDetailManager.Delete(childReplacementFromSupplierDetail);
                    }
                }

                // For a new record mId is still 0 here, because it is overwritten only on the next
                // line, so the insert audit is written once, with the id returned by the save.
                if (myReplacementFromSupplier.mId == 0)
                    AuditInsert(myReplacementFromSupplier, id);
                myReplacementFromSupplier.mId = id;
                _myTransactionScope.Complete();
                return id;
            }
        }
        #endregion

        #region Delete Data
        /// <summary>
        /// Returns the deleted id when the data layer reports success and 0 otherwise; the delete
        /// audit is written only on success.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ReplacementFromSupplier myReplacementFromSupplier)
        {
            if (ReplacementFromSupplierDB.Delete(myReplacementFromSupplier.mId))
            {
                AuditDelete(myReplacementFromSupplier);
                return myReplacementFromSupplier.mId;
            }
            else
                return 0;
        }
        #endregion

        #region Audit
        /// <summary>
        /// Records a single insert action for the new row id, attributed to the record's user.
        /// </summary>
        private static void AuditInsert(ReplacementFromSupplier myReplacementFromSupplier, int id)
        {
            BusinessEntities.Audit audit = new BusinessEntities.Audit();
            audit.mUserId = myReplacementFromSupplier.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ReplacementFromSupplier;
            audit.mRowId = id;
            audit.mActionId = (byte)Audit.enumAuditAction.Insert;
            AuditDB.Save(audit);
        }

        /// <summary>
        /// Records a delete action against the record's own id and user.
        /// </summary>
        private static void AuditDelete(ReplacementFromSupplier myReplacementFromSupplier)
        {
            BusinessEntities.Audit audit = new BusinessEntities.Audit();
            audit.mUserId = myReplacementFromSupplier.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ReplacementFromSupplier;
            audit.mRowId = myReplacementFromSupplier.mId;
            audit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(audit);
        }

        /// <summary>
        /// Compares the in-memory record with the stored row and saves each resulting change entry
        /// through AuditManager.AuditSave; a null collection means nothing is saved.
        /// </summary>
        private static void AuditUpdate(ReplacementFromSupplier myReplacementFromSupplier)
        {
            ReplacementFromSupplier dbReplacementFromSupplier = GetItem(myReplacementFromSupplier.mId);
            AuditCollection audits = Audit.ReplacementFromSupplierAudit.Audit(myReplacementFromSupplier, dbReplacementFromSupplier);
            if (audits != null)
            {
                foreach (BusinessEntities.Audit audit in audits)
                {
                    AuditManager.AuditSave(false, audit);
                }
            }
        }
        #endregion
    }
}
