/*
 * Gives the business layer its access to product locations. The list overloads all end in one
 * method, which reads every matching row through ProductLocationDB and then sorts and pages the
 * result in memory. GetItem and SelectCountForGetList forward directly to the data class. Save
 * validates the entity and then, inside a suppressed transaction scope, audits an update before
 * writing or audits an insert after writing. Delete writes an audit row only when the data class
 * confirms the delete. The DataObject attributes mark the default select, update and delete
 * methods for data-source binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Transactions;
using Vellaza.Qasa.Bll;
using Vellaza.Qasa.BusinessEntities;
using Vellaza.Qasa.Utilities;
using Vellaza.Qasa.Utilities.String;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
    /// <summary>
    /// ProductLocationManager - Methods to work with SQL server
    /// </summary>
    [DataObject]
    public static class ProductLocationManager
    {
        #region Public Methods

        /// <select cref="ProductLocationManager.GetList(ProductLocationCriteria,string, int, int)" />
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ProductLocationCollection GetList()
        {
            // The convenience overloads supply an empty criteria object, an empty sort, or -1
            // paging values as needed, so every list request runs through the four-argument
            // GetList.
            ProductLocationCriteria productlocationCriteria = new ProductLocationCriteria();
            return GetList(productlocationCriteria, string.Empty, -1, -1);
        }

        /// <select cref="ProductLocationManager.GetList(ProductLocationCriteria,string, int, int)" />
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProductLocationCollection GetList(string sortExpression)
        {
            ProductLocationCriteria productlocationCriteria = new ProductLocationCriteria();
            return GetList(productlocationCriteria, sortExpression, -1, -1);
        }

        /// <select cref="ProductLocationManager.GetList(ProductLocationCriteria,string, int, int)" />
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProductLocationCollection GetList(int startRowIndex, int maximumRows)
        {
            ProductLocationCriteria productlocationCriteria = new ProductLocationCriteria();
            return GetList(productlocationCriteria, string.Empty, startRowIndex, maximumRows);
        }

        /// <select cref="ProductLocationManager.GetList(ProductLocationCriteria,string, int, int)" />
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProductLocationCollection GetList(ProductLocationCriteria productlocationCriteria)
        {
            return GetList(productlocationCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProductLocationCollection GetList(ProductLocationCriteria productlocationCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // All filtered rows are fetched before sorting or paging, so the cost of one page
            // grows with the full result size.
            ProductLocationCollection collection = ProductLocationDB.GetList(productlocationCriteria);
            if (!string.IsNullOrEmpty(sortExpression))
            {
                // A comparer is created only when a sort expression is given; null or empty leaves
                // the data class's order untouched.
                collection.Sort(new ProductLocationComparer(sortExpression));
            }
            // Both conditions must hold for paging. With startRowIndex 0 and maximumRows 25 the
            // first 25 items are copied into a new collection. A negative start or a size of 0 or
            // less returns the loaded collection unchanged.
            if ((startRowIndex >= 0 && maximumRows > 0))
            {
                return new ProductLocationCollection(collection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else return collection;
        }

        /// <summary>
        /// gets total Records avilable based on filter criteria
        /// </summary>
        public static int SelectCountForGetList(ProductLocationCriteria productlocationCriteria)
        {
            // The count comes from the data class rather than from GetList, so it reflects every
            // matching row, not just the current page.
            return ProductLocationDB.SelectCountForGetList(productlocationCriteria);
        }

        /// <summary>
        /// Gets an instance of the ProductLocation class.
        /// </summary>
        /// <param name="id">The Id of the ProductLocation to retrieve.</param>
        /// <returns>An instance of the ProductLocation class.</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProductLocation GetItem(int id)
        {
            // The data class's result is returned as is. AuditUpdate also relies on this call to
            // fetch the row's stored values.
            return ProductLocationDB.GetItem(id);
        }

        /// <insert cref="ProductLocationManager.Save(ProductLocation)" />
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ProductLocation myProductLocation)
        {
            // An entity that fails Validate is rejected with an exception before any audit or
            // database write.
            if (!myProductLocation.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid productlocation. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress - this transaction must be on its own.  Auditing must happen even if updating
            // other tables in the calling routine fail.
            using (TransactionScope transactionscope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // An update audit must run before ProductLocationDB.Save, since it compares the
                // incoming object with the row still in the database. Inside the suppressed scope,
                // those audit rows are not undone by this scope if the save then throws.
                if (myProductLocation.mId != 0) AuditUpdate(myProductLocation);
                int id = ProductLocationDB.Save(myProductLocation);
                // mId is still 0 here for a new row because it is assigned only on the next line.
                // That order lets this check tell an insert apart from an update.
                if (myProductLocation.mId == 0) AuditInsert(myProductLocation, id); // Call after insert
                // The caller's object receives the id, so a second Save on the same object takes
                // the update path.
                myProductLocation.mId = id;
                transactionscope.Complete();
                return id;
            }
        }

        /// <delete cref="ProductLocationManager.Delete(ProductLocation)" />	
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ProductLocation myProductLocation)
        {
            // Success depends on the data class's boolean result. On false no audit is written and
            // 0 is returned; otherwise the removed row's id comes back.
            if (ProductLocationDB.Delete(myProductLocation.mId))
            {
                AuditDelete(myProductLocation);
                return myProductLocation.mId;
            }
            else
                return 0;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Comparer for List.Sort, built from a column name with an optional " desc" suffix.
        /// </summary>
        private class ProductLocationComparer : IComparer<ProductLocation>
        {
            private string _sortColumn;
            private bool _reverse;
            public ProductLocationComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // The suffix test ignores case, so "City DESC" and "City desc" both set _reverse,
                // and Substring then drops the five-character " desc" to leave "City".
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
            public int Compare(ProductLocation x, ProductLocation y)
            {
                int ret = 0;
                // A descending expression sets scalar to -1, which flips the sign of the returned
                // comparison.
                int scalar = 1;
                if (_reverse)
                {
                    scalar = -1;
                }
                return ret * scalar;
            }
        }

        private static void AuditInsert(ProductLocation myProductLocation, int id)
        {
            // Builds a single insert audit row with the entity's user, this table's id cast to
            // short, the action cast to byte, and the new id passed in by Save, since mId is not
            // yet set.
            BusinessEntities.Audit audit = new BusinessEntities.Audit();
            audit.mUserId = myProductLocation.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ProductLocation;
            audit.mRowId = id;
            audit.mActionId = (byte)Audit.enumAuditAction.Insert;
            AuditDB.Save(audit);
        }

        /// <summary>
        /// Records the delete against the entity's current mId and the user stored on the entity.
        /// </summary>
        private static void AuditDelete(ProductLocation myProductLocation)
        {
            BusinessEntities.Audit audit = new BusinessEntities.Audit();
            audit.mUserId = myProductLocation.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ProductLocation;
            audit.mRowId = myProductLocation.mId;
            audit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(audit);
        }

        private static void AuditUpdate(ProductLocation myProductLocation)
        {
            // The stored row is read before the save so that the location audit helper can diff it
            // against the incoming values.
            ProductLocation productlocationOld = GetItem(myProductLocation.mId);
            AuditCollection auditCollection = Audit.ProductLocationAudit.Audit(myProductLocation, productlocationOld);
            // A null collection from the helper means nothing is written.
            if (auditCollection != null)
            {
                foreach (BusinessEntities.Audit audit in auditCollection)
                {
                    // Location update audits are saved through AuditManager.AuditSave with false
                    // as its first argument, not through AuditManager.Save as in the category and
                    // type managers.
                    AuditManager.AuditSave(false, audit);
                }
            }
        }

        #endregion


    }
}
