/*
 * Provides the business-layer access to product categories. List queries load every matching row
 * from ProductCategoryDB, then sort and page that result in memory, while GetItem, Save and Delete
 * pass straight through to the same data class. Save and Delete also write audit rows: updates are
 * compared against the stored row, inserts are logged once the new id is known, and deletes are
 * logged only when the delete succeeds. Save runs inside a suppressed transaction scope, so its
 * audit writes stand apart from any transaction the caller has open. The DataObject attributes let
 * data-source controls find the select, update and delete methods.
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
	/// ProductCategoryManager - Methods to work with SQL server
	/// </summary>
	[DataObject]
	public static class ProductCategoryManager
	{
		#region Public Methods

		/// <select cref="ProductCategoryManager.GetList(ProductCategoryCriteria,string, int, int)" />
		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static ProductCategoryCollection GetList()
		{
			// Each shorter overload builds an empty criteria object and passes -1 for both paging
			// arguments, which the full overload reads as "no paging".
			ProductCategoryCriteria productCategoryCriteria = new ProductCategoryCriteria();
			return GetList(productCategoryCriteria, string.Empty, -1, -1);
		}
		
		/// <select cref="ProductCategoryManager.GetList(ProductCategoryCriteria,string, int, int)" />
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductCategoryCollection GetList(string sortExpression)
		{
			ProductCategoryCriteria productCategoryCriteria = new ProductCategoryCriteria();
			return GetList(productCategoryCriteria, sortExpression, -1, -1);
		}

		/// <select cref="ProductCategoryManager.GetList(ProductCategoryCriteria,string, int, int)" />
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductCategoryCollection GetList(int startRowIndex, int maximumRows)
		{
			ProductCategoryCriteria productCategoryCriteria = new ProductCategoryCriteria();
			return GetList(productCategoryCriteria, string.Empty, startRowIndex, maximumRows);
		}
		
		/// <select cref="ProductCategoryManager.GetList(ProductCategoryCriteria,string, int, int)" />
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductCategoryCollection GetList(ProductCategoryCriteria productCategoryCriteria)
		{
			return GetList(productCategoryCriteria, string.Empty, -1, -1);
		}
		
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductCategoryCollection GetList(ProductCategoryCriteria productCategoryCriteria, string sortExpression, int startRowIndex, int maximumRows)
		{
			// The whole filtered set is loaded first, and sorting and paging below happen in
			// memory, so asking for a page of 10 still reads every matching row.
			ProductCategoryCollection collection = ProductCategoryDB.GetList(productCategoryCriteria);
			if (!string.IsNullOrEmpty(sortExpression))
			{
				// A comparer is built only for a non-empty sort expression; a null or empty one
				// keeps the order the data class returned.
				collection.Sort(new ProductCategoryComparer(sortExpression));
			}
			// Paging needs both a non-negative start and a positive size. Start 20 with size 10
			// yields the items at indexes 20 to 29, or fewer if the list ends first. A start of -1
			// or a size of 0 skips paging and returns the loaded collection itself rather than a
			// copy.
			if ((startRowIndex >= 0 && maximumRows > 0))
			{
				return new ProductCategoryCollection(collection.Skip(startRowIndex).Take(maximumRows).ToList());
			}
			else return collection;
		}
		
		/// <summary>
		/// gets total Records avilable based on filter criteria
		/// </summary>
		public static int SelectCountForGetList(ProductCategoryCriteria productCategoryCriteria)
		{
			// Gives the total count of matching rows from the data class, so a pager can number
			// its pages while GetList returns only one page.
			return ProductCategoryDB.SelectCountForGetList(productCategoryCriteria);
		}

		/// <summary>
		/// Gets an instance of the ProductCategory class.
		/// </summary>
		/// <param name="id">The Id of the ProductCategory to retrieve.</param>
		/// <returns>An instance of the ProductCategory class.</returns>
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductCategory GetItem(int id)
		{
			return ProductCategoryDB.GetItem(id);
		}

		/// <insert cref="ProductCategoryManager.Save(ProductCategory)" />
		[DataObjectMethod(DataObjectMethodType.Update, true)]
		public static int Save(ProductCategory myProductCategory)
		{
			// Validation comes before any scope or audit work, so an invalid entity writes nothing
			// and the call throws.
			if (!myProductCategory.Validate())
			{
				throw new InvalidSaveOperationException("Can't save an invalid productCategory. Please make sure Validate() returns true before you call Save.");
			}

            // Suppress - this transaction must be on its own.  Auditing must happen even if updating
            // other tables in the calling routine fail.
            using (TransactionScope transactionscope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // An mId of zero marks a new row. For an existing row the audit runs before the
                // save, because AuditUpdate reads the stored copy to compare against the new
                // values, and after the save those old values would be gone.
                if (myProductCategory.mId != 0) AuditUpdate(myProductCategory);
                int id = ProductCategoryDB.Save(myProductCategory);
                // This test still sees the old mId because the assignment happens on the next
                // line; moving that assignment above this test would skip the insert audit.
                if (myProductCategory.mId == 0) AuditInsert(myProductCategory, id); // Call after insert
                // The returned id is written back, so the caller's object now points at the saved
                // row.
                myProductCategory.mId = id;
                transactionscope.Complete();
                return id;
            }
		}

		/// <delete cref="ProductCategoryManager.Delete(ProductCategory)" />	
		[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(ProductCategory myProductCategory)
		{
			// The audit row is written only when the data class reports success. The method then
			// returns the deleted id, or 0 when nothing was deleted.
			if (ProductCategoryDB.Delete(myProductCategory.mId))
			{
				AuditDelete(myProductCategory);
				return myProductCategory.mId;
			}
			else
				return 0;
		}

		#endregion

		#region Private Methods

        /// <summary>
        /// Orders categories for List.Sort, built from a sort expression such as "Name desc".
        /// </summary>
        private class ProductCategoryComparer : IComparer<ProductCategory>
        {
            private string _sortColumn;
            private bool _reverse;
            public ProductCategoryComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // A trailing " desc" in any letter case marks descending order. For "Name desc",
                // _reverse is true and the five-character suffix is cut off, which leaves "Name"
                // in _sortColumn.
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
            public int Compare(ProductCategory x, ProductCategory y)
            {
                int ret = 0;
                // scalar becomes -1 for a descending expression, so the sign of the result is
                // flipped.
                int scalar = 1;
                if (_reverse)
                {
                    scalar = -1;
                }
                return ret * scalar;
            }
        }

        private static void AuditInsert(ProductCategory myProductCategory, int id)
        {
            // Writes one audit row for an insert. It is keyed by the id returned from the data
            // class, because the entity's mId is still 0 when this runs.
            BusinessEntities.Audit audit = new BusinessEntities.Audit();
            audit.mUserId = myProductCategory.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ProductCategory;
            audit.mRowId = id;
            audit.mActionId = (byte)Audit.enumAuditAction.Insert;
            // Insert and delete audit rows go straight to AuditDB, while update rows go through
            // AuditManager.
            AuditDB.Save(audit);
        }

        private static void AuditDelete(ProductCategory myProductCategory)
        {
            BusinessEntities.Audit audit = new BusinessEntities.Audit();
            audit.mUserId = myProductCategory.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ProductCategory;
            // A delete has no new id, so the row is identified by the entity's existing mId.
            audit.mRowId = myProductCategory.mId;
            audit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(audit);
        }

        private static void AuditUpdate(ProductCategory myProductCategory)
        {
            // Loads the stored version by id so the per-table audit helper can compare the old and
            // new values field by field.
            ProductCategory productCategoryOld = GetItem(myProductCategory.mId);
            AuditCollection auditCollection = Audit.ProductCategoryAudit.Audit(myProductCategory, productCategoryOld);
            // The helper may return null, in which case nothing is written; otherwise each entry
            // is saved on its own.
            if (auditCollection != null)
            {
                foreach (BusinessEntities.Audit audit in auditCollection)
                {
                    AuditManager.Save(audit);
                }
            }
        }

		#endregion


	}
}
