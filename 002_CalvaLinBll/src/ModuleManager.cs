/*
 * Wraps ModuleDB with static list, single-item, save and delete operations for module records, and
 * writes audit rows for every change. The list overloads supply defaults and call one method that
 * loads all matches, sorts them in memory when a sort expression is given, and pages them when
 * valid paging arguments are passed. Save validates and audits around the data layer write, then
 * sets the returned id on the object. Delete audits only when a row was actually removed.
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
	/// These attributes let design-time data source tools find the class and its default select,
	/// update and delete methods.
	/// </summary>
	[DataObject(true)]
	public static class ModuleManager
	{
		#region Public Static Methods

		
		#region GetList methods
		
		
		#region non-pagable list methods
		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static ModuleCollection GetList()
		{
			var moduleCriteria = new ModuleCriteria();
			// Paging arguments of -1 skip paging, so every module is returned in data layer order.
			return GetList(moduleCriteria, string.Empty, -1, -1);
		}
		
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ModuleCollection GetList(string sortExpression)
		{
			var moduleCriteria = new ModuleCriteria();
			return GetList(moduleCriteria, sortExpression, -1, -1);
		}
		
		
			[DataObjectMethod(DataObjectMethodType.Select, false)]
			public static ModuleCollection GetList(int startRowIndex, int maximumRows)
			{
			
				var moduleCriteria = new ModuleCriteria();
				return GetList(moduleCriteria, string.Empty, startRowIndex, maximumRows);
			}
		
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ModuleCollection GetList(ModuleCriteria moduleCriteria)
		{
			return GetList(moduleCriteria, string.Empty, -1, -1);
		}

		#endregion

		#region pagable list methods
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ModuleCollection GetList(ModuleCriteria moduleCriteria, string sortExpression, int startRowIndex, int maximumRows)
		{
			// Every match is loaded first; sorting and paging then operate on this in-memory list.
			var result = ModuleDB.GetList(moduleCriteria);
			if(!string.IsNullOrEmpty(sortExpression))
			{
				result.Sort(new ModuleComparer(sortExpression));
			}
			// For example, start 5 with size 5 returns rows 5 to 9. A negative start or a zero
			// size returns the full list.
			if (startRowIndex >= 0 && maximumRows > 0)
			{
				return new ModuleCollection(result.Skip(startRowIndex).Take(maximumRows).ToList());
			}
			return result;
		}
		#endregion



		#region SelectCount for query resuts
		public static int SelectCountForGetList(ModuleCriteria moduleCriteria)
		{
			// Supplies the total match count for pagers that use the paged GetList.
			return ModuleDB.SelectCountForGetList(moduleCriteria);
		}
		#endregion
		#endregion
		
		#region GetItem methods
		
		
		#region single primary key
		/// <summary>
		/// Get a single <see cref="Module"/> object by its mId Primary key.
		/// </summary>
		/// <param name="id">The primary key value</param>
		/// <returns>A single <see cref="Module"/> object.</returns>
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static Module GetItem(int id)
		{
			
			var item = ModuleDB.GetItem(id);
			return item;
		}
		#endregion
		#endregion

		#region Save method
		[DataObjectMethod(DataObjectMethodType.Update, true)]
		public static int Save(Module myModule)
		{
			// Saving an invalid module throws before any audit or write occurs.
			if(!myModule.Validate())
			{
				throw new InvalidSaveOperationException("Can't save an invalid module. Please make sure Validate() returns true before you call Save.");
			}
			// Suppress keeps these calls outside any caller transaction.
			using(var scope = new TransactionScope(TransactionScopeOption.Suppress))
			{
				// An existing module's changes are audited before the save, while the stored row
				// still holds the old values.
				if (myModule.mId != 0) AuditUpdate(myModule);

				var id = ModuleDB.Save(myModule);
				// mId is still 0 for new modules at this point, so the check must precede the
				// assignment below.
				if (myModule.mId == 0) AuditInsert(myModule, id);
				myModule.mId = id;
				scope.Complete();
				return id;
			}
		}
		#endregion

		#region Delete methods
		

		/// <summary>
		/// Deletes a single <see  cref="Module"/> from the database by its mId Primary Key.
		/// </summary>
		/// <param name="myModule">The item to delete.</param>
		/// <returns>the id of the deleted item, or 0 if nothing was deleted.</returns>
		[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(Module myModule)
		{
			// A failed delete skips the audit and returns 0.
			if (ModuleDB.Delete(myModule.mId))
			{
				AuditDelete(myModule);

				return myModule.mId;
			}
			return 0;
		}

		#endregion

		#endregion

		#region Audit Methods

		/// <summary>
		/// Receives the new id separately because the object's mId is still 0.
		/// </summary>
		private static void AuditInsert(Module myModule, int id)
		{
			var audit = new BusinessEntities.Audit
			{
				mUserId = myModule.mUserId,
				mTableId = (short)enumAuditableTable.Module,
				mRowId = id,
				mActionId = (byte)enumAuditAction.Insert
			};
			AuditDB.Save(audit);
		}

		private static void AuditDelete(Module myModule)
		{
			var myAudit = new BusinessEntities.Audit
			{
				mUserId = myModule.mUserId,
				mTableId = (short)enumAuditableTable.Module,
				mRowId = myModule.mId,
				mActionId = (byte)enumAuditAction.Delete
			};
			AuditDB.Save(myAudit);
		}


		private static void AuditUpdate(Module myModule)
		{
			// The stored row serves as the baseline for the change audit.
			var orig = GetItem(myModule.mId);
			var complete = ModuleAudit.Audit(myModule, orig);
			// A null audit result writes nothing; otherwise each entry is saved through
			// AuditManager.
			if (complete != null) foreach (BusinessEntities.Audit audit in complete)
			{
				AuditManager.Save(audit);
			}
		}

		#endregion



		#region ModuleComparer private class
		/// <summary>
		/// Sorting class for <see cref="ModuleManager" />
		/// </summary>
		private class ModuleComparer : IComparer<Module>
		{
			#region Private Fields
			private readonly string _sortColumn = "";
			private readonly bool _reverse;
			#endregion

			#region Constructors
			/// <summary>
			/// Initializes a new comparer from the given sort expression.
			/// </summary>
			/// <param name="sortExpression">The sort expression.</param>
			public ModuleComparer(string sortExpression)
			{
				if(string.IsNullOrEmpty(sortExpression))
				{
					sortExpression = "field_name desc";
				}
				// The suffix test ignores case, so "Title DESC" sets _reverse to true.
				_reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
				// For "Title desc", removing the last five characters leaves "Title".
				_sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
			}
			#endregion


                // ReSharper disable UnusedParameter.Local
                public int Compare(Module x, Module y)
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
