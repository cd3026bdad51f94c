/*
 * Serves as the business layer for shipping methods. List reads go to ShippingMethodDB and are
 * then sorted and paged in memory when asked, while saves and deletes write through
 * ShippingMethodDB and record an audit trail. Save runs the update audit before the write, because
 * that audit reloads the stored row to compare against. It runs the insert audit after the write,
 * because only then is the new id known.
 */
using System;
using System.Linq;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Transactions;

using Vellaza.Qasa.BusinessEntities;
using Vellaza.Qasa.Utilities;

using CalvaLin.Dal;
using CalvaLin.Audit;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
    /// <summary>
    /// Business Logic Layer
    /// </summary>
    [DataObject]
    public static class ShippingMethodManager
    {
        #region GetList

        private class ShippingMethodComparer : IComparer<ShippingMethod>
        {
            #region construct
            public ShippingMethodComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // The suffix test ignores case, so "Name DESC" and "name desc" both set reverse
                // order; the last five characters (the space and "desc") are then cut off, leaving
                // "Name" as the column.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                {
                    // Remove " desc" from the string
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            #endregion

            #region member variables

            private string _sortColumn;
            private bool _reverse;

            #endregion

            public int Compare(ShippingMethod x, ShippingMethod y)
            {
                int returnValue = 0;

                int modifier = 1;
                if (_reverse)
                {
                    modifier = -1;
                }

                return returnValue * modifier;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ShippingMethodCollection GetList()
        {
            var criteria = new ShippingMethodCriteria();

            // Passing -1 for both the start row and the row count switches paging off, so the
            // whole unsorted result is returned.
            return GetList(criteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ShippingMethodCollection GetList(string sortExpression)
        {
            var criteria = new ShippingMethodCriteria();

            return GetList(criteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ShippingMethodCollection GetList(int startRowIndex, int maximumRows)
        {
            var criteria = new ShippingMethodCriteria();

            return GetList(criteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ShippingMethodCollection GetList(ShippingMethodCriteria shippingMethodCriteria)
        {
            return GetList(shippingMethodCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ShippingMethodCollection GetList(ShippingMethodCriteria shippingMethodCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // All rows matching the criteria are loaded first; sorting and paging below then
            // happen in memory, not in the query.
            var result = ShippingMethodDB.GetList(shippingMethodCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                result.Sort(new ShippingMethodComparer(sortExpression));
            }

            // Paging needs a start of 0 or more and a positive row count; for example, start 20
            // and count 10 return the 21st to 30th items, while a count of 0 or a negative start
            // returns the whole list.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new ShippingMethodCollection(result.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return result;
        }

        /// <summary>
        /// Counts matching rows in the store, not the paged result, so it gives the total across
        /// all pages.
        /// </summary>
        public static int SelectCountForGetList(ShippingMethodCriteria shippingMethodCriteria)
        {
            return ShippingMethodDB.SelectCountForGetList(shippingMethodCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ShippingMethod GetItem(int id)
        {
            var result = ShippingMethodDB.GetItem(id);

            return result;
        }

        #endregion

        #region Save
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ShippingMethod myShippingMethod)
        {
            // Validation comes first, so an invalid entity throws InvalidSaveOperationException
            // before any audit or database write.
            if (!myShippingMethod.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid producttracking. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress runs the body with no ambient transaction, so the audit writes and the save
            // are separate operations and Complete does not make them succeed or fail together.
            using (var scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // An id of 0 marks a new record; for an existing one the change audit must run
                // before the save, while the stored row still holds the old values it compares
                // against.
                if (myShippingMethod.mId != 0)
                    AuditUpdate(myShippingMethod);

                int result = ShippingMethodDB.Save(myShippingMethod);

                // This still sees the old id, because mId is only overwritten on the next step;
                // moving that assignment up would skip the insert audit.
                if (myShippingMethod.mId == 0)
                    AuditInsert(myShippingMethod, result);

                myShippingMethod.mId = result;

                scope.Complete();

                return result;
            }
        }

        #endregion

        #region Delete
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ShippingMethod myShippingMethod)
        {
            // The audit entry is written only when the database reports a deletion; the method
            // returns the deleted id, or 0 when nothing was deleted.
            if (ShippingMethodDB.Delete(myShippingMethod.mId))
            {
                AuditDelete(myShippingMethod);

                return myShippingMethod.mId;
            }

            return 0;
        }
        #endregion

        #region Audit Trail
        /// <summary>
        /// Records the insert against the id returned by the save, since the entity's own id is
        /// still 0 at this point; the audit row is built here and written straight to AuditDB.
        /// </summary>
        private static void AuditInsert(ShippingMethod myShippingMethod, int id)
        {
            BusinessEntities.Audit audit = new BusinessEntities.Audit();

            audit.mUserId = myShippingMethod.mUserId;
            audit.mTableId = (short)enumAuditableTable.ShippingMethod;
            audit.mRowId = id;
            audit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(audit);
        }

        private static void AuditDelete(ShippingMethod myShippingMethod)
        {
            BusinessEntities.Audit audit = new BusinessEntities.Audit();

            audit.mUserId = myShippingMethod.mUserId;
            audit.mTableId = (short)enumAuditableTable.ShippingMethod;
            audit.mRowId = myShippingMethod.mId;
            audit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(audit);
        }

        private static void AuditUpdate(ShippingMethod myShippingMethod)
        {
            // Reloads the stored version by id so ShippingMethodAudit can compare it with the
            // unsaved entity; a null result means there is nothing to record.
            ShippingMethod prevShippingMethod = ShippingMethodManager.GetItem(myShippingMethod.mId);

            AuditCollection audits = ShippingMethodAudit.Audit(myShippingMethod, prevShippingMethod);

            if (audits != null)
            {
                foreach (BusinessEntities.Audit audit in audits)
                {
                    AuditManager.AuditSave(false, audit);
                }
            }
        }

        #endregion
    }
}
