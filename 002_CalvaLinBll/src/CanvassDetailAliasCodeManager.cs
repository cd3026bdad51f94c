/*
 * Provides list, count, single-item, save and delete operations for CanvassDetailAliasCode records
 * over CanvassDetailAliasCodeDB, recording changes in the audit log. All GetList overloads funnel
 * into one method that loads the matching rows, sorts them in memory when a sort expression is
 * given and then pages them. Save validates, audits changes against the stored row before an
 * update, and logs an insert after the new id is returned. Delete logs only after a successful
 * delete. Insert and delete entries go straight to AuditDB, while per-field update entries pass
 * through AuditManager.AuditSave.
 */
using CalvaLin.Dal;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using System.Transactions;
using CalvaLin.Audit;
using System.ComponentModel;
using System.Collections;

namespace CalvaLin.Bll
{
    [DataObject]
    public static class CanvassDetailAliasCodeManager
    {
        /// <summary>
        /// The attributes expose these methods to design-time data source tools, with true marking
        /// the default select, update or delete method.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static CanvassDetailAliasCodeCollection GetList()
        {
            CanvassDetailAliasCodeCriteria canvassdetailaliascodeCriteria = new CanvassDetailAliasCodeCriteria();
            // Empty sort text and -1 paging values select the unsorted, unpaged path of the full
            // overload.
            return GetList(canvassdetailaliascodeCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanvassDetailAliasCodeCollection GetList(string sortExpression)
        {
            CanvassDetailAliasCodeCriteria canvassdetailaliascodeCriteria = new CanvassDetailAliasCodeCriteria();
            return GetList(canvassdetailaliascodeCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanvassDetailAliasCodeCollection GetList(int startRowIndex, int maximumRows)
        {
            CanvassDetailAliasCodeCriteria canvassdetailaliascodeCriteria = new CanvassDetailAliasCodeCriteria();
            return GetList(canvassdetailaliascodeCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanvassDetailAliasCodeCollection GetList(CanvassDetailAliasCodeCriteria canvassdetailaliascodeCriteria)
        {
            return GetList(canvassdetailaliascodeCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanvassDetailAliasCodeCollection GetList(CanvassDetailAliasCodeCriteria canvassdetailaliascodeCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Every row matching the criteria is loaded before sorting and paging take place in
            // memory.
            CanvassDetailAliasCodeCollection canvassdetailaliascodes = CanvassDetailAliasCodeDB.GetList(canvassdetailaliascodeCriteria);

            if (!String.IsNullOrEmpty(sortExpression))
            {
                canvassdetailaliascodes.Sort(new CanvassDetailAliasCodeComparer(sortExpression));
            }

            // Both paging values must be usable. With startRowIndex 0 and maximumRows 25 the first
            // 25 sorted rows are returned, while a negative start or a non-positive page size
            // returns the whole list.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new CanvassDetailAliasCodeCollection(
                    canvassdetailaliascodes
                        .Skip(startRowIndex)
                        .Take(maximumRows)
                        .ToList());
            }
            else
            {
                return canvassdetailaliascodes;
            }
        }

        /// <summary>
        /// The count comes from the database for the criteria alone and ignores any sort or page
        /// window.
        /// </summary>
        public static int SelectCountForGetList(CanvassDetailAliasCodeCriteria canvassdetailaliascodeCriteria)
        {
            return CanvassDetailAliasCodeDB.SelectCountForGetList(canvassdetailaliascodeCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanvassDetailAliasCode GetItem(int id)
        {
            CanvassDetailAliasCode myCanvassDetailAliasCode = CanvassDetailAliasCodeDB.GetItem(id);

            return myCanvassDetailAliasCode;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(CanvassDetailAliasCode myCanvassDetailAliasCode)
        {
            if (myCanvassDetailAliasCode.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save an invalid canvassdetailaliascode. Please make sure Validate() returns true before you call Save.");
            }
            else
            {
                // With Suppress, the save and audit writes do not join any transaction the caller
                // has already started.
                using (TransactionScope myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))
                {
                    // Auditing the update must come first because it reads the current stored row
                    // to compare against; doing it after the save would find no differences.
                    if (myCanvassDetailAliasCode.mId != 0)
                        AuditUpdate(myCanvassDetailAliasCode);

                    int id = CanvassDetailAliasCodeDB.Save(myCanvassDetailAliasCode);

                    // mId is reassigned only below, so zero here still means a new row was
                    // inserted, and the id just returned is the one logged.
                    if (myCanvassDetailAliasCode.mId == 0)
                        AuditInsert(myCanvassDetailAliasCode, id);

                    myCanvassDetailAliasCode.mId = id;
                    myTransactionScope.Complete();

                    return id;
                }
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(CanvassDetailAliasCode myCanvassDetailAliasCode)
        {
            // A successful delete returns the entity's id and is audited; a failed one returns 0
            // with no audit entry.
            if (CanvassDetailAliasCodeDB.Delete(myCanvassDetailAliasCode.mId))
            {
                AuditDelete(myCanvassDetailAliasCode);
                return myCanvassDetailAliasCode.mId;
            }
            else
            {
                return 0;
            }
        }

        #region Helpers
        private class CanvassDetailAliasCodeComparer : IComparer<CanvassDetailAliasCode>
        {
            private string _sortColumn;
            private bool _reverse;
            public CanvassDetailAliasCodeComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // The expression is upper-cased and then tested case-insensitively for a trailing
                // " desc", so "Code DESC" and "Code desc" both mean descending.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                {
                    // Dropping the last five characters removes " desc": "Code desc" (9
                    // characters) leaves "Code".
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(CanvassDetailAliasCode x, CanvassDetailAliasCode y)
            {
                int result = 0;
                // The multiplier is -1 for descending and 1 otherwise, flipping the sign of the
                // comparison result.
                int original = 1;
                if (_reverse)
                {
                    original = -1;
                }
                return result * original;
            }
        }

        #endregion

        /// <summary>
        /// Logs one insert entry for the newly assigned row id, credited to the entity's mUserId.
        /// </summary>
        private static void AuditInsert(CanvassDetailAliasCode myCanvassDetailAliasCode, int id)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
            myAudit.mUserId = myCanvassDetailAliasCode.mUserId;
            myAudit.mTableId = (byte)enumAuditableTable.CanvassDetailAliasCode;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(CanvassDetailAliasCode myCanvassDetailAliasCode)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
            myAudit.mUserId = myCanvassDetailAliasCode.mUserId;
            myAudit.mTableId = (byte)enumAuditableTable.CanvassDetailAliasCode;
            myAudit.mRowId = myCanvassDetailAliasCode.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(CanvassDetailAliasCode myCanvassDetailAliasCode)
        {
            // The old row is fetched from the database so CanvassDetailAliasCodeAudit can diff it
            // against the incoming one; a null collection means nothing is written.
            CanvassDetailAliasCode oldCanvassDetailAliasCode = CanvassDetailAliasCodeManager.GetItem(myCanvassDetailAliasCode.mId);
            CalvaLin.BusinessEntities.AuditCollection myAuditCollection = CalvaLin.Audit.CanvassDetailAliasCodeAudit.Audit(myCanvassDetailAliasCode, oldCanvassDetailAliasCode);

            if (myAuditCollection != null)
            {
                foreach (CalvaLin.BusinessEntities.Audit myAudit in myAuditCollection)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }
    }
}
