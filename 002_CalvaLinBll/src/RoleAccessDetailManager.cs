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
    
	#region RoleAccessDetailManager

/// <summary>
/// Static data-object facade for role access details. Reads go straight to RoleAccessDetailDB, and
/// writes are validated and audited.
/// </summary>
[DataObject]
public static class RoleAccessDetailManager
{
// Select for RoleAccessDetail returning all data

	/// <summary>
	///  This method lists all the RoleAccessDetail.
	/// </summary>
	/// <returns>The List of RoleAccessDetail.</returns>
	[DataObjectMethod(DataObjectMethodType.Select, true)]
	public static RoleAccessDetailCollection GetList()
	{
		RoleAccessDetailCriteria roleaccessdetailCriteria = new RoleAccessDetailCriteria();
		// An empty sort expression and -1 paging values mean the full, unsorted collection.
		return GetList(roleaccessdetailCriteria, string.Empty, -1, -1);
	}

	/// <summary>
	///  This method lists all the RoleAccessDetail with Sorting.
	/// </summary>
	///<param name="sortExpression">sortExpression parameter takes the column name by which the list has to be sorted </param>
	/// <returns>The List of RoleAccessDetail sorted by the specified sortExpression.</returns>
	[DataObjectMethod(DataObjectMethodType.Select, false)]
	public static RoleAccessDetailCollection GetList(string sortExpression)
	{
		RoleAccessDetailCriteria roleaccessdetailCriteria = new RoleAccessDetailCriteria();
		return GetList(roleaccessdetailCriteria, sortExpression, -1, -1);
	}   

	/// <summary>
	/// Lists All the records in the RoleAccessDetail Class with Paging
	/// </summary>
	/// <param name="startRowIndex">startRowIndex parameter takes the number of rows to be skipped</param>
	/// <param name="maximumRows">maximumRows parameter takes the number of rows to be retrieved.</param>
	/// <returns>The List of RoleAccessDetail that can hold n objects where n = maximumRows.</returns>
		 [DataObjectMethod(DataObjectMethodType.Select, false)]
	public static RoleAccessDetailCollection GetList(int startRowIndex, int maximumRows)
	{
		RoleAccessDetailCriteria roleaccessdetailCriteria  = new RoleAccessDetailCriteria();
		// Paging without a sort keeps the database order.
		return GetList(roleaccessdetailCriteria, string.Empty, startRowIndex, maximumRows);
	}

	// Select for RoleAccessDetail returning filtered data

	/// <summary>
	///  This method selects values of RoleAccessDetailCriteria type and returns all the RoleAccessDetail.
	/// </summary>
	/// <param name="roleaccessdetailCriteria">The filter clause of type RoleAccessDetailCriteria</param>
	/// <returns>The List of RoleAccessDetail.</returns>		
	[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static RoleAccessDetailCollection GetList(RoleAccessDetailCriteria roleaccessdetailCriteria)
	{
		return GetList(roleaccessdetailCriteria, string.Empty, -1, -1);
	}

	/// <summary>
	/// Lists All the records in the RoleAccessDetail Class
	/// </summary>
	/// <param name="sortExpression">sortExpression parameter takes the column name by which the list has to be sorted</param>
	/// <param name="roleaccessdetailCriteria">The filter clause of type RoleAccessDetailCriteria</param>
	/// <returns>The List of RoleAccessDetail sorted by the specified sortExpression</returns>
	[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static RoleAccessDetailCollection GetList(RoleAccessDetailCriteria roleaccessdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
	{
		// The full filtered set is loaded, then sorted and paged in memory.
		RoleAccessDetailCollection roleaccessdetailCollection 
			= RoleAccessDetailDB.GetList(roleaccessdetailCriteria);

		// The comparer is only used for a non-empty expression, so its empty-input fallback is not
		// reached from here.
		if ((!string.IsNullOrEmpty(sortExpression))) 
			roleaccessdetailCollection.Sort(new RoleAccessDetailComparer(sortExpression));
		// Paging applies only with a start of 0 or more and a size above 0. Start 10 with size 5
		// gives items 11 to 15, and a start past the end gives an empty collection.
		if ((startRowIndex >= 0 && maximumRows > 0))
		{
			return new RoleAccessDetailCollection(roleaccessdetailCollection.Skip(startRowIndex).Take(maximumRows).ToList());
		}
		else
			return roleaccessdetailCollection;
}

/// <summary>
/// The database-side count of rows matching the criteria, unaffected by sort and paging.
/// </summary>
public static int SelectCountForGetList(RoleAccessDetailCriteria roleaccessdetailCriteria)
{
	return RoleAccessDetailDB.SelectCountForGetList(roleaccessdetailCriteria);
}

// Select for RoleAccessDetail - Returning single object

/// <summary>
/// Gets a single object of RoleAccessDetail Class
/// </summary>
/// <param name="id">Takes id as a parameter of Int type, to query the database and returns the matching RoleAccessDetail object </param>
/// <returns>The RoleAccessDetail object whose id is as specified in the parameter</returns>
[DataObjectMethod(DataObjectMethodType.Select, false)]
	public static RoleAccessDetail GetItem(int id)
	{
		RoleAccessDetail roleaccessdetail = RoleAccessDetailDB.GetItem(id);
		return roleaccessdetail;
	}

#region Manipulation Method Overloads
// Save for RoleAccessDetail

/// <summary>
/// Saves the RoleAccessDetail Object
/// </summary>
/// <param name="myRoleAccessDetail">RoleAccessDetail parameter takes the object of RoleAccessDetail Type, that has to be inserted or updated.</param>
/// <returns>The Id of type integer</returns>
[DataObjectMethod(DataObjectMethodType.Update, true)]
	public static int Save(RoleAccessDetail myRoleAccessDetail)
{
	// Validation runs before auditing or writing, so an invalid detail leaves no trace.
	if (myRoleAccessDetail.Validate() == false)
	{
		throw new InvalidSaveOperationException("Can't save an invalid roleaccessdetail. Please make sure Validate() returns true before you call Save.");
	}
	// With Suppress, the save and its audits run outside any ambient transaction and commit one by
	// one.
	using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
	{
		// The update audit runs before the save, because it reads the row as currently stored.
		if (myRoleAccessDetail.mId != 0)
			AuditUpdate(myRoleAccessDetail);

		int id = RoleAccessDetailDB.Save(myRoleAccessDetail);

		// mId is only replaced below, so this still tells whether the record was new.
		if (myRoleAccessDetail.mId == 0)
			AuditInsert(myRoleAccessDetail, id);

		// Gives a new record its database id, so a later Save updates it.
		myRoleAccessDetail.mId = id;

		scope.Complete();
		return id;
	} // End of Transaction Scope
}

// Delete for RoleAccessDetail

	/// <summary>
	/// Deletes the RoleAccessDetail Object
	/// </summary>
	/// <param name="myRoleAccessDetail">RoleAccessDetail parameter takes the object of RoleAccessDetail Type, that has to be deleted.</param>
	/// <returns>The Id of type integer</returns>
	[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(RoleAccessDetail myRoleAccessDetail)
	{
		// Returns the id when the delete succeeded and 0 otherwise, with an audit only on success.
		if (RoleAccessDetailDB.Delete(myRoleAccessDetail.mId) == true)
			{
				AuditDelete(myRoleAccessDetail);
				return myRoleAccessDetail.mId;
			}
			else
				return 0;
	}
#endregion

	/// <summary>
	/// Uses the id from the save, since the entity's mId is still 0 here.
	/// </summary>
	private	static void	AuditInsert(RoleAccessDetail myRoleAccessDetail, int id)
	{
		BusinessEntities.Audit audit	= new BusinessEntities.Audit();
		audit.mUserId		= myRoleAccessDetail.mUserId;
		audit.mTableId		= (short)Audit.enumAuditableTable.RoleAccessDetail;
		audit.mRowId		= id;  
		audit.mActionId		= (byte)Audit.enumAuditAction.Insert;		
		AuditDB.Save(audit);
	}

	private	static void	AuditDelete(RoleAccessDetail myRoleAccessDetail)
	{
		BusinessEntities.Audit audit = new BusinessEntities.Audit();
		audit.mUserId		= myRoleAccessDetail.mUserId;
		audit.mTableId		= (short)Audit.enumAuditableTable.RoleAccessDetail;
		audit.mRowId		= myRoleAccessDetail.mId;
		audit.mActionId		= (byte)Audit.enumAuditAction.Delete;
		AuditDB.Save(audit);
	}

	/// <summary>
	/// Fetches the stored row before it changes and lets RoleAccessDetailAudit compare the two. A
	/// null collection writes nothing.
	/// </summary>
	private	static void	AuditUpdate(RoleAccessDetail myRoleAccessDetail)
	{
		//Get the db object from Database
		RoleAccessDetail databaseRoleAccessDetail	= GetItem(myRoleAccessDetail.mId);

                AuditCollection collection = Audit.RoleAccessDetailAudit.Audit(myRoleAccessDetail, databaseRoleAccessDetail);
		if (collection != null)
			foreach (BusinessEntities.Audit auditItem in collection)
				AuditManager.Save(auditItem);
	}

	#region RoleAccessDetailComparer

	private class RoleAccessDetailComparer : IComparer<RoleAccessDetail>
	{
		private string _sortColumn;
		private bool _reverse = false;

		public RoleAccessDetailComparer(string sortExpression)
		{
			if ((string.IsNullOrEmpty(sortExpression)))
				sortExpression	= "field_name desc";

			// A trailing " desc" in any case marks a descending sort, and the five characters are
			// stripped from the column name.
			_reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
			_sortColumn = (_reverse)
			    ? sortExpression.Substring(0, sortExpression.Length - 5)
			    : sortExpression;
		    }

		    /// <summary>
		    /// These are used to sort the data
		    /// </summary>
		    /// <param name="x">RoleAccessDetail Class</param>
		    /// <param name="y">RoleAccessDetail Class</param>
		    /// <returns>Returns Negative if x is less than y, Returns Positive if x is > y, , Returns zero if x is equal to y</returns>
		    public int Compare(RoleAccessDetail x, RoleAccessDetail y)
		    {
			int result = 0; // Equal
			switch (_sortColumn.ToLowerInvariant())
			{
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
