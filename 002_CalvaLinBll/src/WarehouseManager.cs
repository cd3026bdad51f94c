/*
 * Business-layer access to warehouse records, marked with DataObject attributes so data-binding
 * controls can call it. Every GetList overload funnels into the four-argument one, which loads
 * rows through WarehouseDB, optionally sorts them in memory and optionally cuts out one page. Save
 * and Delete write through WarehouseDB and add audit rows; the entity's mId decides insert versus
 * update and is rewritten after a save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Transactions;

using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Dal;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
    /// <summary>
    /// Summary description for WarehouseManager.
    /// </summary>
    [DataObject]
    public static class WarehouseManager
    {
        #region Public Methods

        /// <summary>
        /// Default select method: no filter, no sort, and -1 paging values so the whole list comes
        /// back.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static WarehouseCollection GetList()
        {
            var warehouseCriteria = new WarehouseCriteria();
            return GetList(warehouseCriteria, string.Empty, 
                -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static WarehouseCollection GetList(string sortExpression)
        {
            var warehouseCriteria = new WarehouseCriteria();
            return GetList(warehouseCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static WarehouseCollection GetList(int startRowIndex, int maximumRows)
        {
            var warehouseCriteria = new WarehouseCriteria();
            return GetList(warehouseCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static WarehouseCollection GetList(WarehouseCriteria warehouseCriteria)
        {
            return GetList(warehouseCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Filtering happens in WarehouseDB, but sorting and paging run in memory on the returned
        /// list, so the full matching set is loaded on each call.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static WarehouseCollection GetList(WarehouseCriteria warehouseCriteria, string sortExpression, 
            int startRowIndex, int maximumRows)
        {


            var warehouses = WarehouseDB.GetList(warehouseCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                warehouses.Sort(new WarehouseComparer(sortExpression));
            }

            // Paging applies only when both values are usable; startRowIndex 20 with maximumRows
            // 10 returns rows 20 to 29 of the sorted list, while -1 or a zero page size returns
            // everything.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new WarehouseCollection(
                    warehouses.Skip(startRowIndex).
                        Take(maximumRows).ToList());
            }

            return warehouses;
        }

        /// <summary>
        /// Uses the same criteria but ignores sort and paging, giving the total row count a pager
        /// needs next to one page from GetList.
        /// </summary>
        public static int SelectCountForGetList(WarehouseCriteria warehouseCriteria)
        {
            return WarehouseDB.SelectCountForGetList(warehouseCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Warehouse GetItem(int id)
        {

            var warehouse = WarehouseDB.GetItem(id);
            return warehouse;
        }

       
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Warehouse myWarehouse)
        {
            // An invalid entity throws before any audit or database work starts.
            if (myWarehouse.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save an invalid warehouse. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress runs the audit and save calls outside any ambient transaction the caller
            // may have open.
            using (var transactionScope = new TransactionScope(TransactionScopeOption.Suppress))
            {

                // The update audit must run before the save, because it reads the stored row to
                // compare against the new values.
                if (myWarehouse.mId != 0) AuditUpdate(myWarehouse);
                var id = WarehouseDB.Save(myWarehouse);
                // Runs after the save since it needs the new id; mId is still 0 here because it is
                // reassigned only on the next line.
                if (myWarehouse.mId == 0) AuditInsert(myWarehouse, id);
                myWarehouse.mId = id;


                transactionScope.Complete();

                return id;
            }
        }
        
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Warehouse myWarehouse)
        {
            // The audit is written only when WarehouseDB reports a deletion; the result is the
            // deleted id, or 0 when nothing was removed.
            if (WarehouseDB.Delete(myWarehouse.mId))
            {
                AuditDelete(myWarehouse);
                return myWarehouse.mId;
            }

            return 0;
        }
        

        #endregion

        #region Private Methods

      
        private static void AuditInsert(Warehouse myWarehouse, int id)
        {
            var audit = new BusinessEntities.Audit();
            audit.mUserId = myWarehouse.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.Warehouse;
            audit.mRowId = id;
            audit.mActionId = (byte)Audit.enumAuditAction.Insert;
            AuditDB.Save(audit);
        }
       
        private static void AuditDelete(Warehouse myWarehouse)
        {
            var audit = new BusinessEntities.Audit();
            audit.mUserId = myWarehouse.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.Warehouse;
            audit.mRowId = myWarehouse.mId;
            audit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(audit);
        }


        /// <summary>
        /// Reloads the stored row through GetItem and lets the warehouse audit helper build one
        /// entry per change; a null collection saves nothing.
        /// </summary>
        private static void AuditUpdate(Warehouse myWarehouse)
        {
            var oldWarehouse = GetItem(myWarehouse.mId);
            var auditCol = Audit.WarehouseAudit.Audit(myWarehouse, oldWarehouse);
            if (auditCol != null)
            {
                foreach (BusinessEntities.Audit itemAudit in auditCol)
                {
                    AuditManager.AuditSave(false, itemAudit);
                }
            }
        }

        #endregion

        #region WarehouseComparer Class

        /// <summary>
        /// Summary description for WarehouseComparer. 
        /// </summary>
        private class WarehouseComparer : IComparer<Warehouse>
        {
            /// <summary>
            /// An empty expression falls back to a fixed default; a trailing " desc" in any case
            /// sets reverse order and its five characters are cut off, so "Name DESC" gives column
            /// "Name".
            /// </summary>
            public WarehouseComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                _reverse =
                    sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                if (_reverse)
                {
                    _sortColumn = sortExpression.Substring(0, (sortExpression.Length - 5));
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(Warehouse x, Warehouse y)
            {
                int compareResult = 0;
                int direction = 1;

                // Direction -1 flips the sign of the comparison result for descending order.
                if (_reverse)
                {
                    direction = -1;
                }


                return (compareResult * direction);
            }

            private string _sortColumn;

            private bool _reverse;
        }

        #endregion
    }
}
