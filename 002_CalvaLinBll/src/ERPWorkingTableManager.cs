/*
 * Exposes static list, item, save and delete operations for ERPWorkingTable records, and
 * ERPWorkingTableDB does all of the database work. Every list overload funnels into the
 * four-argument GetList, where -1 means no paging. That method loads the rows matching a criteria
 * object from the data layer, then sorts and pages them in memory. Save requires Validate to pass,
 * then runs the data-layer save inside a suppressed transaction scope, with audit hooks before and
 * after it. Delete calls its hook only when the data layer reports success, and a private comparer
 * supplies the in-memory sort order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;
using System.Linq;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using CalvaLin.Dal;


namespace CalvaLin.Bll
{
    /// <summary>
    /// This is Business Logic for dbase.ERPWorkingTable
    /// </summary>
	[System.ComponentModel.DataObject]
    public static class ERPWorkingTableManager
    {
		#region Get List methods
        /// <summary>
        /// Gets the list of all ERPWorkingTableCollection
        /// </summary>
		/// <returns>ERPWorkingTableCollection</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static ERPWorkingTableCollection GetList()
        {
            // A freshly constructed criteria object is passed, so the result is whatever its
            // default values select in the data layer, left unsorted and unpaged.
            ERPWorkingTableCriteria erpworkingtableCriteria = new ERPWorkingTableCriteria();
            return GetList(erpworkingtableCriteria, string.Empty, -1, -1);
        }
		
		/// <summary>
        /// Gets the list of all ERPWorkingTableCollection
        /// </summary>
		/// <returns>ERPWorkingTableCollection</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ERPWorkingTableCollection GetList(string sortExpression)
        {
            ERPWorkingTableCriteria erpworkingtableCriteria = new ERPWorkingTableCriteria();
            return GetList(erpworkingtableCriteria, sortExpression, -1, -1);
        }
		
		/// <summary>
        /// Gets the list of all ERPWorkingTableCollection
        /// </summary>
		/// <returns>ERPWorkingTableCollection</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ERPWorkingTableCollection GetList(int startRowIndex, int maximumRows)
        {
            // Paging without sorting: the page is cut from rows in the order the data layer
            // returned them.
            ERPWorkingTableCriteria erpworkingtableCriteria = new ERPWorkingTableCriteria();
            return GetList(erpworkingtableCriteria, string.Empty, startRowIndex, maximumRows);
        }
		
		/// <summary>
        /// Gets the list of all ERPWorkingTable
        /// </summary>
		/// <returns>ERPWorkingTableCollection</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ERPWorkingTableCollection GetList(ERPWorkingTableCriteria erpworkingtableCriteria)
        {
            return GetList(erpworkingtableCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Gets the list of all ERPWorkingTableCollection
        /// </summary>
		/// <returns>ERPWorkingTableCollection</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ERPWorkingTableCollection GetList(ERPWorkingTableCriteria erpworkingtableCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Filtering happens in the data layer, but sorting and paging below work on the full
            // in-memory result, so every page request loads all matching rows first.
            ERPWorkingTableCollection myERPWorkingTableCollection = ERPWorkingTableDB.GetListRsm(erpworkingtableCriteria);
            if ((string.IsNullOrEmpty(sortExpression) == false))
            {
                myERPWorkingTableCollection.Sort(new ERPWorkingTableComparer(sortExpression));
            }
           // Paging applies only when both values are usable; the -1 passed by the shorter
           // overloads, or a maximumRows of 0, returns everything. Example: startRowIndex 20 and
           // maximumRows 10 skip 20 items and return items 21 to 30, or fewer if the list is
           // shorter. Sorting has already run, so the page comes from the sorted order.
           if ((startRowIndex >= 0) && (maximumRows > 0))
            {
                return new ERPWorkingTableCollection((myERPWorkingTableCollection.Skip(startRowIndex).Take(maximumRows)).ToList());
           }
            else
           {
                // The unpaged branch hands back the collection instance obtained from the data
                // layer rather than building a new one.
                return myERPWorkingTableCollection;
            }
        }

        /// <summary>
        /// Gets the SelectCountForGetList for ERPWorkingTableCollection
        /// </summary>
        /// <returns>SelectCountForGetList</returns>
        public static int SelectCountForGetList(ERPWorkingTableCriteria erpworkingtableCriteria)
        {
            // The count comes from the data layer for the same criteria and ignores sorting and
            // paging, so it gives the total row count to pair with a paged GetList call.
            return ERPWorkingTableDB.SelectCountForGetList(erpworkingtableCriteria);
        }
        #endregion
		
        #region Get Item methods
        /// <summary>
        /// Gets the ERPWorkingTable of the specified Id
        /// </summary>
		/// <returns>ERPWorkingTable</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ERPWorkingTable GetItemRsm(int id)
        {
            ERPWorkingTable myERPWorkingTable = ERPWorkingTableDB.GetItemRsm(id);
            return myERPWorkingTable;
        }	
		
 		#endregion
        #region Save and Delete methods
        /// <summary>
		/// Saves the ERPWorkingTable object
        /// </summary>
		/// <returns>The id of the record that was created or updated</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static int Save(ERPWorkingTable myERPWorkingTable)
        {
			// Validation is a precondition: an invalid entity is rejected with an exception before
			// any database or audit call is made.
			if (myERPWorkingTable.Validate() == false)
			{
				throw new InvalidSaveOperationException("Can't save an invalid erpworkingtable. Please make sure Validate() returns true before you call Save.");
			}
			
			// With Suppress, the body runs with no ambient transaction, so this save is not
			// enlisted in any transaction the caller has open.
			using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Suppress))
			{
				// A nonzero mId marks an existing row. The update hook runs before the save, which
				// is the only point where the stored values could still be read.
				if (myERPWorkingTable.mId != 0)
					AuditUpdate(myERPWorkingTable);
					
				int id = ERPWorkingTableDB.Save(myERPWorkingTable);
				
				// mId still holds the value passed in, because it is overwritten only on the next
				// step. Moving that assignment above this check would stop the insert hook from
				// running.
				if (myERPWorkingTable.mId == 0)
					AuditInsert(myERPWorkingTable, id);
					
				// Writes the id from the data layer back to the entity. A new entity therefore
				// carries its generated id afterwards, and a second Save takes the update path.
				myERPWorkingTable.mId = id;
	
				transactionScope.Complete();
				return id;
			}
        }
		
        /// <summary>
        /// Deletes a ERPWorkingTable object
        /// </summary>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static int Delete(ERPWorkingTable myERPWorkingTable)
        {
			// Deletes by mId alone. The hook and the id return happen only when the data layer
			// reports true; otherwise 0 tells the caller nothing was deleted.
			if (ERPWorkingTableDB.Delete(myERPWorkingTable.mId) == true)
			{
				AuditDelete(myERPWorkingTable);
				return myERPWorkingTable.mId;
			}
			else
				return 0;
        }
        #endregion
		
		#region Audit Methods
        // Audit Methods
        // Note: do not name parameter model to ERPWorkingTable, instead use myERPWorkingTable to avoid conflict with the namespace
        private static void AuditInsert(ERPWorkingTable myERPWorkingTable, int id)
        {
			//Audit is no longer useful
        }

        /// <summary>
        /// Called by Delete only after a successful delete, with mId still set on the entity.
        /// </summary>
        private static void AuditDelete(ERPWorkingTable myERPWorkingTable)
        {
			//Audit is no longer useful
        }

        private static void AuditUpdate(ERPWorkingTable myERPWorkingTable)
        {
			//Audit is no longer useful
        }
		#endregion
		
		#region Comparer
        /// <summary>
        /// Orders entities for GetList from a sort expression of the form "column" or "column
        /// desc".
        /// </summary>
        private class ERPWorkingTableComparer : IComparer<ERPWorkingTable>
        {
            private string _sortColumn;
            private bool _reverse;

            public ERPWorkingTableComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    // This default is reached only when the comparer is built directly with an
                    // empty expression, because GetList checks for empty before creating a
                    // comparer.
                    sortExpression = "field_name desc";
                }
                // Example: "field DESC" ends with " desc" when case is ignored, so _reverse is
                // true. The Substring below then drops the last five characters, the space and
                // "desc", leaving "field".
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

            public int Compare(ERPWorkingTable x, ERPWorkingTable y)
            {
                int compareResult = 0;

                // Only the column name FIELD, in any letter case, is recognised, and it compares
                // mRemarks ordinally while ignoring case. Any other column leaves compareResult at
                // 0, so every pair compares as equal.
                switch (_sortColumn.ToUpperInvariant())
                {
					case "FIELD":
						compareResult = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
						break;	
                }

                // Descending order is produced by negating the ascending result; for example, 1
                // becomes -1 and 0 stays 0.
                int reverseModifier = 1;
                if (_reverse)
                {
                    reverseModifier = -1;
                }
                return compareResult * reverseModifier;
            }
        }
        #endregion
    }
}
