/*
 * Handles the business-layer operations on product tracking rows, over ProductTrackingDB. Every
 * GetList overload forwards to the four-argument version, which loads all matching rows and then
 * sorts and pages them in memory. Save first requires Validate to pass. It then writes inside a
 * suppressed transaction scope, auditing updates before the write and inserts after it, and stores
 * the resulting id back on the entity. Delete returns the removed id and writes an audit row only
 * when the data class reports success, and 0 otherwise.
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
	/// ProductTrackingManager - Methods to work with SQL server
	/// </summary>
	[DataObject]
	public static class ProductTrackingManager
	{
		#region Public Methods

		/// <select cref="ProductTrackingManager.GetList(ProductTrackingCriteria,string, int, int)" />
		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static ProductTrackingCollection GetList()
		{
			// Default values here are an empty criteria object, no sort and -1 for both paging
			// arguments, meaning the full unsorted result.
			ProductTrackingCriteria producttrackingCriteria = new ProductTrackingCriteria();
			return GetList(producttrackingCriteria, string.Empty, -1, -1);
		}
		
		/// <select cref="ProductTrackingManager.GetList(ProductTrackingCriteria,string, int, int)" />
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductTrackingCollection GetList(string sortExpression)
		{
			ProductTrackingCriteria producttrackingCriteria = new ProductTrackingCriteria();
			return GetList(producttrackingCriteria, sortExpression, -1, -1);
		}

		/// <select cref="ProductTrackingManager.GetList(ProductTrackingCriteria,string, int, int)" />
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductTrackingCollection GetList(int startRowIndex, int maximumRows)
		{
			ProductTrackingCriteria producttrackingCriteria = new ProductTrackingCriteria();
			return GetList(producttrackingCriteria, string.Empty, startRowIndex, maximumRows);
		}
		
		/// <select cref="ProductTrackingManager.GetList(ProductTrackingCriteria,string, int, int)" />
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductTrackingCollection GetList(ProductTrackingCriteria producttrackingCriteria)
		{
			return GetList(producttrackingCriteria, string.Empty, -1, -1);
		}
		
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductTrackingCollection GetList(ProductTrackingCriteria producttrackingCriteria, string sortExpression, int startRowIndex, int maximumRows)
		{
			// Sorting and paging act on this fully loaded collection, not in the query.
			ProductTrackingCollection collection = ProductTrackingDB.GetList(producttrackingCriteria);
			if (!string.IsNullOrEmpty(sortExpression))
			{
				// Null or empty sort expressions skip sorting entirely.
				collection.Sort(new ProductTrackingComparer(sortExpression));
			}
			// For startRowIndex 10 and maximumRows 5 the result is a new collection holding the
			// items at indexes 10 to 14. Any negative start or non-positive size returns the whole
			// collection object as loaded.
			if ((startRowIndex >= 0 && maximumRows > 0))
			{
				return new ProductTrackingCollection(collection.Skip(startRowIndex).Take(maximumRows).ToList());
			}
			else return collection;
		}
		
		/// <summary>
		/// gets total Records avilable based on filter criteria
		/// </summary>
		public static int SelectCountForGetList(ProductTrackingCriteria producttrackingCriteria)
		{
			// Used together with a paged GetList, this supplies the total number of matching rows
			// from the data class.
			return ProductTrackingDB.SelectCountForGetList(producttrackingCriteria);
		}

		/// <summary>
		/// Gets an instance of the ProductTracking class.
		/// </summary>
		/// <param name="id">The Id of the ProductTracking to retrieve.</param>
		/// <returns>An instance of the ProductTracking class.</returns>
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ProductTracking GetItem(int id)
		{
			return ProductTrackingDB.GetItem(id);
		}

		/// <insert cref="ProductTrackingManager.Save(ProductTracking)" />
		[DataObjectMethod(DataObjectMethodType.Update, true)]
		public static int Save(ProductTracking myProductTracking)
		{
			// Save refuses invalid entities outright, so the caller must get Validate to return
			// true first.
			if (!myProductTracking.Validate())
			{
				throw new InvalidSaveOperationException("Can't save an invalid producttracking. Please make sure Validate() returns true before you call Save.");
			}

            // Suppress - this transaction must be on its own.  Auditing must happen even if updating
            // other tables in the calling routine fail.
            using (TransactionScope transactionscope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The update audit reads the current database row, so it must run before
                // ProductTrackingDB.Save replaces those values.
                if (myProductTracking.mId != 0) AuditUpdate(myProductTracking);
                int id = ProductTrackingDB.Save(myProductTracking);
                // The insert audit needs the id produced by the save, and this mId test relies on
                // the assignment below not having happened yet.
                if (myProductTracking.mId == 0) AuditInsert(myProductTracking, id); // Call after insert
                // Writing the id back makes a later Save on this object an update rather than a
                // second insert.
                myProductTracking.mId = id;
                transactionscope.Complete();
                return id;
            }
		}

		/// <delete cref="ProductTrackingManager.Delete(ProductTracking)" />	
		[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(ProductTracking myProductTracking)
		{
			// The audit row and the id are returned only for a delete the data class confirms;
			// otherwise the result is 0.
			if (ProductTrackingDB.Delete(myProductTracking.mId))
			{
				AuditDelete(myProductTracking);
				return myProductTracking.mId;
			}
			else
				return 0;
		}

		#endregion

		#region Private Methods

        /// <summary>
        /// Sort comparer parsed from an expression like "Date desc".
        /// </summary>
        private class ProductTrackingComparer : IComparer<ProductTracking>
        {
            private string _sortColumn;
            private bool _reverse;
            public ProductTrackingComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // Any-case " desc" at the end sets _reverse. For "Date desc", the Substring call
                // removes the last five characters and leaves "Date".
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
            public int Compare(ProductTracking x, ProductTracking y)
            {
                int ret = 0;
                int scalar = 1;
                // In descending mode the multiplier is -1, which negates the comparison result.
                if (_reverse)
                {
                    scalar = -1;
                }
                return ret * scalar;
            }
        }

        private static void AuditInsert(ProductTracking myProductTracking, int id)
        {
            // The new row's id is passed in because the entity's mId is still 0 while Save calls
            // this.
            BusinessEntities.Audit audit = new BusinessEntities.Audit();
            audit.mUserId = myProductTracking.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ProductTracking;
            audit.mRowId = id;
            audit.mActionId = (byte)Audit.enumAuditAction.Insert;
            AuditDB.Save(audit);
        }

        /// <summary>
        /// The delete audit uses the entity's own mId and user; it is written straight through
        /// AuditDB.
        /// </summary>
        private static void AuditDelete(ProductTracking myProductTracking)
        {
            BusinessEntities.Audit audit = new BusinessEntities.Audit();
            audit.mUserId = myProductTracking.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ProductTracking;
            audit.mRowId = myProductTracking.mId;
            audit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(audit);
        }

        private static void AuditUpdate(ProductTracking myProductTracking)
        {
            // Reads the stored row first, so the tracking audit helper can compare it with the
            // changed entity.
            ProductTracking producttrackingOld = GetItem(myProductTracking.mId);
            AuditCollection auditCollection = Audit.ProductTrackingAudit.Audit(myProductTracking, producttrackingOld);
            if (auditCollection != null)
            {
                // Nothing is written when the helper returns null; otherwise each audit entry is
                // saved separately.
                foreach (BusinessEntities.Audit audit in auditCollection)
                {
                    // Tracking update audits use AuditManager.AuditSave with a false first
                    // argument.
                    AuditManager.AuditSave(false, audit);
                }
            }
        }

		#endregion


	}
}
