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
    /// and save supplierCategory
    /// </summary>
	[DataObject]
    public static class SupplierCategoryManager
	{
        /// <summary>
        /// The method that gets called by the GridView.SelectMethod when
        /// the GridView is set to use declarative paging and sorting and
        /// data binding.
        /// Gets list of SupplierCategory given search criteria.
        /// This is the preferred version.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static SupplierCategoryCollection GetList()
        {
            SupplierCategoryCriteria oCriteria = new SupplierCategoryCriteria();
            // With no sort expression and -1 paging values, the full list is returned unsorted.
            return GetList(oCriteria, string.Empty, -1, -1);
        }


        /// <summary>
        /// The method that gets called by the GridView.
        /// Gets list of SupplierCategory.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCategoryCollection GetList(string sortExpression)
        {
            SupplierCategoryCriteria oCriteria = new SupplierCategoryCriteria();
            return GetList(oCriteria, sortExpression, -1, -1);
        }


        /// <summary>
        /// The method that gets called by the GridView.
        /// Gets list of SupplierCategory.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCategoryCollection GetList(int startRowIndex, 
            int maximumRows)
        {
            SupplierCategoryCriteria oCriteria = new SupplierCategoryCriteria();
            return GetList(oCriteria, string.Empty, startRowIndex, maximumRows);
        }


        /// <summary>
        /// The method that gets called by the GridView.
        /// Gets list of SupplierCategory given search criteria.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCategoryCollection GetList(
            SupplierCategoryCriteria supplierCategoryCriteria)
        {
            return GetList(supplierCategoryCriteria, string.Empty, -1, -1);

        }


        /// <summary>
        /// The method that gets called by the GridView.
        /// Gets list of SupplierCategory given search criteria,
        /// sorted and paged as requested.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCategoryCollection GetList(
            SupplierCategoryCriteria supplierCategoryCriteria, string sortExpression, int
            startRowIndex, int maximumRows)
        {
            // All matching categories are loaded, then sorted and paged in memory.
            SupplierCategoryCollection myCollection =
                SupplierCategoryDB.GetList(supplierCategoryCriteria);
            if (!string.IsNullOrEmpty(sortExpression))
            {
                myCollection.Sort(new SupplierCategoryComparer(sortExpression));
            }

            // For example, a start of 0 and a max of 25 returns the first 25 rows. Any negative
            // start or non-positive max returns the whole list.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new SupplierCategoryCollection(myCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return myCollection;
        }


        /// <summary>
        /// Selects count from database.
        /// </summary>
        public static int SelectCountForGetList(
            SupplierCategoryCriteria supplierCategoryCriteria)
        {
            return SupplierCategoryDB.SelectCountForGetList(supplierCategoryCriteria);
        }


        /// <summary>
        /// Gets SupplierCategory as per id property specified.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCategory GetItem(
            int id)
        {
            return SupplierCategoryDB.GetItem(id);
        }


        /// <summary>
        /// Saves SupplierCategory with its detail collection.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SupplierCategory mySupplierCategory)
        {
            // Only the category itself is validated here. Each detail line is validated in its own
            // Save, which throws on the first invalid line.
            if (!mySupplierCategory.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid meter. Please make sure Validate() returns true before you call Save.");
            }
            // The scope suppresses any ambient transaction, and the detail manager uses its own
            // suppressed scope, so detail lines are saved one by one. A failure partway through
            // leaves the earlier detail writes in place.
            using (TransactionScope myscope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // This must run before the category save, because it reads the stored category to
                // compare old values against new ones.
                if (mySupplierCategory.mId != 0)
                    AuditUpdate(mySupplierCategory);
                // The category is saved before its detail lines so that a new category has an id
                // the detail lines can reference.
                int id = SupplierCategoryDB.Save(mySupplierCategory);
                #region save Detail Collection
                if (mySupplierCategory.mSupplierCategoryDetailCollection != null)
                {
                    foreach (SupplierCategoryDetail mySupplierCategoryDetail in mySupplierCategory.mSupplierCategoryDetailCollection)
                    {
                        // Null entries in the detail collection are skipped instead of being
                        // saved.
                        if (mySupplierCategoryDetail == null)
                            continue;
                        // Every detail line is pointed at the saved category id, so lines added to
                        // a new category get the id that was just generated.
                        mySupplierCategoryDetail.mSupplierCategoryId = id;
                        mySupplierCategoryDetail.mUserFullName = mySupplierCategory.mUserFullName;
                        SupplierCategoryDetailManager.Save(mySupplierCategoryDetail);
                    }
                }
                if (mySupplierCategory.mDeletedSupplierCategoryDetailCollection != null)
                {
                    // Unlike the saved lines, entries here are not checked for null. Each one is
                    // deleted by its own id, and a failed delete returns 0 without stopping the
                    // loop.
                    foreach (SupplierCategoryDetail mySupplierCategoryDetail in mySupplierCategory.mDeletedSupplierCategoryDetailCollection)
                    {
                        mySupplierCategoryDetail.mUserFullName = mySupplierCategory.mUserFullName;
                        SupplierCategoryDetailManager.Delete(mySupplierCategoryDetail);
                    }
                }
                #endregion
                // mId is still the pre-save value here, so 0 means this was an insert. The insert
                // audit is written after the detail lines are saved.
                if (mySupplierCategory.mId == 0)
                    AuditInsert(mySupplierCategory, id);
                // Writing the id back means a later Save on the same object updates the row
                // instead of inserting another one.
                mySupplierCategory.mId = id;
                myscope.Complete();
                return id;
            }

            
        }


        /// <summary>
        /// Deletes Item.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SupplierCategory mySupplierCategory)
        {
            // Only the category row is deleted here. The category's detail lines are not deleted
            // by this method.
            if (SupplierCategoryDB.Delete(mySupplierCategory.mId))
            {
                AuditDelete(mySupplierCategory);
                return mySupplierCategory.mId;
            }
            else
                return 0;
        }
        

        /// <summary>
        /// Saves the Audit trail for SupplierCategory after an insert command.
        /// </summary>
        private static void AuditInsert(SupplierCategory mySupplierCategory, int id)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
            myAudit.mUserId = mySupplierCategory.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SupplierCategory;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            CalvaLin.Dal.AuditDB.Save(myAudit);
        }


        /// <summary>
        /// Saves the Audit trail for SupplierCategory after a delete command.
        /// </summary>
        private static void AuditDelete(SupplierCategory mySupplierCategory)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
            myAudit.mUserId = mySupplierCategory.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SupplierCategory;
            myAudit.mRowId = mySupplierCategory.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            CalvaLin.Dal.AuditDB.Save(myAudit);
        }
        
        /// <summary>
        /// Saves the Audit trail for SupplierCategory after an update command.
        /// </summary>
        private static void AuditUpdate(SupplierCategory mySupplierCategory)
        {
            // This reads the stored category before it is overwritten, so the audit can compare
            // old values against new ones.
            SupplierCategory myOldSupplierCategory = SupplierCategoryManager.GetItem(mySupplierCategory.mId);
            AuditCollection myCollection = CalvaLin.Audit.SupplierCategoryAudit.Audit(mySupplierCategory, myOldSupplierCategory);
            if (myCollection != null)
            {
                foreach (CalvaLin.BusinessEntities.Audit myAudit in myCollection)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }

        private class SupplierCategoryComparer : IComparer<SupplierCategory>
        {
            /// <summary>
            /// Saves the property to sort by
            /// </summary>
            private string _sortColumn;

            /// <summary>
            /// Indicates if we should reverse the sign of comparison
            /// </summary>
            private bool _reverse;

            public SupplierCategoryComparer(string sortExpression)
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
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            /// <summary>
            /// result is always 0, so every pair compares equal and the sort expression has no
            /// effect on the order.
            /// </summary>
            public int Compare(SupplierCategory x, SupplierCategory y)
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
