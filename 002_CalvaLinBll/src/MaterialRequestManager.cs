/*
 * Handles listing, fetching, saving and deleting material request records through
 * MaterialRequestDB, recording audit entries for each change. The GetList overloads fill in
 * defaults and delegate to one method that fetches every match, sorts it in memory when asked, and
 * optionally returns one page. Save rejects invalid objects. It then writes update audits against
 * the stored row before saving, or an insert audit with the new id after saving, and copies that
 * id back onto the object. Delete audits and returns the id only after a successful removal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Transactions;
using System.Linq;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
/////////////////////////////////////////
// ReSharper disable RedundantUsingDirective
using CalvaLin.Audit;
// ReSharper restore RedundantUsingDirective
///////////////////////////////////////
namespace CalvaLin.Bll
{
	/// <summary>
	/// The DataObject attributes expose these methods to design-time data source tools and mark
	/// which select, update and delete methods are the defaults.
	/// </summary>
	[DataObject(true)]
	public static class MaterialRequestManager
	{
		#region Public Static Methods

		
		#region GetList methods
		
		
		#region non-pagable list methods
		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static MaterialRequestCollection GetList()
		{
			var materialrequestCriteria = new MaterialRequestCriteria();
			// With no criteria, no sort and -1 paging arguments, all rows are returned in the
			// order the data layer gives.
			return GetList(materialrequestCriteria, string.Empty, -1, -1);
		}
		
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static MaterialRequestCollection GetList(string sortExpression)
		{
			var materialrequestCriteria = new MaterialRequestCriteria();
			return GetList(materialrequestCriteria, sortExpression, -1, -1);
		}
		
		
			[DataObjectMethod(DataObjectMethodType.Select, false)]
			public static MaterialRequestCollection GetList(int startRowIndex, int maximumRows)
			{
			
				var materialrequestCriteria = new MaterialRequestCriteria();
				// No sort expression is passed, so the page is cut from data layer order.
				return GetList(materialrequestCriteria, string.Empty, startRowIndex, maximumRows);
			}
		
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static MaterialRequestCollection GetList(MaterialRequestCriteria materialrequestCriteria)
		{
			return GetList(materialrequestCriteria, string.Empty, -1, -1);
		}

		#endregion

		#region pagable list methods
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static MaterialRequestCollection GetList(MaterialRequestCriteria materialrequestCriteria, string sortExpression, int startRowIndex, int maximumRows)
		{
			// The full result set is fetched before sorting and paging, which happen in memory.
			var result = MaterialRequestDB.GetList(materialrequestCriteria);
			if(!string.IsNullOrEmpty(sortExpression))
			{
				result.Sort(new MaterialRequestComparer(sortExpression));
			}
			// Both a start of at least 0 and a size above 0 are needed. For example, start 0 and
			// size 25 yield the first 25 rows, and anything else yields the complete list.
			if (startRowIndex >= 0 && maximumRows > 0)
			{
				return new MaterialRequestCollection(result.Skip(startRowIndex).Take(maximumRows).ToList());
			}
			return result;
		}
		#endregion



		#region SelectCount for query resuts
		/// <summary>
		/// Returns the data layer's count of matching rows, for pairing with paged GetList calls.
		/// </summary>
		public static int SelectCountForGetList(MaterialRequestCriteria materialrequestCriteria)
		{
			return MaterialRequestDB.SelectCountForGetList(materialrequestCriteria);
		}
		#endregion
		#endregion
		
		#region GetItem methods
		
		
		#region single primary key
		/// <summary>
		/// Get a single <see cref="MaterialRequest"/> object by its mId Primary key.
		/// </summary>
		/// <param name="id">The primary key value</param>
		/// <returns>A single <see cref="MaterialRequest"/> object.</returns>
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static MaterialRequest GetItem(int id)
		{
			
			var item = MaterialRequestDB.GetItem(id);
			return item;
		}
		#endregion
		#endregion

		#region Save method
		[DataObjectMethod(DataObjectMethodType.Update, true)]
		public static int Save(MaterialRequest myMaterialRequest)
		{
			// Invalid objects raise InvalidSaveOperationException, and nothing is written or
			// audited.
			if(!myMaterialRequest.Validate())
			{
				throw new InvalidSaveOperationException("Can't save an invalid materialrequest. Please make sure Validate() returns true before you call Save.");
			}
			// The suppressed scope keeps these writes out of any ambient transaction, so a
			// caller's rollback does not undo them.
			using(var scope = new TransactionScope(TransactionScopeOption.Suppress))
			{
				// For an existing row, the audit runs first so the stored values are read before
				// the save overwrites them.
				if (myMaterialRequest.mId != 0) AuditUpdate(myMaterialRequest);

				var id = MaterialRequestDB.Save(myMaterialRequest);
				// This relies on mId still being 0 for new rows, so it must stay above the
				// assignment. The insert entry gets the freshly issued id.
				if (myMaterialRequest.mId == 0) AuditInsert(myMaterialRequest, id);
				myMaterialRequest.mId = id;
				scope.Complete();
				return id;
			}
		}
		#endregion

		#region Delete methods
		

		/// <summary>
		/// Deletes a single <see  cref="MaterialRequest"/> from the database by its mId Primary Key.
		/// </summary>
		/// <param name="myMaterialRequest">The item to delete.</param>
		/// <returns>the id of the deleted item, or 0 if nothing was deleted.</returns>
		[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(MaterialRequest myMaterialRequest)
		{
			// The audit entry is written only when the data layer confirms a delete; otherwise the
			// result is 0.
			if (MaterialRequestDB.Delete(myMaterialRequest.mId))
			{
				AuditDelete(myMaterialRequest);

				return myMaterialRequest.mId;
			}
			return 0;
		}

		#endregion

		#endregion

		#region Audit Methods

		/// <summary>
		/// The id argument carries the new key, since the object has not yet been given it.
		/// </summary>
		private static void AuditInsert(MaterialRequest myMaterialRequest, int id)
		{
			var audit = new BusinessEntities.Audit
			{
				mUserId = myMaterialRequest.mUserId,
				mTableId = (short)enumAuditableTable.MaterialRequest,
				mRowId = id,
				mActionId = (byte)enumAuditAction.Insert
			};
			AuditDB.Save(audit);
		}

		/// <summary>
		/// Records the removal with the object's user and key.
		/// </summary>
		private static void AuditDelete(MaterialRequest myMaterialRequest)
		{
			var myAudit = new BusinessEntities.Audit
			{
				mUserId = myMaterialRequest.mUserId,
				mTableId = (short)enumAuditableTable.MaterialRequest,
				mRowId = myMaterialRequest.mId,
				mActionId = (byte)enumAuditAction.Delete
			};
			AuditDB.Save(myAudit);
		}


		private static void AuditUpdate(MaterialRequest myMaterialRequest)
		{
			// Fetches the currently stored row as the baseline for the change audit.
			var orig = GetItem(myMaterialRequest.mId);
			var complete = MaterialRequestAudit.Audit(myMaterialRequest, orig);
			// Nothing is saved when the audit helper returns null; each entry it returns goes
			// through AuditManager.
			if (complete != null) foreach (BusinessEntities.Audit audit in complete)
			{
				AuditManager.Save(audit);
			}
		}

		#endregion



		#region MaterialRequestComparer private class
		/// <summary>
		/// Sorting class for <see cref="MaterialRequestManager" />
		/// </summary>
		private class MaterialRequestComparer : IComparer<MaterialRequest>
		{
			#region Private Fields
			/// <summary>
			/// Column name with any " desc" suffix stripped.
			/// </summary>
			private readonly string _sortColumn = "";
			private readonly bool _reverse;
			#endregion

			#region Constructors
			/// <summary>
			/// Initializes a new comparer from the given sort expression.
			/// </summary>
			/// <param name="sortExpression">The sort expression.</param>
			public MaterialRequestComparer(string sortExpression)
			{
				if(string.IsNullOrEmpty(sortExpression))
				{
					sortExpression = "field_name desc";
				}
				// The case-insensitive suffix check makes "Code DESC" set _reverse to true and
				// "Code" leave it false.
				_reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
				// Removing the last five characters drops " desc", so "Code desc" becomes "Code".
				_sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
			}
			#endregion


                // ReSharper disable UnusedParameter.Local
                public int Compare(MaterialRequest x, MaterialRequest y)
                // ReSharper restore UnusedParameter.Local
				{
					var returnVal = 0;
					var sortColumn = _sortColumn.ToLowerInvariant();
				return returnVal * (_reverse ? -1 : 1);
			}
		}
		#endregion 

	}
}
