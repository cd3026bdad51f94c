/*
 * Manages Inventory records for data-bound pages: listing with optional in-memory sort and paging,
 * single-row lookup, counting, saving and deleting, all backed by InventoryDB. Every listing
 * overload delegates to the one that takes criteria, sort and paging, and defaults missing values
 * to an empty sort and -1. Save enforces Validate(), then writes audit records around the database
 * save. Which audit records it writes depends on whether mId is 0. Delete logs a deletion only
 * after InventoryDB confirms it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Transactions;

using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Dal;
using CalvaLin.Validation;

using Vellaza.Academy.Web.Security;

namespace CalvaLin.Bll
{
    using Audit = CalvaLin.BusinessEntities.Audit;

    [DataObject]
    public static class InventoryManager
    {

        #region "Get Methods"

        /// <summary>
        /// Default select method for a data source control, returning every inventory row unsorted
        /// and unpaged.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static InventoryCollection GetList()
        {
            InventoryCriteria inventoryCriteria = new InventoryCriteria();
            return GetList(inventoryCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static InventoryCollection GetList(string sortExpression)
        {
            InventoryCriteria inventoryCriteria = new InventoryCriteria();
            return GetList(inventoryCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static InventoryCollection GetList(int startRowIndex, int maximumRows)
        {
            InventoryCriteria inventoryCriteria = new InventoryCriteria();
            return GetList(inventoryCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static InventoryCollection GetList(InventoryCriteria inventoryCriteria)
        {
            return GetList(inventoryCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static InventoryCollection GetList(InventoryCriteria inventoryCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The full result for the criteria is fetched first; sorting and paging then work on
            // this collection in memory.
            InventoryCollection resultCollection = InventoryDB.GetList(inventoryCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                // Sorting runs only for a non-empty expression, using the nested comparer built
                // from it.
                resultCollection.Sort(new InventoryComparer(sortExpression));
            }

            // With startRowIndex 10 and maximumRows 5, rows 10 to 14 are copied into a new
            // collection; a negative start or non-positive maximum skips paging.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new InventoryCollection(resultCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return resultCollection;
        }

        /// <summary>
        /// Total count for the criteria, taken from the database rather than from a fetched list.
        /// </summary>
        public static int SelectCountForGetList(InventoryCriteria inventoryCriteria)
        {
            return InventoryDB.SelectCountForGetList(inventoryCriteria);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Inventory GetItem(int id)
        {
            Inventory myInventory = InventoryDB.GetItem(id);

            return myInventory;
        }

        #endregion

        #region "Save And Delete Methods"

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Inventory myInventory)
        {
            // Validation is a precondition; failing it throws InvalidSaveOperationException and
            // leaves the database untouched.
            if (!myInventory.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid inventory. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress keeps the audit and save calls out of any ambient transaction the caller
            // holds.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {

                // Updates are audited first, while the database still holds the old values to
                // compare with.
                if (myInventory.mId != 0) AuditUpdate(myInventory);

                int id = InventoryDB.Save(myInventory);

                // Inserts are audited once InventoryDB.Save has produced the id; this check relies
                // on mId not yet being overwritten.
                if (myInventory.mId == 0) AuditInsert(myInventory, id);

                // The caller's object now carries the stored id, so a later Save of it is treated
                // as an update.
                myInventory.mId = id;

                ts.Complete();

                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Inventory myInventory)
        {
            // Returns the removed id on success and 0 otherwise; the delete audit is skipped when
            // nothing was deleted.
            if (InventoryDB.Delete(myInventory.mId))
            {
                AuditDelete(myInventory);
                return myInventory.mId;
            }
            else
                return 0;
        }

        #endregion

        #region Comparer Class

        class InventoryComparer : IComparer<Inventory>
        {
            string _sortColumn;
            bool _reverse;

            public InventoryComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // The upper-cased text is tested case-insensitively for a trailing " desc". "Qty
                // desc" gives _reverse true and, after dropping five characters, the column "Qty".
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

            public int Compare(Inventory x, Inventory y)
            {
                int retVal = 0;
                int multiplier = 1;

                // Descending order is applied by multiplying the comparison result by -1.
                if (_reverse)
                {
                    multiplier = -1;
                }

                return (retVal * multiplier);
            }
        }
        #endregion

        #region "Audit"

        /// <summary>
        /// Builds one insert entry for the new id and saves it directly with AuditDB.
        /// </summary>
        private static void AuditInsert(Inventory myInventory, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myInventory.mUserId;
            myAudit.mTableId = (short)Vellaza.Academy.Web.Security.Config.Tables.Inventory;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)Vellaza.Academy.Web.Security.Config.Actions.Insert;

            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Builds a delete entry from the entity's user and mId and saves it directly with AuditDB.
        /// </summary>
        private static void AuditDelete(Inventory myInventory)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myInventory.mUserId;
            myAudit.mTableId = (short)Vellaza.Academy.Web.Security.Config.Tables.Inventory;
            myAudit.mRowId = myInventory.mId;
            myAudit.mActionId = (byte)Vellaza.Academy.Web.Security.Config.Actions.Delete;

            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(Inventory myInventory)
        {
            // Fetches the saved version of the record for InventoryAudit to compare with the
            // incoming one.
            Inventory myExistingInventory = GetItem(myInventory.mId);

            AuditCollection auditCollection = CalvaLin.Audit.InventoryAudit.Audit(myInventory, myExistingInventory);

            // A null result means no audit entries; each entry that is returned is saved through
            // AuditManager.AuditSave.
            if (auditCollection != null)
            {
                foreach (Audit auditItem in auditCollection)
                {
                    AuditManager.AuditSave(false, auditItem);
                }
            }
        }
        #endregion
    }
}
