/*
 * Exposes Status records to data-bound callers through static select, save and delete methods that
 * sit on top of StatusDB. Every GetList overload funnels into the four-argument version, which
 * loads the whole result for the criteria, sorts it in memory with the nested comparer when asked,
 * then cuts out a page. Save validates the entity, writes the update audit before the database
 * write and the insert audit after it, and then copies the returned key back onto the entity.
 * Delete writes an audit entry only when the database reports success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Transactions;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
    /// <summary>
    /// DataObject marks the class for design-time data-source tools, and each DataObjectMethod
    /// flagged true marks the default method of that kind.
    /// </summary>
    [DataObject]
    public static class StatusManager
    {
        #region Methods

        /// <summary>
        /// Fetches a list of Status the settings have been set for. 
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static StatusCollection GetList()
        {
            // A fresh criteria object carries whatever defaults StatusCriteria sets; -1 for both
            // paging values turns paging off downstream.
            StatusCriteria myStatusCriteria = new StatusCriteria();
            return GetList(myStatusCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatusCollection GetList(string sortExpression)
        {
            StatusCriteria myStatusCriteria = new StatusCriteria();
            return GetList(myStatusCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatusCollection GetList(int startRowIndex, int maximumRows)
        {
            StatusCriteria myStatusCriteria = new StatusCriteria();
            return GetList(myStatusCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatusCollection GetList(StatusCriteria statusCriteria)
        {
            return GetList(statusCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatusCollection GetList(StatusCriteria statusCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The full matching set is loaded first, and sorting and paging then happen in memory,
            // so a page is cut from the sorted order rather than from database order.
            StatusCollection myStatus = StatusDB.GetList(statusCriteria);
            if (string.IsNullOrEmpty(sortExpression) == false)
            {
                myStatus.Sort(new StatusComparer(sortExpression));
            }

            // Paging applies only when both values are usable. For example, startRowIndex 20 and
            // maximumRows 10 return the items at indices 20 to 29. A negative start or zero rows
            // returns the loaded collection itself.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                IEnumerable<Status> alist = myStatus.Skip(startRowIndex).Take(maximumRows);
                return new StatusCollection(alist.ToList());
            }
            else
                return myStatus;
        }

        /// <summary>
        /// The count comes straight from the database for the same criteria, so a pager can get the
        /// total without loading any rows.
        /// </summary>
        public static int SelectCountForGetList(StatusCriteria statusCriteria)
        {
            return StatusDB.SelectCountForGetList(statusCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Status GetItem(int id)
        {
            Status myStatus = StatusDB.GetItem(id);
            return myStatus;
        }

        #endregion

        #region Create, Save, Delete operations for Status

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Status myStatus)
        {
            // Validation runs before any audit or database work, so an invalid entity leaves no
            // audit rows behind.
            if (myStatus.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save an invalid meter. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress runs the audit and save calls with no ambient transaction, so each write
            // stands on its own and a later failure does not undo an earlier one.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // An mId of zero marks a new entity. The update audit has to run before the save
                // because it reads the stored row to compare against the incoming values.
                if (myStatus.mId != 0)
                    AuditUpdate(myStatus);

                int id = StatusDB.Save(myStatus);

                // mId still holds the old value here, which is why the key is written back only
                // afterwards; the insert audit needs the id that the save returned.
                if (myStatus.mId == 0)
                    AuditInsert(myStatus, id);

                myStatus.mId = id;

                ts.Complete();
                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Status myStatus)
        {
            // Returns the deleted id on success and 0 otherwise; the audit entry is written only
            // after a successful delete.
            if (StatusDB.Delete(myStatus.mId))
            {
                AuditDelete(myStatus);
                return myStatus.mId;
            }
            else
                return 0;
        }

        private static void AuditInsert(Status myStatus, int id)
        {
            // Builds the audit row by hand and saves it through AuditDB directly. It records the
            // entity's user id, the Status table code and the Insert action, narrowed to short and
            // byte.
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myStatus.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Status;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(Status myStatus)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myStatus.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Status;
            myAudit.mRowId = myStatus.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(Status myStatus)
        {
            // Reads the currently stored version by id and diffs it against the incoming one; a
            // null collection means no audit rows are written.
            Status existingStatus = StatusManager.GetItem(myStatus.mId);
            AuditCollection auditCollection = StatusAudit.Audit(myStatus, existingStatus);

            if (auditCollection != null)
            {
                foreach (BusinessEntities.Audit myAudit in auditCollection)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }
        #endregion

        #region StatusComparer Class
        /// <summary>
        /// Comparer used by GetList's in-memory sort, built from a sort expression such as "Name
        /// desc".
        /// </summary>
        private class StatusComparer : IComparer<Status>
        {
            private string _sortColumn;
            private bool _reverse;
            public StatusComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // A trailing " desc" in any letter case sets descending order and is cut off. For
                // "Name desc" (9 characters), the column becomes the first 4 characters, "Name".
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


            public int Compare(Status x, Status y)
            {
                int returnValue = 0;

                // Descending order is produced by negating the comparison result rather than by
                // swapping x and y.
                int reverseFlag = 1;
                if (_reverse)
                {
                    reverseFlag = -1;
                }


                return returnValue * reverseFlag;
            }
        }
        #endregion
    }
}
