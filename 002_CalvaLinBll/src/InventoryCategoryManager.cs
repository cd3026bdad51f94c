/*
 * Lists, loads, saves and deletes inventory categories for data-bound pages, and records each
 * change in the audit tables. The parameterless, sort-only, paging-only and criteria-only GetList
 * overloads fill in defaults and call the full overload. The full overload fetches everything
 * InventoryCategoryDB returns for the criteria and then orders and slices it locally. Saving
 * validates the entity and audits an update before writing, or an insert after writing. Deleting
 * audits only when the row was actually removed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Transactions;

using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;

using Vellaza.Academy.Web.Security;

namespace CalvaLin.Bll
{
    using Audit = CalvaLin.BusinessEntities.Audit;

    [DataObject]
    public static class InventoryCategoryManager
    {

        #region "Get Methods"

        /// <summary>
        /// DataObjectMethod with true makes this the select method a data source control picks by
        /// default.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static InventoryCategoryCollection GetList()
        {
            InventoryCategoryCriteria inventoryCriteria = new InventoryCategoryCriteria();
            // An empty sort expression and -1 paging values make the full overload return the list
            // as fetched.
            return GetList(inventoryCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static InventoryCategoryCollection GetList(string sortExpression)
        {
            InventoryCategoryCriteria inventoryCriteria = new InventoryCategoryCriteria();
            return GetList(inventoryCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static InventoryCategoryCollection GetList(int startRowIndex, int maximumRows)
        {
            InventoryCategoryCriteria inventoryCriteria = new InventoryCategoryCriteria();
            return GetList(inventoryCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static InventoryCategoryCollection GetList(InventoryCategoryCriteria inventoryCriteria)
        {
            return GetList(inventoryCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static InventoryCategoryCollection GetList(InventoryCategoryCriteria inventoryCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Sorting and paging below happen on this in-memory collection, not in the query.
            InventoryCategoryCollection resultCollection = InventoryCategoryDB.GetList(inventoryCriteria);

            // A null or empty expression keeps the order the data layer returned.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                resultCollection.Sort(new InventoryCategoryComparer(sortExpression));
            }

            // Both bounds must be valid to page. With startRowIndex 0 and maximumRows 25 the first
            // 25 rows come back in a new collection; otherwise the fetched collection itself is
            // returned.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new InventoryCategoryCollection(resultCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return resultCollection;
        }

        /// <summary>
        /// The count comes from the database, separately from GetList, so a pager can show the
        /// total row count.
        /// </summary>
        public static int SelectCountForGetList(InventoryCategoryCriteria inventoryCriteria)
        {
            return InventoryCategoryDB.SelectCountForGetList(inventoryCriteria);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static InventoryCategory GetItem(int id)
        {
            InventoryCategory myInventoryCategory = InventoryCategoryDB.GetItem(id);

            return myInventoryCategory;
        }

        #endregion

        #region "Save And Delete Methods"

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(InventoryCategory myInventoryCategory)
        {
            if (!myInventoryCategory.Validate())
            {
                // Callers are expected to check Validate() themselves; reaching here with invalid
                // data throws InvalidSaveOperationException.
                throw new InvalidSaveOperationException("Can't save an invalid inventory. Please make sure Validate() returns true before you call Save.");
            }

            // With Suppress, the audit and save calls below do not join any ambient transaction
            // held by the caller.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {

                // An existing row (non-zero mId) is diffed against its stored copy before
                // InventoryCategoryDB.Save overwrites it.
                if (myInventoryCategory.mId != 0) AuditUpdate(myInventoryCategory);

                int id = InventoryCategoryDB.Save(myInventoryCategory);

                // A new row is audited after the save so the entry can carry the id the database
                // assigned.
                if (myInventoryCategory.mId == 0) AuditInsert(myInventoryCategory, id);

                // The entity takes the saved id only after the insert check; setting it earlier
                // would make a new row look existing and skip its insert audit.
                myInventoryCategory.mId = id;

                ts.Complete();

                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(InventoryCategory myInventoryCategory)
        {
            // InventoryCategoryDB.Delete reports whether a row went away. Only then is a delete
            // audit written and the id returned; otherwise the result is 0.
            if (InventoryCategoryDB.Delete(myInventoryCategory.mId))
            {
                AuditDelete(myInventoryCategory);
                return myInventoryCategory.mId;
            }
            else
                return 0;
        }

        #endregion

        #region Comparer Class

        class InventoryCategoryComparer : IComparer<InventoryCategory>
        {
            string _sortColumn;
            bool _reverse;

            /// <summary>
            /// The parsed column and direction are kept in _sortColumn and _reverse for Compare.
            /// </summary>
            public InventoryCategoryComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    // A missing expression falls back to "field_name desc".
                    sortExpression = "field_name desc";
                }

                // The suffix test ignores case, so "Name desc" and "Name DESC" both set _reverse,
                // and the five-character " desc" is removed to give "Name".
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

            public int Compare(InventoryCategory x, InventoryCategory y)
            {
                int retVal = 0;
                int multiplier = 1;

                // For descending order the multiplier inverts the sign of the comparison result.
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
        /// The audit row id is the id returned by the save, not the entity's mId, which is still 0
        /// when this runs.
        /// </summary>
        private static void AuditInsert(InventoryCategory myInventoryCategory, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myInventoryCategory.mUserId;
            myAudit.mTableId = (short)Vellaza.Academy.Web.Security.Config.Tables.InventoryCategory;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)Vellaza.Academy.Web.Security.Config.Actions.Insert;

            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Uses the entity's own mId as the row id, since the row no longer exists in the database.
        /// </summary>
        private static void AuditDelete(InventoryCategory myInventoryCategory)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myInventoryCategory.mUserId;
            myAudit.mTableId = (short)Vellaza.Academy.Web.Security.Config.Tables.InventoryCategory;
            myAudit.mRowId = myInventoryCategory.mId;
            myAudit.mActionId = (byte)Vellaza.Academy.Web.Security.Config.Actions.Delete;

            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Reads the current database copy and passes both versions to InventoryCategoryAudit to
        /// build the change entries.
        /// </summary>
        private static void AuditUpdate(InventoryCategory myInventoryCategory)
        {
            InventoryCategory myExistingInventoryCategory = GetItem(myInventoryCategory.mId);

            AuditCollection auditCollection = CalvaLin.Audit.InventoryCategoryAudit.Audit(myInventoryCategory, myExistingInventoryCategory);

            // When the diff returns null, nothing is logged; each returned entry goes through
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
