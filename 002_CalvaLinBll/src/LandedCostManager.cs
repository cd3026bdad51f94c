    /*
     * Manages landed cost headers through LandedCostDB and carries their detail lines along on
     * save. GetList loads the filtered set from the database, then sorts and pages it in memory.
     * For an update, Save validates the header, then reports and audits the change before writing
     * it. It then saves each current detail and deletes each removed one through
     * LandedCostDetailManager, using the header's new id and user. For a new header it then writes
     * the insert audit, reloads the row to get its number, and logs a notification. mId is
     * assigned only at the end, so these checks still see the old value.
     */
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Transactions;
    using CalvaLin.BusinessEntities;
    using CalvaLin.Dal;
    using CalvaLin.Audit;
    using CalvaLin.Validation;
    using System.Data;
    using System.ComponentModel;
    using Vellaza.Qasa.Utilities;
    using Vellaza.Qasa.BusinessEntities;
    using Vellaza.Qasa.Bll;

    namespace CalvaLin.Bll
    {
    using Audit = CalvaLin.BusinessEntities.Audit;

    [DataObject]
    public static class LandedCostManager
    {
    #region "Data Retrieval"
    [DataObjectMethod(DataObjectMethodType.Select, true)]
    public static LandedCostCollection GetList()
    {
    LandedCostCriteria landedcostCriteria = new LandedCostCriteria();
    return GetList(landedcostCriteria, string.Empty, -1, -1);
    }

    [DataObjectMethod(DataObjectMethodType.Select)]
    public static LandedCostCollection GetList(string sortExpression)
    {
    LandedCostCriteria landedcostCriteria = new LandedCostCriteria();
    return GetList(landedcostCriteria, sortExpression, -1, -1);
    }

    [DataObjectMethod(DataObjectMethodType.Select)]
    public static LandedCostCollection GetList(int startRowIndex, int maximumRows)
    {
    LandedCostCriteria landedcostCriteria = new LandedCostCriteria();
    return GetList(landedcostCriteria, string.Empty, startRowIndex, maximumRows);
    }

    [DataObjectMethod(DataObjectMethodType.Select)]
    public static LandedCostCollection GetList(LandedCostCriteria landedcostCriteria)
    {
    return GetList(landedcostCriteria, string.Empty, -1, -1);
    }

    /// <summary>
    /// Sorting and paging run on the loaded list. startRowIndex 0 with maximumRows 25 keeps the
    /// first 25 entries, while a negative start or a non-positive maximum returns everything.
    /// </summary>
    [DataObjectMethod(DataObjectMethodType.Select)]
    public static LandedCostCollection GetList(LandedCostCriteria landedcostCriteria, string sortExpression, int startRowIndex, int maximumRows)
    {
    LandedCostCollection landedcostCollection = LandedCostDB.GetList(landedcostCriteria);

    if (!string.IsNullOrEmpty(sortExpression))
    	landedcostCollection.Sort(new LandedCostComparer(sortExpression));

    if (startRowIndex >= 0 && maximumRows > 0)
    	return new LandedCostCollection(landedcostCollection.Skip(startRowIndex).Take(maximumRows).ToList());

    return landedcostCollection;
    }

    /// <summary>
    /// Counts in the database with the same criteria, independent of any sort or page.
    /// </summary>
    public static int SelectCountForGetList(LandedCostCriteria landedcostCriteria)
    {
    return LandedCostDB.SelectCountForGetList(landedcostCriteria);
    }

    [DataObjectMethod(DataObjectMethodType.Select)]
    public static LandedCost GetItem(int id)
    {
    LandedCost myLandedCost = LandedCostDB.GetItem(id);
    return myLandedCost;
    }
    #endregion

    #region "Data Modification"
    [DataObjectMethod(DataObjectMethodType.Update, true)]
    public static int Save(LandedCost myLandedCost)
    {
    if (!myLandedCost.Validate())
    throw new InvalidSaveOperationException("Can't save an invalid landedcost. Please make sure Validate() returns true before you call Save.");

    // Suppress keeps the header, detail and audit writes out of any ambient transaction, so a
    // later failure in this method does not undo writes already made.
    using (TransactionScope ts = new TransactionScope (TransactionScopeOption.Suppress))
    {
    // On an existing header, the change is reported by number and audited before the write, while
    // the stored row still holds the old values for the comparison.
    if (myLandedCost.mId != 0)
    {
        MessageUtil.TransactChanged(myLandedCost.mNumber);
        AuditUpdate(myLandedCost);
    }
    int id = LandedCostDB.Save(myLandedCost);

        // Each detail gets the header id returned by the save, so the lines of a new header link
        // to it, and the header's user, so their audits name it. A detail that fails validation
        // throws from here after the header has already been written.
        if (myLandedCost.mLandedCostDetailCollection != null)
            {
                foreach (LandedCostDetail myLandedCostDetails in myLandedCost.mLandedCostDetailCollection)
                {
                    myLandedCostDetails.mLandedCostId = id;
                    myLandedCostDetails.mUserId = myLandedCost.mUserId;

                    LandedCostDetailManager.Save(myLandedCostDetails);
                }
            }

            // Removed lines are deleted one by one, carrying the header's user for their audit.
            // The result of each delete is not checked.
            if (myLandedCost.mDeletedLandedCostDetailCollection != null)
            {
                foreach (LandedCostDetail myLandedCostDetails in myLandedCost.mDeletedLandedCostDetailCollection)
                {
                    myLandedCostDetails.mUserId = myLandedCost.mUserId;
                    LandedCostDetailManager.Delete(myLandedCostDetails);
                }
            }
    // mId is still the caller's value, so 0 marks a new header. The row is reloaded so that the
    // number used in the message and the notification text is the stored one.
    if (myLandedCost.mId == 0)
        {
        AuditInsert(myLandedCost, id);
        LandedCost transaction = LandedCostManager.GetItem(id);
        MessageUtil.TransactSaved(transaction.mNumber);
        NotificationLogsDB.SaveNotif(myLandedCost.mUserId, id,
                                 string.Format("{0} {1}", transaction.mNumber, NotificationLogsMessages.transaction_posted),
                                 (int)enumAuditableTable.NotificationLogs, NotificationLogsMessages.transaction);
        }
    myLandedCost.mId = id;

    ts.Complete();
    return id;
    }

    }
    /// <summary>
    /// Only the header row is removed and audited here; this method does not touch the detail
    /// lines.
    /// </summary>
    [DataObjectMethod(DataObjectMethodType.Delete, true)]
    public static int Delete(LandedCost myLandedCost)
    {
    if (LandedCostDB.Delete(myLandedCost.mId))
    {
    	AuditDelete(myLandedCost);
    	return myLandedCost.mId;
    }
    else
    	return 0;

    }
    #endregion
    #region "Audits"


    private static void AuditInsert(LandedCost myLandedCost, int id)
    {
       Audit myAudit = new Audit();
       myAudit.mUserId = myLandedCost.mUserId;
       myAudit.mTableId = (short)enumAuditableTable.LandedCost;
       myAudit.mRowId = id; 
       myAudit.mActionId = (byte)enumAuditAction.Insert;//add operation
       AuditDB.Save(myAudit);
    }
    private static void AuditDelete(LandedCost myLandedCost)
    {
       Audit myAudit = new Audit();
       myAudit.mUserId = myLandedCost.mUserId;
       myAudit.mTableId = (short)enumAuditableTable.LandedCost;
       myAudit.mRowId = myLandedCost.mId; 
       myAudit.mActionId = (byte)enumAuditAction.Delete;//delete operation
       AuditDB.Save(myAudit);
    
    }

    /// <summary>
    /// Loads the stored header as the old version and saves each entry the audit builder returns. A
    /// null result saves nothing.
    /// </summary>
    private static void AuditUpdate(LandedCost myLandedCost)
    {
       LandedCost myOldLandedCost = LandedCostManager.GetItem(myLandedCost.mId);
    
       AuditCollection myAuditCollection = CalvaLin.Audit.LandedCostAudit.Audit(myLandedCost, myOldLandedCost);
       if (myAuditCollection != null)
            foreach(Audit myAudit in myAuditCollection)
            {
                AuditManager.AuditSave(false, myAudit);
            }  
        
    }
    #endregion
    #region Helper class
    private class LandedCostComparer : IComparer<LandedCost>
    {
    private string _sortColumn;
    private bool _reverse;

    /// <summary>
    /// A trailing " desc", in any case, turns on reverse order and is cut off, so "field DESC"
    /// becomes column "field" with _reverse true.
    /// </summary>
    public LandedCostComparer(string sortExpression)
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
    /// Only FIELD, in any case, compares mRemarks ordinally without regard to case. Every other
    /// column returns 0, leaving all pairs equal.
    /// </summary>
    public int Compare(LandedCost x, LandedCost y)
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
