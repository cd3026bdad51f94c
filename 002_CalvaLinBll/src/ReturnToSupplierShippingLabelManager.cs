/*
 * Provides the business-layer operations for return-to-supplier shipping label records, handing
 * storage to ReturnToSupplierShippingLabelDB. Every GetList overload funnels into one method that
 * loads all matching rows, sorts them and then pages in memory. Save and Delete write audit
 * entries around the data call: an update is audited by comparing against the stored row before it
 * is overwritten, an insert after the new id exists, and a delete only when the row was removed.
 * ReturnToSupplierManager.Save calls Save for each label, and calls Delete for each label of a
 * cancelled return.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Bll;
using CalvaLin.Validation;
using System.Collections;
using System.Transactions;
using System.ComponentModel;
using CalvaLin.Audit;


namespace CalvaLin.Bll
{ 
    /// <summary>
    /// Exposes the select, update and delete methods to data-source designers through the
    /// DataObject attributes.
    /// </summary>
    [DataObject]
    public static class ReturnToSupplierShippingLabelManager
    {



        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ReturnToSupplierShippingLabelCollection GetList()
        {
            var criteria = new ReturnToSupplierShippingLabelCriteria();
            return GetList(criteria, string.Empty, -1, -1);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierShippingLabelCollection GetList(string sortExpression)
        {
            var criteria = new ReturnToSupplierShippingLabelCriteria();
            return GetList(criteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Paging overload matching the start-row and maximum-rows parameters a paged data source
        /// passes; a negative start or a zero size returns all rows.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierShippingLabelCollection GetList(int startRowIndex, int maximumRows)
        {
            var criteria = new ReturnToSupplierShippingLabelCriteria();
            return GetList(criteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierShippingLabelCollection GetList(ReturnToSupplierShippingLabelCriteria returntosuppliershippinglabelCriteria)
        {
            return GetList(returntosuppliershippinglabelCriteria, string.Empty, -1, -1);
        }





        /// <summary>
        /// Sorting runs over the whole fetched list before Skip and Take, so each page follows the
        /// overall order. With the -1 defaults the loaded collection itself is returned.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierShippingLabelCollection GetList(ReturnToSupplierShippingLabelCriteria returntosuppliershippinglabelCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            ReturnToSupplierShippingLabelCollection returntosuppliershippinglabels = ReturnToSupplierShippingLabelDB.GetList(returntosuppliershippinglabelCriteria);
            if (!string.IsNullOrEmpty(sortExpression))
            {
                returntosuppliershippinglabels.Sort(new ReturnToSupplierShippingLabelComparer(sortExpression));
            }
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new ReturnToSupplierShippingLabelCollection(returntosuppliershippinglabels.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return returntosuppliershippinglabels;
        }

        /// <summary>
        /// Counts matching rows in the database, giving page totals to use alongside the paged
        /// GetList.
        /// </summary>
        public static int SelectCountForGetList(ReturnToSupplierShippingLabelCriteria returntosuppliershippinglabelCriteria)
        {
            return ReturnToSupplierShippingLabelDB.SelectCountForGetList(returntosuppliershippinglabelCriteria);

        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierShippingLabel GetItem(int id)
        {
            ReturnToSupplierShippingLabel myReturnToSupplierShippingLabel = ReturnToSupplierShippingLabelDB.GetItem(id);

            return myReturnToSupplierShippingLabel;
        }

        /// <summary>
        /// Validates, audits and stores one label, returning its id and writing it back to mId; an
        /// mId of 0 means an insert.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ReturnToSupplierShippingLabel myReturnToSupplierShippingLabel)
        {
            if (!myReturnToSupplierShippingLabel.Validate())
            {
                // Invalid input throws before any audit or database call is made.
                throw new InvalidSaveOperationException("Can't save an invalid returntosuppliershippinglabel. Please make sure Validate() returns true before you call Save.");
            }

            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {

                // The update audit must come before the save, because it compares against the row
                // that is still stored.
                if (!(myReturnToSupplierShippingLabel.mId == 0))
                   AuditUpdate(myReturnToSupplierShippingLabel);

                int id = ReturnToSupplierShippingLabelDB.Save(myReturnToSupplierShippingLabel);

                // mId is unchanged until after this check, so 0 still marks an insert, and the
                // audit uses the id returned by the save.
                if ((myReturnToSupplierShippingLabel.mId == 0))
                    AuditInsert(myReturnToSupplierShippingLabel, id);


                myReturnToSupplierShippingLabel.mId = id;

                scope.Complete();

                return id;
            }

        }



        /// <summary>
        /// Returns the deleted id, or 0 when the data layer reports no row removed. The audit entry
        /// is written only on success and uses mUserId, which ReturnToSupplierManager sets before
        /// calling.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ReturnToSupplierShippingLabel myReturnToSupplierShippingLabel)
        {
            if (ReturnToSupplierShippingLabelDB.Delete(myReturnToSupplierShippingLabel.mId))
            {
                AuditDelete(myReturnToSupplierShippingLabel);
                return myReturnToSupplierShippingLabel.mId;
            }

            return 0;


        }

        #region << Private Methods - Auditing >>
        /// <summary>
        /// Uses the id returned by the save, because the label's mId is still 0 at this point.
        /// </summary>
        private static void AuditInsert(ReturnToSupplierShippingLabel myReturnToSupplierShippingLabel, int id)
        {
            //Audit logs for Insert
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myReturnToSupplierShippingLabel.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.ReturnToSupplierShippingLabel;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(ReturnToSupplierShippingLabel myReturnToSupplierShippingLabel)
        {
            //Audit logs for Delete
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myReturnToSupplierShippingLabel.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.ReturnToSupplierShippingLabel;
            myAudit.mRowId = myReturnToSupplierShippingLabel.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Fetches the stored label and passes both versions to ReturnToSupplierShippingLabelAudit.
        /// Each returned entry is saved through AuditManager, and a null collection writes nothing.
        /// </summary>
        private static void AuditUpdate(ReturnToSupplierShippingLabel myReturnToSupplierShippingLabel)
        {

            ReturnToSupplierShippingLabel tmpReturnToSupplierShippingLabel = ReturnToSupplierShippingLabelManager.GetItem(myReturnToSupplierShippingLabel.mId);

            AuditCollection collAudit = ReturnToSupplierShippingLabelAudit.Audit(myReturnToSupplierShippingLabel, tmpReturnToSupplierShippingLabel);
            if (collAudit != null)
            {
                foreach (BusinessEntities.Audit audit in collAudit)
                {
                    CalvaLin.Bll.AuditManager.Save(audit);
                }
            }

        }
        #endregion

        #region "Comparer"

        /// <summary>
        /// Comparer used by the in-memory sort in GetList, where the expression is a column name
        /// with an optional trailing desc.
        /// </summary>
        private class ReturnToSupplierShippingLabelComparer : IComparer<ReturnToSupplierShippingLabel>
        {
            private string _sortColumn;
            private bool _reverse;

            public ReturnToSupplierShippingLabelComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                sortExpression = "field_name desc";
                }
                // For example, "Id desc" sets reverse and keeps "Id" by trimming the last five
                // characters, the space included; any letter case of desc matches.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }



            public int Compare(ReturnToSupplierShippingLabel x, ReturnToSupplierShippingLabel y)
            {
                int returnValue = 0;
                string column = _sortColumn.ToLowerInvariant();
                // A descending sort negates the comparison result.
                return returnValue * (_reverse ? -1 : 1);
            }
        }
        #endregion
    }
}
