using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Transactions;
using Vellaza.Qasa.BusinessEntities;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using CalvaLin.Dal;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
    /// <summary>
    /// Public static class that other forms and classes call to get
    /// and save supplierCategoryDetail
    /// </summary>
	[DataObject]
    public static class SupplierCategoryDetailManager
	{
        /// <summary>
        /// The method that gets called by the GridView.SelectMethod when
        /// the GridView is set to use declarative paging and sorting and
        /// data binding.
        /// Gets list of SupplierCategoryDetail given search criteria.
        /// This is the preferred version.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static SupplierCategoryDetailCollection GetList()
        {
            SupplierCategoryDetailCriteria oCriteria = new SupplierCategoryDetailCriteria();
            // An empty sort expression and -1 paging values return the full list from the data
            // layer, with no sorting or paging.
            return GetList(oCriteria, string.Empty, -1, -1);
        }


        /// <summary>
        /// The method that gets called by the GridView.
        /// Gets list of SupplierCategoryDetail.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCategoryDetailCollection GetList(string sortExpression)
        {
            SupplierCategoryDetailCriteria oCriteria = new SupplierCategoryDetailCriteria();
            return GetList(oCriteria, sortExpression, -1, -1);
        }


        /// <summary>
        /// The method that gets called by the GridView.
        /// Gets list of SupplierCategoryDetail.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCategoryDetailCollection GetList(int startRowIndex, 
            int maximumRows)
        {
            SupplierCategoryDetailCriteria oCriteria = new SupplierCategoryDetailCriteria();
            return GetList(oCriteria, string.Empty, startRowIndex, maximumRows);
        }


        /// <summary>
        /// The method that gets called by the GridView.
        /// Gets list of SupplierCategoryDetail given search criteria.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCategoryDetailCollection GetList(
            SupplierCategoryDetailCriteria supplierCategoryDetailCriteria)
        {
            return GetList(supplierCategoryDetailCriteria, string.Empty, -1, -1);

        }


        /// <summary>
        /// The method that gets called by the GridView.
        /// Gets list of SupplierCategoryDetail given search criteria,
        /// sorted and paged as requested.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCategoryDetailCollection GetList(
            SupplierCategoryDetailCriteria supplierCategoryDetailCriteria, string sortExpression, int
            startRowIndex, int maximumRows)
        {
            // The full result set is loaded first, then sorted and paged in memory.
            SupplierCategoryDetailCollection myCollection =
                SupplierCategoryDetailDB.GetList(supplierCategoryDetailCriteria);
            if (!string.IsNullOrEmpty(sortExpression))
            {
                myCollection.Sort(new SupplierCategoryDetailComparer(sortExpression));
            }

            // For example, a start of 10 and a max of 5 returns rows 10 to 14. A negative start or
            // a non-positive max returns everything.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new SupplierCategoryDetailCollection(myCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return myCollection;
        }


        /// <summary>
        /// Selects count from database.
        /// </summary>
        public static int SelectCountForGetList(
            SupplierCategoryDetailCriteria supplierCategoryDetailCriteria)
        {
            // This count uses only the criteria and is not affected by sorting or paging.
            return SupplierCategoryDetailDB.SelectCountForGetList(supplierCategoryDetailCriteria);
        }


        /// <summary>
        /// Gets SupplierCategoryDetail as per id property specified.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCategoryDetail GetItem(
            int id)
        {
            return SupplierCategoryDetailDB.GetItem(id);
        }


        /// <summary>
        /// Saves SupplierCategoryDetail.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SupplierCategoryDetail mySupplierCategoryDetail)
        {
            // This throws before the transaction scope opens, so an invalid detail line writes
            // nothing.
            if (!mySupplierCategoryDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid meter. Please make sure Validate() returns true before you call Save.");
            }
            // Suppress keeps this save out of any ambient transaction, including when it is called
            // from SupplierCategoryManager.Save, so each detail line is written independently.
            using (TransactionScope myscope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // This must run before the save, since it reads the stored row to compare it with
                // the incoming values.
                if (mySupplierCategoryDetail.mId != 0)
                    AuditUpdate(mySupplierCategoryDetail);
                int id = SupplierCategoryDetailDB.Save(mySupplierCategoryDetail);
                // mId still holds its pre-save value, so 0 identifies an insert.
                if (mySupplierCategoryDetail.mId == 0)
                    AuditInsert(mySupplierCategoryDetail, id);
                // The returned id is stored back on the item, so saving it again performs an
                // update.
                mySupplierCategoryDetail.mId = id;
                myscope.Complete();
                return id;
            }

            
        }


        /// <summary>
        /// Deletes Item.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SupplierCategoryDetail mySupplierCategoryDetail)
        {
            // A delete that reports failure writes no audit row and returns 0.
            if (SupplierCategoryDetailDB.Delete(mySupplierCategoryDetail.mId))
            {
                AuditDelete(mySupplierCategoryDetail);
                return mySupplierCategoryDetail.mId;
            }
            else
                return 0;
        }
        

        /// <summary>
        /// Saves the Audit trail for SupplierCategoryDetail after an insert command.
        /// </summary>
        private static void AuditInsert(SupplierCategoryDetail mySupplierCategoryDetail, int id)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
            myAudit.mUserId = mySupplierCategoryDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SupplierCategoryDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            CalvaLin.Dal.AuditDB.Save(myAudit);
        }


        /// <summary>
        /// Saves the Audit trail for SupplierCategoryDetail after a delete command.
        /// </summary>
        private static void AuditDelete(SupplierCategoryDetail mySupplierCategoryDetail)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
            myAudit.mUserId = mySupplierCategoryDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SupplierCategoryDetail;
            myAudit.mRowId = mySupplierCategoryDetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            CalvaLin.Dal.AuditDB.Save(myAudit);
        }
        
        /// <summary>
        /// Saves the Audit trail for SupplierCategoryDetail after an update command.
        /// </summary>
        private static void AuditUpdate(SupplierCategoryDetail mySupplierCategoryDetail)
        {
            // This loads the stored version by id so the audit can compare it with the new values
            // before they overwrite it.
            SupplierCategoryDetail myOldSupplierCategoryDetail = SupplierCategoryDetailManager.GetItem(mySupplierCategoryDetail.mId);
            AuditCollection myCollection = CalvaLin.Audit.SupplierCategoryDetailAudit.Audit(mySupplierCategoryDetail, myOldSupplierCategoryDetail);
            if (myCollection != null)
            {
                foreach (CalvaLin.BusinessEntities.Audit myAudit in myCollection)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }

        private class SupplierCategoryDetailComparer : IComparer<SupplierCategoryDetail>
        {
            /// <summary>
            /// Saves the property to sort by
            /// </summary>
            private string _sortColumn;

            /// <summary>
            /// Indicates if we should reverse the sign of comparison
            /// </summary>
            private bool _reverse;

            public SupplierCategoryDetailComparer(string sortExpression)
            {
                // Containing page did not specifically tell us which way to
                // sort, so use what we got in sortExpression
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // Descending flag is set if sortExpression ends in " desc"
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                // Remove flag from column name to get sort column
                if (_reverse)
                {
                    // This removes the 5-character " desc" suffix, so "Name desc" becomes "Name".
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            /// <summary>
            /// Every pair compares equal, so sorting with this comparer gives no defined order
            /// whatever the sort expression.
            /// </summary>
            public int Compare(SupplierCategoryDetail x, SupplierCategoryDetail y)
            {
                int result = 0;

                int multiplier = 1;
                if (_reverse)
                {
                    multiplier = -1;
                }
                return result * multiplier;
            }
        }
    }
}
