#region Using Directives
using System;
using System.Data;
using System.ComponentModel;
using System.Transactions;
using System.Collections.Generic;

using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using System.Linq;

#endregion
namespace CalvaLin.Bll
{
    
	#region ReturnToWarehouseManager

/// <summary>
/// Static data-object facade for warehouse returns. Saving a return also writes and removes its
/// detail lines through ReturnToWarehouseDetailManager, so their validation and audits apply too.
/// </summary>
[DataObject]
public static class ReturnToWarehouseManager
{
// Select for ReturnToWarehouse returning all data

	/// <summary>
	///  This method lists all the ReturnToWarehouse.
	/// </summary>
	/// <returns>The List of ReturnToWarehouse.</returns>
	[DataObjectMethod(DataObjectMethodType.Select, true)]
	public static ReturnToWarehouseCollection GetList()
	{
		ReturnToWarehouseCriteria returntowarehouseCriteria = new ReturnToWarehouseCriteria();
		// An empty sort expression and -1 paging values mean the full, unsorted collection.
		return GetList(returntowarehouseCriteria, string.Empty, -1, -1);
	}

	/// <summary>
	///  This method lists all the ReturnToWarehouse with Sorting.
	/// </summary>
	///<param name="sortExpression">sortExpression parameter takes the column name by which the list has to be sorted </param>
	/// <returns>The List of ReturnToWarehouse sorted by the specified sortExpression.</returns>
	[DataObjectMethod(DataObjectMethodType.Select, false)]
	public static ReturnToWarehouseCollection GetList(string sortExpression)
	{
		ReturnToWarehouseCriteria returntowarehouseCriteria = new ReturnToWarehouseCriteria();
		return GetList(returntowarehouseCriteria, sortExpression, -1, -1);
	}   

	/// <summary>
	/// Lists All the records in the ReturnToWarehouse Class with Paging
	/// </summary>
	/// <param name="startRowIndex">startRowIndex parameter takes the number of rows to be skipped</param>
	/// <param name="maximumRows">maximumRows parameter takes the number of rows to be retrieved.</param>
	/// <returns>The List of ReturnToWarehouse that can hold n objects where n = maximumRows.</returns>
		 [DataObjectMethod(DataObjectMethodType.Select, false)]
	public static ReturnToWarehouseCollection GetList(int startRowIndex, int maximumRows)
	{
		ReturnToWarehouseCriteria returntowarehouseCriteria  = new ReturnToWarehouseCriteria();
		// Paging without a sort keeps the order the database returned.
		return GetList(returntowarehouseCriteria, string.Empty, startRowIndex, maximumRows);
	}

	// Select for ReturnToWarehouse returning filtered data

	/// <summary>
	///  This method selects values of ReturnToWarehouseCriteria type and returns all the ReturnToWarehouse.
	/// </summary>
	/// <param name="returntowarehouseCriteria">The filter clause of type ReturnToWarehouseCriteria</param>
	/// <returns>The List of ReturnToWarehouse.</returns>		
	[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ReturnToWarehouseCollection GetList(ReturnToWarehouseCriteria returntowarehouseCriteria)
	{
		return GetList(returntowarehouseCriteria, string.Empty, -1, -1);
	}

	/// <summary>
	/// Lists All the records in the ReturnToWarehouse Class
	/// </summary>
	/// <param name="sortExpression">sortExpression parameter takes the column name by which the list has to be sorted</param>
	/// <param name="returntowarehouseCriteria">The filter clause of type ReturnToWarehouseCriteria</param>
	/// <returns>The List of ReturnToWarehouse sorted by the specified sortExpression</returns>
	[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ReturnToWarehouseCollection GetList(ReturnToWarehouseCriteria returntowarehouseCriteria, string sortExpression, int startRowIndex, int maximumRows)
	{
		// Every row matching the criteria is fetched, and sorting and paging are then done in
		// memory.
		ReturnToWarehouseCollection returntowarehouseCollection 
			= ReturnToWarehouseDB.GetList(returntowarehouseCriteria);

		// The comparer is only created for a non-empty expression, so its empty-input fallback
		// never applies here.
		if ((!string.IsNullOrEmpty(sortExpression)))
			returntowarehouseCollection.Sort(new ReturnToWarehouseComparer(sortExpression));
		// A negative start or a non-positive size returns the whole collection. Start 0 with size
		// 25 gives the first 25 items, and a start beyond the end gives an empty collection.
		if ((startRowIndex >= 0 && maximumRows > 0))
		{
			return new ReturnToWarehouseCollection(returntowarehouseCollection.Skip(startRowIndex).Take(maximumRows).ToList());
		}
		else
			return returntowarehouseCollection;
}

/// <summary>
/// Counts matching rows in the database regardless of sort and paging, for pagers that need the
/// total.
/// </summary>
public static int SelectCountForGetList(ReturnToWarehouseCriteria returntowarehouseCriteria)
{
	return ReturnToWarehouseDB.SelectCountForGetList(returntowarehouseCriteria);
}

// Select for ReturnToWarehouse - Returning single object

/// <summary>
/// Gets a single object of ReturnToWarehouse Class
/// </summary>
/// <param name="id">Takes id as a parameter of Int type, to query the database and returns the matching ReturnToWarehouse object </param>
/// <returns>The ReturnToWarehouse object whose id is as specified in the parameter</returns>
[DataObjectMethod(DataObjectMethodType.Select, false)]
	public static ReturnToWarehouse GetItem(int id)
	{
		ReturnToWarehouse returntowarehouse = ReturnToWarehouseDB.GetItem(id);
		return returntowarehouse;
	}

#region Manipulation Method Overloads
// Save for ReturnToWarehouse

/// <summary>
/// Saves the ReturnToWarehouse Object
/// </summary>
/// <param name="myReturnToWarehouse">ReturnToWarehouse parameter takes the object of ReturnToWarehouse Type, that has to be inserted or updated.</param>
/// <returns>The Id of type integer</returns>
[DataObjectMethod(DataObjectMethodType.Update, true)]
	public static int Save(ReturnToWarehouse myReturnToWarehouse)
{
	// Validation comes before any audit or write, so an invalid return saves nothing and leaves no
	// audit entry.
	if (myReturnToWarehouse.Validate() == false)
	{
		throw new InvalidSaveOperationException("Can't save an invalid returntowarehouse. Please make sure Validate() returns true before you call Save.");
	}
	// Suppress keeps the body out of any ambient transaction, so the return, its detail lines and
	// the audits each commit separately.
	using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
	{
		// The update audit must precede the save, because it compares against the row still stored
		// in the database.
		if (myReturnToWarehouse.mId != 0)
			AuditUpdate(myReturnToWarehouse);

		int id = ReturnToWarehouseDB.Save(myReturnToWarehouse);

                //Save collection for ReturnToWarehouseDetail with Foreign Key - ReturnToWarehouseId
                if (myReturnToWarehouse.mReturnToWarehouseDetailCollection != null)
                {
                    // Lines are saved after the return, so a new return already has its id to give
                    // them as the foreign key.
                    foreach (ReturnToWarehouseDetail returntowarehousedetail in myReturnToWarehouse.mReturnToWarehouseDetailCollection)
                    {
                        // Overwrites any existing foreign key, which moves every listed line under
                        // this return.
                        returntowarehousedetail.mReturnToWarehouseId = id;
                        returntowarehousedetail.mUserFullName = myReturnToWarehouse.mUserFullName;
                        // Each line is validated in its own Save and throws if invalid, after the
                        // return and any earlier lines have already been written.
                        ReturnToWarehouseDetailManager.Save(returntowarehousedetail);
                    }
                }
                ////Deleting collection of ReturnToWarehouseDetail with Foreign Key as ReturnToWarehouseId
		if (myReturnToWarehouse.mDeletedReturnToWarehouseDetailCollection != null)
		{
	                // Removed lines are deleted after the saves, and a line that fails to delete
	                // only gets 0 back, with no error.
	                foreach (ReturnToWarehouseDetail returntowarehousedetail in myReturnToWarehouse.mDeletedReturnToWarehouseDetailCollection)
	                {
				// Copied so the delete audit of each line records the same user as the return.
				returntowarehousedetail.mUserId = myReturnToWarehouse.mUserId;
	                        ReturnToWarehouseDetailManager.Delete(returntowarehousedetail);
	                }
		}
		// mId still holds the value the caller passed in, so this sees whether the return was new
		// even after the line saves.
		if (myReturnToWarehouse.mId == 0)
			AuditInsert(myReturnToWarehouse, id);

		// Sets the new id on the caller's object, so saving it again performs an update.
		myReturnToWarehouse.mId = id;

		scope.Complete();
		return id;
	} // End of Transaction Scope
}

// Delete for ReturnToWarehouse

	/// <summary>
	/// Deletes the ReturnToWarehouse Object
	/// </summary>
	/// <param name="myReturnToWarehouse">ReturnToWarehouse parameter takes the object of ReturnToWarehouse Type, that has to be deleted.</param>
	/// <returns>The Id of type integer</returns>
	[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(ReturnToWarehouse myReturnToWarehouse)
	{
		// Returns the id when the delete succeeded and 0 otherwise, and only a successful delete
		// is audited.
		if (ReturnToWarehouseDB.Delete(myReturnToWarehouse.mId) == true)
			{
				AuditDelete(myReturnToWarehouse);
				return myReturnToWarehouse.mId;
			}
			else
				return 0;
	}
#endregion

	/// <summary>
	/// Takes the id from the save, since the entity's mId is still 0 at this point.
	/// </summary>
	private	static void	AuditInsert(ReturnToWarehouse myReturnToWarehouse, int id)
	{
		BusinessEntities.Audit audit	= new BusinessEntities.Audit();
		audit.mUserId		= myReturnToWarehouse.mUserId;
		audit.mTableId		= (short)Audit.enumAuditableTable.ReturnToWarehouse;
		audit.mRowId		= id;  
		audit.mActionId		= (byte)Audit.enumAuditAction.Insert;		
		AuditDB.Save(audit);
	}

	private	static void	AuditDelete(ReturnToWarehouse myReturnToWarehouse)
	{
		BusinessEntities.Audit audit = new BusinessEntities.Audit();
		audit.mUserId		= myReturnToWarehouse.mUserId;
		audit.mTableId		= (short)Audit.enumAuditableTable.ReturnToWarehouse;
		audit.mRowId		= myReturnToWarehouse.mId;
		audit.mActionId		= (byte)Audit.enumAuditAction.Delete;
		AuditDB.Save(audit);
	}

	/// <summary>
	/// Loads the stored row before the save replaces it and lets ReturnToWarehouseAudit compare the
	/// two. A null result writes nothing.
	/// </summary>
	private	static void	AuditUpdate(ReturnToWarehouse myReturnToWarehouse)
	{
		//Get the db object from Database
		ReturnToWarehouse databaseReturnToWarehouse	= GetItem(myReturnToWarehouse.mId);

                AuditCollection collection = Audit.ReturnToWarehouseAudit.Audit(myReturnToWarehouse, databaseReturnToWarehouse);
		if (collection != null)
			foreach (BusinessEntities.Audit auditItem in collection)
				AuditManager.AuditSave(false, auditItem);
	}

	#region ReturnToWarehouseComparer

	/// <summary>
	/// The sort expression is a column name, optionally followed by " desc" in any case.
	/// </summary>
	private class ReturnToWarehouseComparer : IComparer<ReturnToWarehouse>
	{
		private string _sortColumn;
		private bool _reverse = false;

		public ReturnToWarehouseComparer(string sortExpression)
		{
			if ((string.IsNullOrEmpty(sortExpression)))
				sortExpression	= "field_name desc";

			// For example, "field desc" sets _reverse and cutting five characters leaves "field".
			_reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
			if (_reverse)
				_sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
			else
				_sortColumn = sortExpression;
		}

		/// <summary>
		/// These are used to sort the data
		/// </summary>
		/// <param name="x">ReturnToWarehouse Class</param>
		/// <param name="y">ReturnToWarehouse Class</param>
		/// <returns>Returns Negative if x is less than y, Returns Positive if x is > y, , Returns zero if x is equal to y</returns>
		public int Compare(ReturnToWarehouse x, ReturnToWarehouse y)
		{
                        int result = 0;// Equal
				// Only FIELD sorts, by mRemarks ignoring case, and any other column name compares
				// every pair as equal.
				switch (_sortColumn.ToUpperInvariant())
				{
					//Sorting based on Remarks
					case "FIELD":
						result = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
						break;
				}

			/* invert the value returned by String.Compare if the column is sorted 
			 * in descending order
			 */
			int num = 1;
			if (_reverse)
				num = -1;

			return result * num;
		}
	}
	#endregion

}
	#endregion
}
