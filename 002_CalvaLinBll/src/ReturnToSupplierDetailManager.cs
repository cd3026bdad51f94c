/*
 * Offers list, single-item, save and delete operations for return-to-supplier detail records as a
 * data object for data-bound UI, with an audit trail for each change. The GetList overloads all
 * forward to the four-argument version, which fetches matching rows through the data layer and
 * sorts and pages them in memory. Save validates the record, diffs an existing record against its
 * stored row, writes it, and logs an insert audit for new rows. Delete logs a delete audit only
 * when the data layer reports success.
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
    public static partial class ReturnToSupplierDetailManager
    {
        #region Select Method
        /// <summary>
        /// Returns all rows matching a default criteria, with sorting and paging turned off by the
        /// empty string and -1 values.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ReturnToSupplierDetailCollection GetList()
        {
            ReturnToSupplierDetailCriteria returntosupplierdetailCriteria = new ReturnToSupplierDetailCriteria();

            return ReturnToSupplierDetailManager.GetList(returntosupplierdetailCriteria, string.Empty, -1, -1);
        }


        /// <summary>
        /// Sorts the full default result by the given expression without paging.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierDetailCollection GetList(string sortExpression)
        {
            ReturnToSupplierDetailCriteria returntosupplierdetailCriteria = new ReturnToSupplierDetailCriteria();

            return ReturnToSupplierDetailManager.GetList(returntosupplierdetailCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierDetailCollection GetList(
                                    int startRowIndex,
                                    int maximumRows)
        {
            ReturnToSupplierDetailCriteria returntosupplierdetailCriteria = new ReturnToSupplierDetailCriteria();

            return ReturnToSupplierDetailManager.GetList(returntosupplierdetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierDetailCollection GetList(ReturnToSupplierDetailCriteria returntosupplierdetailCriteria)
        {
            return ReturnToSupplierDetailManager.GetList(returntosupplierdetailCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// The full matching set is fetched first. Paging applies only when startRowIndex is at
        /// least 0 and maximumRows is above 0; for example, 0 and 50 return the first 50 sorted
        /// rows in a new collection, while -1 returns the fetched collection itself.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierDetailCollection GetList(ReturnToSupplierDetailCriteria returntosupplierdetailCriteria,
                                                 string sortExpression,
                                                 int startRowIndex,
                                                 int maximumRows)
        {
            ReturnToSupplierDetailCollection returntosupplierdetailCollection = ReturnToSupplierDetailDB.GetList(returntosupplierdetailCriteria);
            // A null or empty expression keeps data-layer order.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                returntosupplierdetailCollection.Sort(new ReturnToSupplierDetailComparer(sortExpression));
            }

            // Paging
            if (startRowIndex >= 0 && maximumRows > 0)
            { return new ReturnToSupplierDetailCollection(returntosupplierdetailCollection.Skip(startRowIndex).Take(maximumRows).ToList()); }
            else
                return returntosupplierdetailCollection;
        }

        /// <summary>
        /// Gives a pager the total number of matching rows, since a paged GetList returns only one
        /// page.
        /// </summary>
        public static int SelectCountForGetList(ReturnToSupplierDetailCriteria returntosupplierdetailCriteria)
        {
            return ReturnToSupplierDetailDB.SelectCountForGetList((ReturnToSupplierDetail)returntosupplierdetailCriteria);
        }
        #endregion

        #region Select Single Item Method
        /// <summary>
        /// Also used by AuditUpdate to read the stored row for comparison.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierDetail GetItem(int id)
        {
            ReturnToSupplierDetail myReturnToSupplierDetail = ReturnToSupplierDetailDB.GetItem(id);
            return myReturnToSupplierDetail;
        }
        #endregion

        #region Update Method
        /// <summary>
        /// Throws InvalidSaveOperationException before any write if Validate returns false;
        /// otherwise returns the row id and stores it in mId.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ReturnToSupplierDetail myReturnToSupplierDetail)
        {
            if (!myReturnToSupplierDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid returntosupplierdetail. Please make sure Validate() returns true before you call Save.");
            }

            using (TransactionScope _myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The audit runs before the write because the diff needs the stored values that
                // the save is about to replace; a new record with mId 0 has none.
                if (myReturnToSupplierDetail.mId != 0)
                    AuditUpdate(myReturnToSupplierDetail);
                int id = ReturnToSupplierDetailDB.Save(myReturnToSupplierDetail);


                // For a new record mId is still 0 here, since it is set only on the next line, so
                // the insert audit uses the id returned by the save.
                if (myReturnToSupplierDetail.mId == 0)
                    AuditInsert(myReturnToSupplierDetail, id);
                myReturnToSupplierDetail.mId = id;
                _myTransactionScope.Complete();
                return id;
            }
        }
        #endregion

        #region Delete Data
        /// <summary>
        /// Returns the record's id if the data layer deletes it and 0 otherwise; only a successful
        /// delete is audited.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ReturnToSupplierDetail myReturnToSupplierDetail)
        {
            if (ReturnToSupplierDetailDB.Delete(myReturnToSupplierDetail.mId))
            {
                AuditDelete(myReturnToSupplierDetail);
                return myReturnToSupplierDetail.mId;
            }
            else
                return 0;
        }
        #endregion

        #region Audit
        /// <summary>
        /// Logs one insert action for the new row, attributed to the record's user.
        /// </summary>
        private static void AuditInsert(ReturnToSupplierDetail myReturnToSupplierDetail, int id)
        {
            BusinessEntities.Audit audit = new BusinessEntities.Audit();
            audit.mUserId = myReturnToSupplierDetail.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ReturnToSupplierDetail;
            audit.mRowId = id;
            audit.mActionId = (byte)Audit.enumAuditAction.Insert;
            AuditDB.Save(audit);
        }

        /// <summary>
        /// Logs a delete action for the record's id under its user.
        /// </summary>
        private static void AuditDelete(ReturnToSupplierDetail myReturnToSupplierDetail)
        {
            BusinessEntities.Audit audit = new BusinessEntities.Audit();
            audit.mUserId = myReturnToSupplierDetail.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ReturnToSupplierDetail;
            audit.mRowId = myReturnToSupplierDetail.mId;
            audit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(audit);
        }

        /// <summary>
        /// Saves each change entry produced by comparing the record with its stored row, through
        /// AuditManager.Save; a null result saves nothing.
        /// </summary>
        private static void AuditUpdate(ReturnToSupplierDetail myReturnToSupplierDetail)
        {
            ReturnToSupplierDetail dbReturnToSupplierDetail = GetItem(myReturnToSupplierDetail.mId);
            AuditCollection audits = Audit.ReturnToSupplierDetailAudit.Audit(myReturnToSupplierDetail, dbReturnToSupplierDetail);
            if (audits != null)
            {
                foreach (BusinessEntities.Audit audit in audits)
                {
                    AuditManager.Save(audit);
                }
            }
        }
        #endregion
    }
}
