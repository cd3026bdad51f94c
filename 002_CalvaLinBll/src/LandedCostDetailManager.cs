    /*
     * Reads, saves and deletes landed cost detail records through LandedCostDetailDB, and writes
     * an audit record for each change. Every GetList overload funnels into one method that loads
     * the whole filtered set from the database, then sorts and pages it in memory with the private
     * comparer. Save validates first and audits an update before writing, while the stored row can
     * still be read as the old version. It audits an insert only after the write returns the new
     * id. A delete is audited only when the database reports success.
     */
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Transactions;
    using CalvaLin.Audit;
    using CalvaLin.BusinessEntities;
    using CalvaLin.Dal;
    using CalvaLin.Validation;
    using System.Data;
    using System.ComponentModel;
    namespace CalvaLin.Bll
    {
    using Audit = CalvaLin.BusinessEntities.Audit;

    [DataObject]
    public static class LandedCostDetailManager
    {
    #region "Data Retrieval"
    /// <summary>
    /// With an empty sort and -1 paging values, the full unsorted list is returned.
    /// </summary>
    [DataObjectMethod(DataObjectMethodType.Select, true)]
    public static LandedCostDetailCollection GetList()
    {
    LandedCostDetailCriteria landedcostdetailCriteria = new LandedCostDetailCriteria();
    return GetList(landedcostdetailCriteria, string.Empty, -1, -1);
    }

    [DataObjectMethod(DataObjectMethodType.Select)]
    public static LandedCostDetailCollection GetList(string sortExpression)
    {
    LandedCostDetailCriteria landedcostdetailCriteria = new LandedCostDetailCriteria();
    return GetList(landedcostdetailCriteria, sortExpression, -1, -1);
    }

    [DataObjectMethod(DataObjectMethodType.Select)]
    public static LandedCostDetailCollection GetList(int startRowIndex, int maximumRows)
    {
    LandedCostDetailCriteria landedcostdetailCriteria = new LandedCostDetailCriteria();
    return GetList(landedcostdetailCriteria, string.Empty, startRowIndex, maximumRows);
    }

    [DataObjectMethod(DataObjectMethodType.Select)]
    public static LandedCostDetailCollection GetList(LandedCostDetailCriteria landedcostdetailCriteria)
    {
    return GetList(landedcostdetailCriteria, string.Empty, -1, -1);
    }

    /// <summary>
    /// Paging runs after the whole result is loaded. With startRowIndex 20 and maximumRows 10, the
    /// items at positions 20 to 29 are copied into a new collection, and a start past the end
    /// yields an empty one. A negative start or a maximumRows of 0 or less skips paging.
    /// </summary>
    [DataObjectMethod(DataObjectMethodType.Select)]
    public static LandedCostDetailCollection GetList(LandedCostDetailCriteria landedcostdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
    {
    LandedCostDetailCollection landedcostdetailCollection = LandedCostDetailDB.GetList(landedcostdetailCriteria);

    if (!string.IsNullOrEmpty(sortExpression))
    	landedcostdetailCollection.Sort(new LandedCostDetailComparer(sortExpression));

    if (startRowIndex >= 0 && maximumRows > 0)
    	return new LandedCostDetailCollection(landedcostdetailCollection.Skip(startRowIndex).Take(maximumRows).ToList());

    return landedcostdetailCollection;
    }

    /// <summary>
    /// The count comes straight from the database for the same criteria, so sorting and paging do
    /// not affect it.
    /// </summary>
    public static int SelectCountForGetList(LandedCostDetailCriteria landedcostdetailCriteria)
    {
    return LandedCostDetailDB.SelectCountForGetList(landedcostdetailCriteria);
    }

    [DataObjectMethod(DataObjectMethodType.Select)]
    public static LandedCostDetail GetItem(int id)
    {
    LandedCostDetail myLandedCostDetail = LandedCostDetailDB.GetItem(id);
    return myLandedCostDetail;
    }
    #endregion

    #region "Data Modification"
    [DataObjectMethod(DataObjectMethodType.Update, true)]
    public static int Save(LandedCostDetail myLandedCostDetail)
    {
    if (!myLandedCostDetail.Validate())
    throw new InvalidSaveOperationException("Can't save an invalid landedcostdetail. Please make sure Validate() returns true before you call Save.");

    // Suppress keeps these calls out of any ambient transaction the caller has open, so the audit
    // and data writes are not rolled back with it.
    using (TransactionScope ts = new TransactionScope (TransactionScopeOption.Suppress))
    {
    // AuditUpdate reloads the stored row to compare against, so it must run before the save
    // overwrites it. mId is still the caller's value here, so non-zero means an existing row.
    if (myLandedCostDetail.mId != 0)
        AuditUpdate(myLandedCostDetail);
    int id = LandedCostDetailDB.Save(myLandedCostDetail);
    // mId is only replaced afterwards, so this still sees 0 for a new record, and the insert audit
    // needs the id that the save returned.
    if (myLandedCostDetail.mId == 0)
        AuditInsert(myLandedCostDetail, id);
    myLandedCostDetail.mId = id;

    ts.Complete();
    return id;
    }

    }
    [DataObjectMethod(DataObjectMethodType.Delete, true)]
    public static int Delete(LandedCostDetail myLandedCostDetail)
    {
    if (LandedCostDetailDB.Delete(myLandedCostDetail.mId))
    {
    	AuditDelete(myLandedCostDetail);
    	return myLandedCostDetail.mId;
    }
    else
    	return 0;

    }

    /// <summary>
    /// Returns the given id when the database reports success and 0 otherwise. Unlike Delete, it
    /// writes no audit record.
    /// </summary>
    public static int DeleteFromLandedCost (int landed_cost_id)
    {
    if (LandedCostDetailDB.DeleteFromLandedCost(landed_cost_id))
    	return landed_cost_id;

    return 0;

    }
    #endregion
    #region "Audits"


    private static void AuditInsert(LandedCostDetail myLandedCostDetail, int id)
    {
       Audit myAudit = new Audit();
       myAudit.mUserId = myLandedCostDetail.mUserId;
       myAudit.mTableId = (short)enumAuditableTable.LandedCostDetail;
       myAudit.mRowId = id; 
       myAudit.mActionId = (byte)enumAuditAction.Insert;//add operation
       AuditDB.Save(myAudit);
    }
    private static void AuditDelete(LandedCostDetail myLandedCostDetail)
    {
       Audit myAudit = new Audit();
       myAudit.mUserId = myLandedCostDetail.mUserId;
       myAudit.mTableId = (short)enumAuditableTable.LandedCostDetail;
       myAudit.mRowId = myLandedCostDetail.mId; 
       myAudit.mActionId = (byte)enumAuditAction.Delete;//delete operation
       AuditDB.Save(myAudit);
    
    }

    /// <summary>
    /// If the audit builder returns null, nothing is written. Each entry it returns is saved
    /// through AuditManager rather than AuditDB.
    /// </summary>
    private static void AuditUpdate(LandedCostDetail myLandedCostDetail)
    {
       LandedCostDetail myOldLandedCostDetail = LandedCostDetailManager.GetItem(myLandedCostDetail.mId);
    
       AuditCollection myAuditCollection = LandedCostDetailAudit.Audit(myLandedCostDetail, myOldLandedCostDetail);
       if (myAuditCollection != null)
            foreach(Audit myAudit in myAuditCollection)
            {
                AuditManager.AuditSave(false, myAudit);
            }  
        
    }
    #endregion
    #region Helper class
    private class LandedCostDetailComparer : IComparer<LandedCostDetail>
    {
    private string _sortColumn;
    private bool _reverse;

    /// <summary>
    /// A sort expression ending in " desc", in any case, sets reverse order and loses its last five
    /// characters, so "Field desc" gives column "Field" with _reverse true.
    /// </summary>
    public LandedCostDetailComparer(string sortExpression)
    {
    	if (string.IsNullOrEmpty(sortExpression))
    	{
    		sortExpression = "field_name desc";
    	}
    	// Determine whether the sort expression specifies reverse order.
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

    /// <summary>
    /// Only the column FIELD, matched in any case, compares mRemarks ordinally while ignoring case.
    /// Any other column name leaves every pair equal, so the sort does not order by anything.
    /// </summary>
    public int Compare(LandedCostDetail x, LandedCostDetail y)
    {

    		int returnValue = 0;
    		switch (_sortColumn.ToUpperInvariant())
    		{
    			case "FIELD":
    			returnValue = String.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
    			break;
    		}

    		// The following block reverses the return value if Descending order is requested.
    		int multiplier = 1;
    		if (_reverse)
    		{
    			multiplier = -1;
    		}
    		return returnValue * multiplier;
    }
    }
    #endregion
    }
    }
