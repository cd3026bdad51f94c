#region Using Directives
using System;
using System.Data;
using System.ComponentModel;
using System.Transactions;
using System.Collections.Generic;
using System.Linq;

using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;

#endregion
namespace CalvaLin.Bll
{

	#region ReturnToWarehouseDetailManager

/// <summary>
/// Static data-object facade for return detail lines. Reads go straight to
/// ReturnToWarehouseDetailDB, and writes are validated first and leave an audit record. The
/// DataObject attributes let data source controls discover these methods.
/// </summary>
[DataObject]
public static class ReturnToWarehouseDetailManager
{
// Select for ReturnToWarehouseDetail returning all data

	/// <summary>
	///  This method lists all the ReturnToWarehouseDetail.
	/// </summary>
	/// <returns>The List of ReturnToWarehouseDetail.</returns>
	[DataObjectMethod(DataObjectMethodType.Select, true)]
	public static ReturnToWarehouseDetailCollection GetList()
	{
		ReturnToWarehouseDetailCriteria returntowarehousedetailCriteria = new ReturnToWarehouseDetailCriteria();
		// An empty sort expression and -1 paging values mean the full, unsorted collection.
		return GetList(returntowarehousedetailCriteria, string.Empty, -1, -1);
	}

	/// <summary>
	///  This method lists all the ReturnToWarehouseDetail with Sorting.
	/// </summary>
	///<param name="sortExpression">sortExpression parameter takes the column name by which the list has to be sorted </param>
	/// <returns>The List of ReturnToWarehouseDetail sorted by the specified sortExpression.</returns>
	[DataObjectMethod(DataObjectMethodType.Select, false)]
	public static ReturnToWarehouseDetailCollection GetList(string sortExpression)
	{
		ReturnToWarehouseDetailCriteria returntowarehousedetailCriteria = new ReturnToWarehouseDetailCriteria();
		return GetList(returntowarehousedetailCriteria, sortExpression, -1, -1);
	}   

	/// <summary>
	/// Lists All the records in the ReturnToWarehouseDetail Class with Paging
	/// </summary>
	/// <param name="startRowIndex">startRowIndex parameter takes the number of rows to be skipped</param>
	/// <param name="maximumRows">maximumRows parameter takes the number of rows to be retrieved.</param>
	/// <returns>The List of ReturnToWarehouseDetail that can hold n objects where n = maximumRows.</returns>
		 [DataObjectMethod(DataObjectMethodType.Select, false)]
	public static ReturnToWarehouseDetailCollection GetList(int startRowIndex, int maximumRows)
	{
		ReturnToWarehouseDetailCriteria returntowarehousedetailCriteria  = new ReturnToWarehouseDetailCriteria();
		// Paging without a sort keeps whatever order the database returned.
		return GetList(returntowarehousedetailCriteria, string.Empty, startRowIndex, maximumRows);
	}

	// Select for ReturnToWarehouseDetail returning filtered data

	/// <summary>
	///  This method selects values of ReturnToWarehouseDetailCriteria type and returns all the ReturnToWarehouseDetail.
	/// </summary>
	/// <param name="returntowarehousedetailCriteria">The filter clause of type ReturnToWarehouseDetailCriteria</param>
	/// <returns>The List of ReturnToWarehouseDetail.</returns>		
	[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ReturnToWarehouseDetailCollection GetList(ReturnToWarehouseDetailCriteria returntowarehousedetailCriteria)
	{
		return GetList(returntowarehousedetailCriteria, string.Empty, -1, -1);
	}

	/// <summary>
	/// Lists All the records in the ReturnToWarehouseDetail Class
	/// </summary>
	/// <param name="sortExpression">sortExpression parameter takes the column name by which the list has to be sorted</param>
	/// <param name="returntowarehousedetailCriteria">The filter clause of type ReturnToWarehouseDetailCriteria</param>
	/// <returns>The List of ReturnToWarehouseDetail sorted by the specified sortExpression</returns>
	[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static ReturnToWarehouseDetailCollection GetList(ReturnToWarehouseDetailCriteria returntowarehousedetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
	{
		// All matching rows are loaded first, and the sorting and paging below happen in memory on
		// that full set.
		ReturnToWarehouseDetailCollection returntowarehousedetailCollection 
			= ReturnToWarehouseDetailDB.GetList(returntowarehousedetailCriteria);

		// The comparer is only built for a non-empty expression, so its own empty-input fallback
		// is never reached from here.
		if ((!string.IsNullOrEmpty(sortExpression)))
			returntowarehousedetailCollection.Sort(new ReturnToWarehouseDetailComparer(sortExpression));
		// Both bounds must hold, or everything is returned. With start 20 and size 10 the result
		// holds items 21 to 30, and a start past the end gives an empty collection.
		if ((startRowIndex >= 0 && maximumRows > 0))
		{
			return new ReturnToWarehouseDetailCollection(returntowarehousedetailCollection.Skip(startRowIndex).Take(maximumRows).ToList());
		}
		else
			return returntowarehousedetailCollection;
}

/// <summary>
/// Counts matching rows on the database side, ignoring sort and paging, so a pager can show the
/// total.
/// </summary>
public static int SelectCountForGetList(ReturnToWarehouseDetailCriteria returntowarehousedetailCriteria)
{
	return ReturnToWarehouseDetailDB.SelectCountForGetList(returntowarehousedetailCriteria);
}

// Select for ReturnToWarehouseDetail - Returning single object

/// <summary>
/// Gets a single object of ReturnToWarehouseDetail Class
/// </summary>
/// <param name="id">Takes id as a parameter of Int type, to query the database and returns the matching ReturnToWarehouseDetail object </param>
/// <returns>The ReturnToWarehouseDetail object whose id is as specified in the parameter</returns>
[DataObjectMethod(DataObjectMethodType.Select, false)]
	public static ReturnToWarehouseDetail GetItem(int id)
	{
		ReturnToWarehouseDetail returntowarehousedetail = ReturnToWarehouseDetailDB.GetItem(id);
		return returntowarehousedetail;
	}

#region Manipulation Method Overloads
// Save for ReturnToWarehouseDetail

/// <summary>
/// Saves the ReturnToWarehouseDetail Object
/// </summary>
/// <param name="myReturnToWarehouseDetail">ReturnToWarehouseDetail parameter takes the object of ReturnToWarehouseDetail Type, that has to be inserted or updated.</param>
/// <returns>The Id of type integer</returns>
[DataObjectMethod(DataObjectMethodType.Update, true)]
	public static int Save(ReturnToWarehouseDetail myReturnToWarehouseDetail)
{
	// Validation runs before any audit or write, so an invalid line leaves no audit entry and no
	// saved row.
	if (myReturnToWarehouseDetail.Validate() == false)
	{
		throw new InvalidSaveOperationException("Can't save an invalid returntowarehousedetail. Please make sure Validate() returns true before you call Save.");
	}
	// Suppress runs this body outside any ambient transaction, so the save and each audit write
	// commit on their own.
	using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
	{
		// The update audit has to run before the save, because it reads the stored row to compare
		// with the incoming one.
		if (myReturnToWarehouseDetail.mId != 0)
			AuditUpdate(myReturnToWarehouseDetail);

		int id = ReturnToWarehouseDetailDB.Save(myReturnToWarehouseDetail);

		// mId still holds the caller's value here and is only overwritten below, so moving that
		// assignment up would skip the insert audit.
		if (myReturnToWarehouseDetail.mId == 0)
			AuditInsert(myReturnToWarehouseDetail, id);

		// Gives a newly inserted line its database id, so a second Save updates instead of
		// inserting.
		myReturnToWarehouseDetail.mId = id;

		scope.Complete();
		return id;
	} // End of Transaction Scope
}

// Delete for ReturnToWarehouseDetail

	/// <summary>
	/// Deletes the ReturnToWarehouseDetail Object
	/// </summary>
	/// <param name="myReturnToWarehouseDetail">ReturnToWarehouseDetail parameter takes the object of ReturnToWarehouseDetail Type, that has to be deleted.</param>
	/// <returns>The Id of type integer</returns>
	[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(ReturnToWarehouseDetail myReturnToWarehouseDetail)
	{
		// Returns the deleted id on success and 0 otherwise, and the audit is written only when
		// the delete succeeded.
		if (ReturnToWarehouseDetailDB.Delete(myReturnToWarehouseDetail.mId) == true)
			{
				AuditDelete(myReturnToWarehouseDetail);
				return myReturnToWarehouseDetail.mId;
			}
			else
				return 0;
	}
#endregion

	/// <summary>
	/// Uses the id returned by the save, since the entity's mId is still 0 when this runs.
	/// </summary>
	private	static void	AuditInsert(ReturnToWarehouseDetail myReturnToWarehouseDetail, int id)
	{
		BusinessEntities.Audit audit	= new BusinessEntities.Audit();
		audit.mUserId		= myReturnToWarehouseDetail.mUserId;
		audit.mTableId		= (short)Audit.enumAuditableTable.ReturnToWarehouseDetail;
		audit.mRowId		= id;  
		audit.mActionId		= (byte)Audit.enumAuditAction.Insert;		
		AuditDB.Save(audit);
	}

	private	static void	AuditDelete(ReturnToWarehouseDetail myReturnToWarehouseDetail)
	{
		BusinessEntities.Audit audit = new BusinessEntities.Audit();
		audit.mUserId		= myReturnToWarehouseDetail.mUserId;
		audit.mTableId		= (short)Audit.enumAuditableTable.ReturnToWarehouseDetail;
		audit.mRowId		= myReturnToWarehouseDetail.mId;
		audit.mActionId		= (byte)Audit.enumAuditAction.Delete;
		AuditDB.Save(audit);
	}

	/// <summary>
	/// Reads the stored row before it is overwritten and passes both copies to
	/// ReturnToWarehouseDetailAudit. A null result writes no audit.
	/// </summary>
	private	static void	AuditUpdate(ReturnToWarehouseDetail myReturnToWarehouseDetail)
	{
		//Get the db object from Database
		ReturnToWarehouseDetail databaseReturnToWarehouseDetail	= GetItem(myReturnToWarehouseDetail.mId);

                AuditCollection collection = Audit.ReturnToWarehouseDetailAudit.Audit(myReturnToWarehouseDetail, databaseReturnToWarehouseDetail);
		if (collection != null)
			foreach (BusinessEntities.Audit auditItem in collection)
				AuditManager.AuditSave(false, auditItem);
	}

	#region ReturnToWarehouseDetailComparer

	/// <summary>
	/// A sort expression is a column name with an optional trailing " desc", matched
	/// case-insensitively.
	/// </summary>
	private class ReturnToWarehouseDetailComparer : IComparer<ReturnToWarehouseDetail>
	{
		private string _sortColumn;
		private bool _reverse = false;

		public ReturnToWarehouseDetailComparer(string sortExpression)
		{
			if ((string.IsNullOrEmpty(sortExpression)))
				sortExpression	= "field_name desc";

			// For example, "Field DESC" sets _reverse and drops the last five characters, leaving
			// "Field".
			_reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
			if (_reverse)
				_sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
			else
				_sortColumn = sortExpression;
		}

		/// <summary>
		/// These are used to sort the data
		/// </summary>
		/// <param name="x">ReturnToWarehouseDetail Class</param>
		/// <param name="y">ReturnToWarehouseDetail Class</param>
		/// <returns>Returns Negative if x is less than y, Returns Positive if x is > y, , Returns zero if x is equal to y</returns>
		public int Compare(ReturnToWarehouseDetail x, ReturnToWarehouseDetail y)
		{
                        int result = 0;// Equal
				// Only the column FIELD compares anything, by mRemarks ignoring case. Any other
				// name leaves every pair equal.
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
