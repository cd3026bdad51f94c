using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using System.Transactions;

namespace CalvaLin.Bll
{
    /// <summary>
    /// This is a Business Logic Layer class for the ProductGrouping business object.
    /// Its shared methods perform CRUD operations on the ProductGrouping business object  (functions include : 
    /// GetList, GetItem, Save, Delete)
    /// </summary>
    [DataObject]
    public static class ProductGroupingManager
    {
        /// <summary>
        /// Gets a ProductGroupingCollection based on all records in the database.
        /// </summary>
        /// <returns>A ProductGroupingCollection based on all records in the database.</returns>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ProductGroupingCollection GetList()
        {
            // Empty criteria with no sort and -1 paging returns every record in database order.
            ProductGroupingCriteria productgroupingCriteria = new ProductGroupingCriteria();
            return GetList(productgroupingCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Gets a ProductGroupingCollection based on all records in the database as specified by a sort expression.
        /// </summary>
        /// <param name="sortExpression">The sort exrpession to sort by.</param>
        /// <returns>A ProductGroupingCollection based on all records in the database as specified by a sort expression</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProductGroupingCollection GetList(string sortExpression)
        {
            ProductGroupingCriteria productgroupingCriteria = new ProductGroupingCriteria();
            return GetList(productgroupingCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Gets a ProductGroupingCollection based on all records in the database as specified by a start row index and a maximum number of rows.
        /// </summary>
        /// <param name="startRowIndex">The zero-based index of the first row.</param>
        /// <param name="maximumRows">The maximum number of rows.</param>
        /// <returns>
        /// A ProductGroupingCollection based on all records in the database as specified by a start row index and a maximum number of rows.
        /// </returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProductGroupingCollection GetList(int startRowIndex, int maximumRows)
        {
            ProductGroupingCriteria productgroupingCriteria = new ProductGroupingCriteria();
            return GetList(productgroupingCriteria, string.Empty, startRowIndex, maximumRows);
        }

        /// <summary>
        /// Gets a ProductGroupingCollection based on a ProductGroupingCriteria.
        /// </summary>
        /// <param name="productgroupingCriteria">The productgrouping criteria.</param>
        /// <returns>A ProductGroupingCollection based on a ProductGroupingCriteria</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProductGroupingCollection GetList(ProductGroupingCriteria productgroupingCriteria)
        {
            return GetList(productgroupingCriteria, string.Empty, -1, -1);
        }


        /// <summary>
        /// Gets a ProductGroupingCollection based on a ProductGroupingCriteria, sort expression, a start row index and a maximum number of rows.
        /// </summary>
        /// <param name="productgroupingCriteria">The productgrouping criteria.</param>
        /// <param name="sortExpression">The sort expression.</param>
        /// <param name="startRowIndex">The zero-based index of the first row.</param>
        /// <param name="maximumRows">The maximum number of rows.</param>
        /// <returns>
        /// A ProductGroupingCollection based on a ProductGroupingCriteria, sort expression, a start row index and a maximum number of rows.
        /// </returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProductGroupingCollection GetList(ProductGroupingCriteria productgroupingCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // All matching rows are loaded first, then sorted and paged in memory.
            ProductGroupingCollection ProductGroupingCollection = ProductGroupingDB.GetList(productgroupingCriteria);

            // Sorting runs before paging, so each page is a slice of the sorted list.
            if (!string.IsNullOrEmpty(sortExpression)) ProductGroupingCollection.Sort(new ProductGroupingComparer(sortExpression));
            // Paging applies only when start is at least 0 and maximum is above 0. For example,
            // start 10 and maximum 5 gives items 10 to 14, and otherwise the whole list is
            // returned. A start past the end gives an empty collection.
            if (startRowIndex >= 0 && maximumRows > 0) return new ProductGroupingCollection(ProductGroupingCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            return ProductGroupingCollection;
        }

        // return the total number of records based on a productgroupingCriteria.
        public static int SelectCountForGetList(ProductGroupingCriteria productgroupingCriteria)
        {
            // The count uses the same criteria as GetList, so a pager can size itself without
            // loading the rows.
            return ProductGroupingDB.SelectCountForGetList(productgroupingCriteria);
        }

        /// <summary>
        /// Gets a ProductGrouping based on its id.
        /// </summary>
        /// <param name="id">The id of the ProductGrouping.</param>
        /// <returns>A ProductGrouping.</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProductGrouping GetItem(int id)
        {
            // Returns whatever the data layer gives for an id that does not exist, and AuditUpdate
            // uses that result without checking it.
            ProductGrouping myProductGrouping = ProductGroupingDB.GetItem(id);
            return myProductGrouping;
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ProductGrouping myProductGrouping)
        {
            // Validation runs before any database or audit work, so invalid input writes nothing.
            if (!myProductGrouping.Validate())
                throw new InvalidSaveOperationException("Can't save an invalid productgrouping. Please make sure Validate() returns true before you call Save.");

            // Suppress keeps these calls out of any ambient transaction, so the save and its audit
            // entries each commit on their own.
            using (TransactionScope myScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The update audit must run before the save, while the database still holds the
                // old values to compare against.
                if (myProductGrouping.mId != 0) AuditUpdate(myProductGrouping);
                int returnValue = ProductGroupingDB.Save(myProductGrouping);
                // mId is not reassigned until the next line, so this runs only for inserts,
                // recorded under the new id.
                if (myProductGrouping.mId == 0) AuditInsert(myProductGrouping, returnValue);
                // The caller's object takes the saved id, so a repeat Save is treated as an
                // update.
                myProductGrouping.mId = returnValue;
                myScope.Complete();

                return returnValue;
            } 
        }


        /// <summary>
        /// Deletes this instance.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ProductGrouping myProductGrouping)
        {
            // The delete is audited only on reported success. The method returns the id, or 0 when
            // nothing was deleted.
            if (ProductGroupingDB.Delete(myProductGrouping.mId))
            {
                AuditDelete(myProductGrouping);

                return myProductGrouping.mId;
            }
            return 0;
        }

        /// <summary>
        /// The id is passed separately because mId is still 0 when an insert is audited.
        /// </summary>
        private static void AuditInsert(ProductGrouping myProductGrouping, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myProductGrouping.mUserId;
            myAudit.mTableId = (short)Audit.enumAuditableTable.ProductGrouping;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)Audit.enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }
        private static void AuditDelete(ProductGrouping myProductGrouping)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myProductGrouping.mUserId;
            myAudit.mTableId = (short)Audit.enumAuditableTable.ProductGrouping;
            myAudit.mRowId = myProductGrouping.mId;
            myAudit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(ProductGrouping myProductGrouping)
        {
            // Loads the stored row before the save overwrites it, giving the audit its old values.
            ProductGrouping currentProductGrouping = ProductGroupingManager.GetItem(myProductGrouping.mId);
            AuditCollection myAuditCollection = CalvaLin.Audit.ProductGroupingAudit.Audit(myProductGrouping, currentProductGrouping);
            if (myAuditCollection != null)
            {
                foreach (BusinessEntities.Audit item in myAuditCollection)
                {
                    // Unlike the other managers, this one saves each audit entry through
                    // AuditSave, with false as its first argument.
                    AuditManager.AuditSave(false, item);
                }
            }
        }

        /// <summary>
        /// An IComparer implementation to sort a collection of ProductGrouping.
        /// </summary>
        private class ProductGroupingComparer : IComparer<ProductGrouping>
        {
            private string _sortColumn;
            private bool _reverse;

            public ProductGroupingComparer(string sortExpression)
            {
                // An empty expression falls back to "field_name desc".
                if (string.IsNullOrEmpty(sortExpression)) sortExpression = "field_name desc";
                // The " desc" suffix is matched case-insensitively and cut off to leave the column
                // name. For example, "Code desc" gives column "Code" in descending order.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                {
                    // The value 5 is the length of " desc", including the leading space.
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(ProductGrouping x, ProductGrouping y)
            {
                int returnValue = 0;

                // The multiplier flips the sign of the result for descending order, so 1 becomes
                // -1, while 0 stays 0.
                int defaultReverse = 1;
                if (_reverse)
                {
                    defaultReverse = -1;
                }

                return returnValue * defaultReverse;
            }
        }
    }
}
