/*
 * Business-layer access to unit records over UnitDB: filtered, sorted and paged listing, counting,
 * single fetch, save and delete, with an audit row for each change. The GetList overloads feed the
 * four-argument version, which loads the matching rows and then sorts and slices them in memory.
 * Save validates, audits field changes against the stored row before an update, writes, then
 * audits an insert using the returned identity. Delete audits only after a successful database
 * delete.
 */
namespace CalvaLin.Bll
{
    #region Namespaces
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using CalvaLin.BusinessEntities;
    using CalvaLin.Dal;
    using CalvaLin.Validation;
    using System.Transactions;
    using System.Data;
    #endregion

    /// <summary>
    /// unit manager
    /// </summary>
    [DataObject]
    public static class UnitManager
    {
        #region Methods
        
        /// <summary>
        /// all unit
        /// </summary>
        /// <returns>UnitCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static UnitCollection GetList()
        {
            // The default criteria with empty sort and -1 paging return all units unsorted.
            UnitCriteria unitCriteria = new UnitCriteria();
            return GetList(unitCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// all unit
        /// </summary>
        /// <returns>UnitCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static UnitCollection GetList(string sortExpression)
        {
            UnitCriteria unitCriteria = new UnitCriteria();
            // Sorted but unpaged, since both paging values are -1.
            return GetList(unitCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// all unit
        /// </summary>
        /// <returns>UnitCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static UnitCollection GetList(int startRowIndex, int maximumRows)
        {
            UnitCriteria unitCriteria = new UnitCriteria();
            // Paged without sorting, so pages follow the database order.
            return GetList(unitCriteria, string.Empty, startRowIndex, maximumRows);
        }

        /// <summary>
        /// unit filtered by the specified criteria object
        /// </summary>
        /// <param name="unitCriteria">selected criteria</param>
        /// <returns>UnitCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static UnitCollection GetList(UnitCriteria unitCriteria)
        {
            return GetList(unitCriteria, string.Empty, -1, -1);
        }
        
        /// <summary>
        /// unit filtered by the specified criteria object
        /// </summary>
        /// <param name="unitCriteria">selected criteria</param>
        /// <returns>UnitCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static UnitCollection GetList(UnitCriteria unitCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Loads every unit matching the criteria before any sort or page is applied.
            UnitCollection myCollection = UnitDB.GetList(unitCriteria);

            // An empty or null expression leaves the database order in place.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                myCollection.Sort(new UnitComparer(sortExpression));
            }

            // Example: start 10 and max 10 over 12 units returns units 10 and 11. A negative start
            // or a max of 0 returns the full collection.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                // The page is copied into a new UnitCollection, while the unpaged path returns the
                // original.
                return new UnitCollection(myCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            return myCollection;
        }

        /// <summary>
        /// Helper function for the object datasource control
        /// </summary>
        /// <param name="unitCriteria"></param>
        /// <returns></returns>
        public static int SelectCountForGetList(UnitCriteria unitCriteria)
        {
            // The count comes from the database for the same criteria and is not limited by
            // paging.
            return UnitDB.SelectCountForGetList(unitCriteria);
        }
        
        /// <summary>
        /// unit by unit identifier
        /// </summary>
        /// <param name="id">unit identifier</param>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Unit GetItem(int id)
        {
            // Whatever UnitDB returns, including for an unknown id, is passed through unchanged.
            Unit item = UnitDB.GetItem(id);

            return item;
        }

        /// <summary>
        /// Save unit
        /// </summary>
        /// <param name="myUnit">unit object</param>
        /// <returns>Identity</returns>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Unit myUnit)
        {
            // An invalid unit throws before anything is audited or written.
            if (!myUnit.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid unit. Please make sure Validate() returns true before you call Save.");
            }
            // Suppress keeps these writes out of any caller's ambient transaction, so the audit
            // rows and the unit row each commit independently.
            using (TransactionScope myScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The audit runs before the write so that GetItem still returns the old values for
                // comparison.
                if (myUnit.mId != 0) AuditUpdate(myUnit);

                int result = UnitDB.Save(myUnit);

                // Tests the id from before the save, since mId is reassigned only on the next
                // line.
                if (myUnit.mId == 0) AuditInsert(myUnit, result);

                // Later saves of this object are treated as updates to the stored row.
                myUnit.mId = result;
                
                myScope.Complete();
                return result;
            }
        }

        /// <summary>
        /// delete unit based on a specified unit identifier
        /// </summary>
        /// <param name="myUnit">unit object</param>        
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Unit myUnit)
        {
            // Auditing and returning the id depend on the delete reporting true.
            if (UnitDB.Delete(myUnit.mId) == true)
            {
                AuditDelete(myUnit);
                return myUnit.mId;
            }
            return 0;
        }

        /// <summary>
        /// Save Audit insert
        /// </summary>
        /// <param name="myUnit"></param>
        private static void AuditInsert(Unit myUnit, int id)
        {
            Audit audit = new Audit();
            audit.mUserId = myUnit.mUserId;
            audit.mTableId = (short)CalvaLin.Audit.enumAuditableTable.Unit;
            // Uses the identity returned from UnitDB.Save rather than myUnit.mId, which is still
            // 0.
            audit.mRowId = id;
            audit.mActionId = (byte)CalvaLin.Audit.enumAuditAction.Insert;

            AuditDB.Save(audit);
        }

        /// <summary>
        /// Save Audit delete
        /// </summary>
        /// <param name="myUnit"></param>
        private static void AuditDelete(Unit myUnit)
        {
            Audit audit = new Audit();
            audit.mUserId = myUnit.mUserId;
            audit.mTableId = (short)CalvaLin.Audit.enumAuditableTable.Unit;
            // Records the id of the row that was just deleted.
            audit.mRowId = myUnit.mId;
            audit.mActionId = (byte)CalvaLin.Audit.enumAuditAction.Delete;

            AuditDB.Save(audit);
        }

        /// <summary>
        /// Save Audit update
        /// </summary>
        /// <param name="myUnit"></param>
        private static void AuditUpdate(Unit myUnit)
        {
            // The stored unit is the baseline for the change audit.
            Unit oldUnit = GetItem(myUnit.mId);

            AuditCollection collection = CalvaLin.Audit.UnitAudit.Audit(myUnit, oldUnit);

            // Nothing is logged when the audit helper returns null.
            if (collection != null)
            {
                foreach (Audit item in collection)
                {
                    AuditManager.Save(item);
                }
            }
        }

        /// <summary>
        /// A custom comparer used to sort unit
        /// </summary>
        private class UnitComparer : IComparer<Unit>
        {
            /// <summary>
            /// The sort column with the " desc" suffix stripped.
            /// </summary>
            private string _sortColumn;
            private bool _reverse;

            public UnitComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // True for expressions such as "Symbol desc" or "Symbol DESC", and false for
                // "Symbol".
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                

                if (_reverse)
                {
                    // Removes the five-character " desc" suffix, so "Symbol desc" becomes
                    // "Symbol".
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(Unit x, Unit y)
            {
                int result = 0;
                // -1 reverses the comparison for descending order.
                int reverse = 1;
                
                if (_reverse)
                {
                    reverse = -1;
                }
                return result * reverse;
            }
        }
        #endregion
    }
}
