/*
 * Provides static list, fetch, save and delete operations for material request detail records,
 * passing each call to MaterialRequestDetailDB and writing audit rows around every write. Every
 * GetList overload funnels into the four-argument one, which loads all matching rows, sorts them
 * with the private comparer when a sort expression is given, and then cuts a page in memory. Save
 * validates first. It then audits an existing row's changes before writing, or logs an insert
 * after writing, and finally stores the new id back on the object. Delete writes its audit entry
 * only when the data layer reports a removed row.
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
	/// DataObject and the DataObjectMethod attributes below let design-time data source tools find
	/// this class and pick its default select, update and delete methods.
	/// </summary>
	[DataObject(true)]
	public static class MaterialRequestDetailManager
	{
		#region Public Static Methods

		
		#region GetList methods
		
		
		#region non-pagable list methods
		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static MaterialRequestDetailCollection GetList()
		{
			var materialrequestdetailCriteria = new MaterialRequestDetailCriteria();
			// Passing -1 for both paging arguments skips the paging step, so every matching row
			// comes back in data layer order.
			return GetList(materialrequestdetailCriteria, string.Empty, -1, -1);
		}
		
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static MaterialRequestDetailCollection GetList(string sortExpression)
		{
			var materialrequestdetailCriteria = new MaterialRequestDetailCriteria();
			return GetList(materialrequestdetailCriteria, sortExpression, -1, -1);
		}
		
		
			[DataObjectMethod(DataObjectMethodType.Select, false)]
			public static MaterialRequestDetailCollection GetList(int startRowIndex, int maximumRows)
			{
			
				var materialrequestdetailCriteria = new MaterialRequestDetailCriteria();
				// An empty sort expression keeps data layer order before the page is taken.
				return GetList(materialrequestdetailCriteria, string.Empty, startRowIndex, maximumRows);
			}
		
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static MaterialRequestDetailCollection GetList(MaterialRequestDetailCriteria materialrequestdetailCriteria)
		{
			return GetList(materialrequestdetailCriteria, string.Empty, -1, -1);
		}

		#endregion

		#region pagable list methods
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static MaterialRequestDetailCollection GetList(MaterialRequestDetailCriteria materialrequestdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
		{
			// All matching rows are loaded here; the sorting and paging below work in memory on
			// this full list.
			var result = MaterialRequestDetailDB.GetList(materialrequestdetailCriteria);
			if(!string.IsNullOrEmpty(sortExpression))
			{
				result.Sort(new MaterialRequestDetailComparer(sortExpression));
			}
			// Paging needs a non-negative start and a positive size. For example, start 20 and
			// size 10 give rows 20 to 29, or fewer near the end, while a start of -1 or a size of
			// 0 returns the whole list.
			if (startRowIndex >= 0 && maximumRows > 0)
			{
				return new MaterialRequestDetailCollection(result.Skip(startRowIndex).Take(maximumRows).ToList());
			}
			return result;
		}
		#endregion



		#region SelectCount for query resuts
		/// <summary>
		/// Counts matching rows in the data layer, so a pager can learn the total while GetList
		/// hands back one page.
		/// </summary>
		public static int SelectCountForGetList(MaterialRequestDetailCriteria materialrequestdetailCriteria)
		{
			return MaterialRequestDetailDB.SelectCountForGetList(materialrequestdetailCriteria);
		}
		#endregion
		#endregion
		
		#region GetItem methods
		
		
		#region single primary key
		/// <summary>
		/// Get a single <see cref="MaterialRequestDetail"/> object by its mId Primary key.
		/// </summary>
		/// <param name="id">The primary key value</param>
		/// <returns>A single <see cref="MaterialRequestDetail"/> object.</returns>
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static MaterialRequestDetail GetItem(int id)
		{
			
			var item = MaterialRequestDetailDB.GetItem(id);
			return item;
		}
		#endregion
		#endregion

		#region Save method
		[DataObjectMethod(DataObjectMethodType.Update, true)]
		public static int Save(MaterialRequestDetail myMaterialRequestDetail)
		{
			// A failing Validate throws before anything is audited or written.
			if(!myMaterialRequestDetail.Validate())
			{
				throw new InvalidSaveOperationException("Can't save an invalid materialrequestdetail. Please make sure Validate() returns true before you call Save.");
			}
			// Suppress runs the audit and save calls outside any transaction the caller holds, so
			// they are not rolled back with it.
			using(var scope = new TransactionScope(TransactionScopeOption.Suppress))
			{
				// A non-zero id means an existing row. Its audit must run before the save, because
				// AuditUpdate reloads the stored row to diff against.
				if (myMaterialRequestDetail.mId != 0) AuditUpdate(myMaterialRequestDetail);

				var id = MaterialRequestDetailDB.Save(myMaterialRequestDetail);
				// mId is still 0 here for a new row, so this check must come before the assignment
				// below. The insert audit uses the id just returned by the data layer.
				if (myMaterialRequestDetail.mId == 0) AuditInsert(myMaterialRequestDetail, id);
				myMaterialRequestDetail.mId = id;
				scope.Complete();
				return id;
			}
		}
		#endregion

		#region Delete methods
		

		/// <summary>
		/// Deletes a single <see  cref="MaterialRequestDetail"/> from the database by its mId Primary Key.
		/// </summary>
		/// <param name="myMaterialRequestDetail">The item to delete.</param>
		/// <returns>the id of the deleted item, or 0 if nothing was deleted.</returns>
		[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(MaterialRequestDetail myMaterialRequestDetail)
		{
			// If the data layer reports no row deleted, nothing is audited and 0 is returned.
			if (MaterialRequestDetailDB.Delete(myMaterialRequestDetail.mId))
			{
				AuditDelete(myMaterialRequestDetail);

				return myMaterialRequestDetail.mId;
			}
			return 0;
		}

		#endregion

		#endregion

		#region Audit Methods

		/// <summary>
		/// Takes the id as a separate argument because the object's mId is still 0 when this runs.
		/// </summary>
		private static void AuditInsert(MaterialRequestDetail myMaterialRequestDetail, int id)
		{
			var audit = new BusinessEntities.Audit
			{
				mUserId = myMaterialRequestDetail.mUserId,
				mTableId = (short)enumAuditableTable.MaterialRequestDetail,
				mRowId = id,
				mActionId = (byte)enumAuditAction.Insert
			};
			AuditDB.Save(audit);
		}

		/// <summary>
		/// Logs the delete under the object's own user and id.
		/// </summary>
		private static void AuditDelete(MaterialRequestDetail myMaterialRequestDetail)
		{
			var myAudit = new BusinessEntities.Audit
			{
				mUserId = myMaterialRequestDetail.mUserId,
				mTableId = (short)enumAuditableTable.MaterialRequestDetail,
				mRowId = myMaterialRequestDetail.mId,
				mActionId = (byte)enumAuditAction.Delete
			};
			AuditDB.Save(myAudit);
		}


		private static void AuditUpdate(MaterialRequestDetail myMaterialRequestDetail)
		{
			// Loads the stored version so the audit helper can compare it with the incoming
			// values.
			var orig = GetItem(myMaterialRequestDetail.mId);
			var complete = MaterialRequestDetailAudit.Audit(myMaterialRequestDetail, orig);
			// A null result writes nothing. Otherwise each returned entry is saved through
			// AuditManager rather than AuditDB directly.
			if (complete != null) foreach (BusinessEntities.Audit audit in complete)
			{
				AuditManager.Save(audit);
			}
		}

		#endregion



		#region MaterialRequestDetailComparer private class
		/// <summary>
		/// Sorting class for <see cref="MaterialRequestDetailManager" />
		/// </summary>
		private class MaterialRequestDetailComparer : IComparer<MaterialRequestDetail>
		{
			#region Private Fields
			/// <summary>
			/// Holds the column name with any trailing descending marker removed.
			/// </summary>
			private readonly string _sortColumn = "";
			private readonly bool _reverse;
			#endregion

			#region Constructors
			/// <summary>
			/// Initializes a new comparer from the given sort expression.
			/// </summary>
			/// <param name="sortExpression">The sort expression.</param>
			public MaterialRequestDetailComparer(string sortExpression)
			{
				if(string.IsNullOrEmpty(sortExpression))
				{
					sortExpression = "field_name desc";
				}
				// The suffix test ignores case, so "Name DESC" and "Name desc" both set _reverse,
				// while a bare "Name" leaves it false.
				_reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
				// Dropping five characters strips " desc", for example turning "Name desc" into
				// "Name".
				_sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
			}
			#endregion


                // ReSharper disable UnusedParameter.Local
                public int Compare(MaterialRequestDetail x, MaterialRequestDetail y)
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
