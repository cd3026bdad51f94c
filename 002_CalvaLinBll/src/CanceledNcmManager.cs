/*
 * Wraps CanceledNcmDB with list, count, single-item, save and delete operations and keeps an audit
 * trail of changes. Lists are read in full from the database, then optionally sorted in memory by
 * a private comparer and paged with Skip/Take. Save validates the entity. It audits field changes
 * before an update, or logs an insert once the new id exists. Delete writes an audit entry only
 * when the database reports success.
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
using Vellaza.Qasa.BusinessEntities;

namespace CalvaLin.Bll
{
    /// <summary>
    /// DataObject and DataObjectMethod let design-time data source tools find these methods; the
    /// true flag marks the default method for its operation type.
    /// </summary>
    [DataObject]
    public static class CanceledNcmManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static CanceledNcmCollection GetList()
        {
            CanceledNcmCriteria cancelledncmCriteria = new CanceledNcmCriteria();
            // An empty sort string and -1 for both paging arguments make the full overload return
            // the list unsorted and unpaged.
            return GetList(cancelledncmCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanceledNcmCollection GetList(string sortExpression)
        {
            CanceledNcmCriteria cancelledncmCriteria = new CanceledNcmCriteria();
            return GetList(cancelledncmCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanceledNcmCollection GetList(int startRowIndex, int maximumRows)
        {
            CanceledNcmCriteria cancelledncmCriteria = new CanceledNcmCriteria();
            return GetList(cancelledncmCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanceledNcmCollection GetList(CanceledNcmCriteria cancelledncmCriteria)
        {
            return GetList(cancelledncmCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanceledNcmCollection GetList(CanceledNcmCriteria cancelledncmCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Sorting and paging below act on this in-memory result, so every row matching the
            // criteria is fetched first.
            CanceledNcmCollection canceledncms = CanceledNcmDB.GetList(cancelledncmCriteria);

            if (!String.IsNullOrEmpty(sortExpression))
            {
                canceledncms.Sort(new CanceledNcmComparer(sortExpression));
            }

            // Paging needs both values to be usable. With startRowIndex 20 and maximumRows 10 it
            // yields rows 20 to 29 of the sorted list, while a negative start or a maximumRows of
            // 0 or less returns everything.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new CanceledNcmCollection(
                    canceledncms
                        .Skip(startRowIndex)
                        .Take(maximumRows)
                        .ToList());
            }
            else
            {
                return canceledncms;
            }
        }

        public static int SelectCountForGetList(CanceledNcmCriteria cancelledncmCriteria)
        {
            return CanceledNcmDB.SelectCountForGetList(cancelledncmCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanceledNcm GetItem(int id)
        {
            CanceledNcm myCanceledNcm = CanceledNcmDB.GetItem(id);

            return myCanceledNcm;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(CanceledNcm myCanceledNcm)
        {
            if (myCanceledNcm.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save an invalid cancelledncm. Please make sure Validate() returns true before you call Save.");
            }
            else
            {
                // Suppress keeps the save and audit calls out of any ambient transaction the
                // caller has open.
                using (TransactionScope myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))
                {
                    // The update audit runs before saving because it rereads the stored row to
                    // diff against the new values; after the save both would match.
                    if (myCanceledNcm.mId != 0)
                        AuditUpdate(myCanceledNcm);

                    int id = CanceledNcmDB.Save(myCanceledNcm);

                    // mId still holds the caller's value here because it is overwritten only
                    // afterwards, so zero means this call inserted a row and the returned id is
                    // the one to audit.
                    if (myCanceledNcm.mId == 0)
                        AuditInsert(myCanceledNcm, id);

                    myCanceledNcm.mId = id;
                    myTransactionScope.Complete();

                    return id;
                }
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(CanceledNcm myCanceledNcm)
        {
            // Returns the id and writes a delete audit only when the database reports success;
            // otherwise it returns 0 and audits nothing.
            if (CanceledNcmDB.Delete(myCanceledNcm.mId))
            {
                AuditDelete(myCanceledNcm);
                return myCanceledNcm.mId;
            }
            else
            {
                return 0;
            }
        }

        #region Helpers
        private class CanceledNcmComparer : IComparer<CanceledNcm>
        {
            private string _sortColumn;
            private bool _reverse;
            /// <summary>
            /// A trailing " desc" in any case sets reverse order and the column is the text before
            /// it, so "Name desc" gives column "Name" reversed; a null or empty expression falls
            /// back to "field_name desc".
            /// </summary>
            public CanceledNcmComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            public int Compare(CanceledNcm x, CanceledNcm y)
            {
                int result = 0;
                switch (_sortColumn.ToLowerInvariant())
                {
                }
                return result * (_reverse ? -1 : 1);
            }
        }

        #endregion

        private static void AuditInsert(CanceledNcm myCanceledNcm, int id)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
            myAudit.mUserId = myCanceledNcm.mUserId;
            myAudit.mTableId = (byte)enumAuditableTable.CanceledNcm;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(CanceledNcm myCanceledNcm)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
            myAudit.mUserId = myCanceledNcm.mUserId;
            myAudit.mTableId = (byte)enumAuditableTable.CanceledNcm;
            myAudit.mRowId = myCanceledNcm.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(CanceledNcm myCanceledNcm)
        {
            // Rereads the stored row so CanceledNcmAudit can compare it with the incoming values;
            // a null result saves no audit entries.
            CanceledNcm oldCanceledNcm = CanceledNcmManager.GetItem(myCanceledNcm.mId);
            CalvaLin.BusinessEntities.AuditCollection myAuditCollection = CalvaLin.Audit.CanceledNcmAudit.Audit(myCanceledNcm, oldCanceledNcm);

            if (myAuditCollection != null)
            {
                foreach (CalvaLin.BusinessEntities.Audit myAudit in myAuditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }
    }
}
