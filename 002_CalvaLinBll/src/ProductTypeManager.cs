/*
 * Supplies the business-layer methods for product types, layered over ProductTypeDB. List requests
 * load all matching rows, then optionally sort them with a comparer and take one page using LINQ
 * Skip and Take. Save validates the entity, then audits and writes it inside a suppressed
 * transaction scope: update audits come before the write because they compare against the stored
 * row, and insert audits come after it because they need the new id. Delete audits only a delete
 * the data class confirms.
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
	/// ProductTypeManager - Methods to work with SQL server
	/// </summary>
	[DataObject]
	public static class ProductTypeManager
	{
		#region Public Methods

		/// <select cref="ProductTypeManager.GetList(ProductTypeCriteria,string, int, int)" />
		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static ProductTypeCollection GetList()
		{
			// With no arguments the list is unfiltered, unsorted and unpaged.
			ProductTypeCriteria productTypeCriteria = new ProductTypeCriteria();
			return GetList(productTypeCriteria, string.Empty, -1, -1);
		}
		
		/// <select cref="ProductTypeManager.GetList(ProductTypeCriteria,string, int, int)" />
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductTypeCollection GetList(string sortExpression)
		{
			ProductTypeCriteria productTypeCriteria = new ProductTypeCriteria();
			return GetList(productTypeCriteria, sortExpression, -1, -1);
		}

		/// <select cref="ProductTypeManager.GetList(ProductTypeCriteria,string, int, int)" />
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductTypeCollection GetList(int startRowIndex, int maximumRows)
		{
			ProductTypeCriteria productTypeCriteria = new ProductTypeCriteria();
			return GetList(productTypeCriteria, string.Empty, startRowIndex, maximumRows);
		}
		
		/// <select cref="ProductTypeManager.GetList(ProductTypeCriteria,string, int, int)" />
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductTypeCollection GetList(ProductTypeCriteria productTypeCriteria)
		{
			return GetList(productTypeCriteria, string.Empty, -1, -1);
		}
		
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductTypeCollection GetList(ProductTypeCriteria productTypeCriteria, string sortExpression, int startRowIndex, int maximumRows)
		{
			// Every matching row is read here; the sort and page steps that follow work only on
			// this in-memory list.
			ProductTypeCollection collection = ProductTypeDB.GetList(productTypeCriteria);
			if (!string.IsNullOrEmpty(sortExpression))
			{
				// Sorting happens only for a non-empty expression.
				collection.Sort(new ProductTypeComparer(sortExpression));
			}
			// Paging applies only when the start is 0 or more and the size is above 0. Start 5
			// with size 3 gives the items at indexes 5, 6 and 7 in a new collection; otherwise the
			// loaded collection is returned directly.
			if ((startRowIndex >= 0 && maximumRows > 0))
			{
				return new ProductTypeCollection(collection.Skip(startRowIndex).Take(maximumRows).ToList());
			}
			else return collection;
		}
		
		/// <summary>
		/// gets total Records avilable based on filter criteria
		/// </summary>
		public static int SelectCountForGetList(ProductTypeCriteria productTypeCriteria)
		{
			// Returns the count of all rows matching the criteria, which is independent of any
			// paging applied in GetList.
			return ProductTypeDB.SelectCountForGetList(productTypeCriteria);
		}

		/// <summary>
		/// Gets an instance of the ProductType class.
		/// </summary>
		/// <param name="id">The Id of the ProductType to retrieve.</param>
		/// <returns>An instance of the ProductType class.</returns>
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductType GetItem(int id)
		{
			return ProductTypeDB.GetItem(id);
		}

		/// <insert cref="ProductTypeManager.Save(ProductType)" />
		[DataObjectMethod(DataObjectMethodType.Update, true)]
		public static int Save(ProductType myProductType)
		{
			// Throws on an invalid entity before anything is written.
			if (!myProductType.Validate())
			{
				throw new InvalidSaveOperationException("Can't save an invalid productType. Please make sure Validate() returns true before you call Save.");
			}

            // Suppress - this transaction must be on its own.  Auditing must happen even if updating
            // other tables in the calling routine fail.
            using (TransactionScope transactionscope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // For an existing row, the old values are audited against the new ones before the
                // write overwrites them.
                if (myProductType.mId != 0) AuditUpdate(myProductType);
                int id = ProductTypeDB.Save(myProductType);
                // mId is still the value the caller passed, so 0 here means this save was an
                // insert.
                if (myProductType.mId == 0) AuditInsert(myProductType, id); // Call after insert
                // Keeps the caller's object in step with the saved row's id.
                myProductType.mId = id;
                transactionscope.Complete();
                return id;
            }
		}

		/// <delete cref="ProductTypeManager.Delete(ProductType)" />	
		[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(ProductType myProductType)
		{
			// Returns the deleted id after auditing, or 0 when the data class reports the delete
			// did not happen.
			if (ProductTypeDB.Delete(myProductType.mId))
			{
				AuditDelete(myProductType);
				return myProductType.mId;
			}
			else
				return 0;
		}

		#endregion

		#region Private Methods

        /// <summary>
        /// Comparer used by List.Sort, configured from a sort expression.
        /// </summary>
        private class ProductTypeComparer : IComparer<ProductType>
        {
            private string _sortColumn;
            private bool _reverse;
            public ProductTypeComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // The " desc" suffix is matched regardless of case. "Code desc" sets _reverse and
                // leaves "Code" after Substring removes five characters.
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
            public int Compare(ProductType x, ProductType y)
            {
                int ret = 0;
                int scalar = 1;
                // scalar is -1 for descending, so the returned value has its sign reversed.
                if (_reverse)
                {
                    scalar = -1;
                }
                return ret * scalar;
            }
        }

        private static void AuditInsert(ProductType myProductType, int id)
        {
            // Insert audit keyed by the id passed in by Save, since the entity's mId has not been
            // set yet.
            BusinessEntities.Audit audit = new BusinessEntities.Audit();
            audit.mUserId = myProductType.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ProductType;
            audit.mRowId = id;
            audit.mActionId = (byte)Audit.enumAuditAction.Insert;
            AuditDB.Save(audit);
        }

        /// <summary>
        /// The delete audit records the entity's user and existing mId through AuditDB.
        /// </summary>
        private static void AuditDelete(ProductType myProductType)
        {
            BusinessEntities.Audit audit = new BusinessEntities.Audit();
            audit.mUserId = myProductType.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ProductType;
            audit.mRowId = myProductType.mId;
            audit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(audit);
        }

        private static void AuditUpdate(ProductType myProductType)
        {
            // Fetches the stored row so the type audit helper can compare old and new values.
            ProductType productTypeOld = GetItem(myProductType.mId);
            AuditCollection auditCollection = Audit.ProductTypeAudit.Audit(myProductType, productTypeOld);
            // A null result means no audit rows; otherwise each is saved through
            // AuditManager.Save.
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
