    /*
     * Loads, saves and deletes machine and preventive records through MachineAndPreventiveDB, and
     * records each change in the audit tables. All GetList overloads reach one method that loads
     * the filtered rows, sorts them in memory when a sort expression is given, and pages them with
     * Skip and Take. Save rejects invalid objects and audits an update before writing, so the
     * stored row can serve as the old version. It audits an insert after the write returns the new
     * id. Delete writes an audit only when the database reports the row was removed.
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
    public static class MachineAndPreventiveManager
    {
    #region "Data Retrieval"
    [DataObjectMethod(DataObjectMethodType.Select, true)]
    public static MachineAndPreventiveCollection GetList()
    {
    MachineAndPreventiveCriteria machineAndPreventiveCriteria = new MachineAndPreventiveCriteria();
    return GetList(machineAndPreventiveCriteria, string.Empty, -1, -1);
    }

    [DataObjectMethod(DataObjectMethodType.Select)]
    public static MachineAndPreventiveCollection GetList(string sortExpression)
    {
    MachineAndPreventiveCriteria machineAndPreventiveCriteria = new MachineAndPreventiveCriteria();
    return GetList(machineAndPreventiveCriteria, sortExpression, -1, -1);
    }

    [DataObjectMethod(DataObjectMethodType.Select)]
    public static MachineAndPreventiveCollection GetList(int startRowIndex, int maximumRows)
    {
    MachineAndPreventiveCriteria machineAndPreventiveCriteria = new MachineAndPreventiveCriteria();
    return GetList(machineAndPreventiveCriteria, string.Empty, startRowIndex, maximumRows);
    }

    [DataObjectMethod(DataObjectMethodType.Select)]
    public static MachineAndPreventiveCollection GetList(MachineAndPreventiveCriteria machineAndPreventiveCriteria)
    {
    return GetList(machineAndPreventiveCriteria, string.Empty, -1, -1);
    }

    /// <summary>
    /// With startRowIndex 10 and maximumRows 5, the rows at positions 10 to 14 are returned as a
    /// new collection. A negative start or a maximum of 0 or less returns the whole sorted list.
    /// </summary>
    [DataObjectMethod(DataObjectMethodType.Select)]
    public static MachineAndPreventiveCollection GetList(MachineAndPreventiveCriteria machineAndPreventiveCriteria, string sortExpression, int startRowIndex, int maximumRows)
    {
    MachineAndPreventiveCollection machineAndPreventiveCollection = MachineAndPreventiveDB.GetList(machineAndPreventiveCriteria);

    if (!string.IsNullOrEmpty(sortExpression))
    	machineAndPreventiveCollection.Sort(new MachineAndPreventiveComparer(sortExpression));

    if (startRowIndex >= 0 && maximumRows > 0)
    	return new MachineAndPreventiveCollection(machineAndPreventiveCollection.Skip(startRowIndex).Take(maximumRows).ToList());

    return machineAndPreventiveCollection;
    }

    /// <summary>
    /// Counts matching rows in the database; sorting and paging play no part.
    /// </summary>
    public static int SelectCountForGetList(MachineAndPreventiveCriteria machineAndPreventiveCriteria)
    {
    return MachineAndPreventiveDB.SelectCountForGetList(machineAndPreventiveCriteria);
    }

    [DataObjectMethod(DataObjectMethodType.Select)]
    public static MachineAndPreventive GetItem(int id)
    {
    MachineAndPreventive myMachineAndPreventive = MachineAndPreventiveDB.GetItem(id);
    return myMachineAndPreventive;
    }
    #endregion

    #region "Data Modification"
    [DataObjectMethod(DataObjectMethodType.Update, true)]
    public static int Save(MachineAndPreventive myMachineAndPreventive)
    {
    if (!myMachineAndPreventive.Validate())
    throw new InvalidSaveOperationException("Can't save an invalid meter. Please make sure Validate() returns true before you call Save.");

    // Suppress runs the audit and data writes outside any ambient transaction the caller holds, so
    // they are not rolled back with it.
    using (TransactionScope ts = new TransactionScope (TransactionScopeOption.Suppress))
    {
    // AuditUpdate reloads the stored row for comparison, so it has to run before the save
    // overwrites it. A non-zero mId marks an existing record.
    if (myMachineAndPreventive.mId != 0)
        AuditUpdate(myMachineAndPreventive);
    int id = MachineAndPreventiveDB.Save(myMachineAndPreventive);
    // mId is assigned only on the next line, so a new record is still recognised here and audited
    // with the id the save returned.
    if (myMachineAndPreventive.mId == 0)
        AuditInsert(myMachineAndPreventive, id);
    myMachineAndPreventive.mId = id;

    ts.Complete();
    return id;
    }

    }
    /// <summary>
    /// Returns the record's id when the database delete succeeds and 0 otherwise, and writes the
    /// delete audit only in the first case.
    /// </summary>
    [DataObjectMethod(DataObjectMethodType.Delete, true)]
    public static int Delete(MachineAndPreventive myMachineAndPreventive)
    {
    if (MachineAndPreventiveDB.Delete(myMachineAndPreventive.mId))
    {
    	AuditDelete(myMachineAndPreventive);
    	return myMachineAndPreventive.mId;
    }
    else
    	return 0;

    }
    #endregion
    #region "Audits"


    private static void AuditInsert(MachineAndPreventive myMachineAndPreventive, int id)
    {
       Audit myAudit = new Audit();
       myAudit.mUserId = myMachineAndPreventive.mUserId;
       myAudit.mTableId = (short)enumAuditableTable.MachineAndPreventive;
       myAudit.mRowId = id; 
       myAudit.mActionId = (byte)enumAuditAction.Insert;//add operation
       AuditDB.Save(myAudit);
    }
    private static void AuditDelete(MachineAndPreventive myMachineAndPreventive)
    {
       Audit myAudit = new Audit();
       myAudit.mUserId = myMachineAndPreventive.mUserId;
       myAudit.mTableId = (short)enumAuditableTable.MachineAndPreventive;
       myAudit.mRowId = myMachineAndPreventive.mId; 
       myAudit.mActionId = (byte)enumAuditAction.Delete;//delete operation
       AuditDB.Save(myAudit);
    
    }

    /// <summary>
    /// Each audit entry built from the new and stored versions is saved through AuditManager. A
    /// null collection writes nothing.
    /// </summary>
    private static void AuditUpdate(MachineAndPreventive myMachineAndPreventive)
    {
       MachineAndPreventive myOldMachineAndPreventive = MachineAndPreventiveManager.GetItem(myMachineAndPreventive.mId);
    
       AuditCollection myAuditCollection = MachineAndPreventiveAudit.Audit(myMachineAndPreventive, myOldMachineAndPreventive);
       if (myAuditCollection != null)
            foreach(Audit myAudit in myAuditCollection)
            {
                AuditManager.AuditSave(false, myAudit);
            }  
        
    }
    #endregion
    #region Helper class
    private class MachineAndPreventiveComparer : IComparer<MachineAndPreventive>
    {
    private string _sortColumn;
    private bool _reverse;

    /// <summary>
    /// An expression ending in " desc", in any case, sets _reverse and loses its last five
    /// characters, so "name desc" leaves column "name".
    /// </summary>
    public MachineAndPreventiveComparer(string sortExpression)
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
    /// No column is compared, so returnValue stays 0 and the result is 0 for every pair in either
    /// direction. Sorting therefore applies no key ordering.
    /// </summary>
    public int Compare(MachineAndPreventive x, MachineAndPreventive y)
    {

    		int returnValue = 0;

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
