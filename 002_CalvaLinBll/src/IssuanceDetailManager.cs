/*
 * Gives data-bound callers list, item, save and delete access to issuance detail rows, passing
 * reads to IssuanceDetailDB and adding in-memory sorting and paging. Save and Delete also write
 * audit records: an existing row is diffed against its stored copy before it is overwritten, and a
 * new row is logged only after the database returns its id. A private comparer turns a sort
 * expression into a column and a direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Transactions;
using System.Linq;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Constant;
using CalvaLin.Audit;
using Vellaza.Pelnonix.BusinessEntities;
using Vellaza.Pelnonix.Utilities;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
    [DataObject]
    public static class IssuanceDetailManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static IssuanceDetailCollection GetList()
        {
            var myIssuanceDetailCriteria = new IssuanceDetailCriteria();
            // Passing -1 for both paging arguments makes the full overload return every matching
            // row.
            return GetList(myIssuanceDetailCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceDetailCollection GetList(string sortExpression)
        {
            var myIssuanceDetailCriteria = new IssuanceDetailCriteria();
            return GetList(myIssuanceDetailCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            var myIssuanceDetailCriteria = new IssuanceDetailCriteria();
            return GetList(myIssuanceDetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceDetailCollection GetList(IssuanceDetailCriteria issuancedetailCriteria)
        {
            return GetList(issuancedetailCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceDetailCollection GetList(IssuanceDetailCriteria issuancedetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The whole filtered set is loaded first and sorting and paging happen in memory, so
            // the query never sees the sort or page arguments.
            var myIssuanceDetailCollection = IssuanceDetailDB.GetList(issuancedetailCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                myIssuanceDetailCollection.Sort(new IssuanceDetailComparer(sortExpression));
            }

            // Paging needs a start of zero or more and a positive size; start 20 with size 10
            // returns rows 20 to 29 of the sorted list, fewer near the end, and none when start is
            // past the end.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new IssuanceDetailCollection(myIssuanceDetailCollection.Skip(startRowIndex).Take(maximumRows).ToList<IssuanceDetail>());
            }

            return myIssuanceDetailCollection;
        }

        /// <summary>
        /// Counts matching rows in the database, for callers that page through GetList and need the
        /// total.
        /// </summary>
        public static int SelectCountForGetList(IssuanceDetailCriteria issuancedetailCriteria)
        {
            return IssuanceDetailDB.SelectCountForGetList(issuancedetailCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceDetail GetItem(int id)
        {
            var myIssuanceDetail = IssuanceDetailDB.GetItem(id);
            return myIssuanceDetail;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(IssuanceDetail myIssuanceDetail)
        {
            if (!(myIssuanceDetail.Validate()))
            {
                throw new InvalidSaveOperationException("Can't save an invalid issuancedetail. Please make sure Validate() returns true before you call Save.");
            }

            //begin db update
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The surrounding Suppress scope keeps these writes out of any ambient
                // transaction, so each commits on its own. An existing row, with a nonzero id, is
                // audited before the save because the audit reads the stored copy to compare
                // against.
                if (myIssuanceDetail.mId != 0)
                    AuditUpdate(myIssuanceDetail);

                int returnValue = IssuanceDetailDB.Save(myIssuanceDetail);

                // A new row is audited after the save, since the audit needs the returned id.
                if (myIssuanceDetail.mId == 0)
                    AuditInsert(myIssuanceDetail, returnValue);

                // The id is set only after the insert check; setting it earlier would make a new
                // row look existing and skip its insert audit.
                myIssuanceDetail.mId = returnValue;
                scope.Complete();
                return returnValue;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(IssuanceDetail myIssuanceDetail)
        {
            // Only a delete the data layer reports as successful is audited and returns the id;
            // otherwise the result is 0.
            if (IssuanceDetailDB.Delete(myIssuanceDetail.mId))
            {
                AuditDelete(myIssuanceDetail);
                return myIssuanceDetail.mId;
            }

            return 0;
        }

        /// <summary>
        /// Only the column FIELD, matched case-insensitively, compares anything, using mRemarks
        /// ignoring case; any other column leaves every pair equal.
        /// </summary>
        private class IssuanceDetailComparer : IComparer<IssuanceDetail>
        {
            private string _sortColumn;
            private bool _reverse;

            public IssuanceDetailComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // A trailing " desc" in any case sets reverse order and its five characters are
                // cut off, so "Field DESC" gives column "Field"; " asc" is not stripped, so "Field
                // asc" matches no column.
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

            public int Compare(IssuanceDetail x, IssuanceDetail y)
            {
                int result = 0;

                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        result = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                    default:
                        break;
                }

                // Negating reverses the order: remarks "a" against "b" gives a negative result
                // ascending and a positive one with desc.
                int multiplier = 1;
                if (_reverse)
                {
                    multiplier = -1;
                }

                return result * multiplier;
            }
        }

        /// <summary>
        /// Writes one insert record straight through AuditDB with the entity's user id, this
        /// table's id and the new row id.
        /// </summary>
        private static void AuditInsert(IssuanceDetail myIssuanceDetail, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myIssuanceDetail.mUserId;
            myAudit.mTableId = (short)EnumTable.IssuanceDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (Byte)EnumAction.Insert;
            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(IssuanceDetail myIssuanceDetail)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myIssuanceDetail.mUserId;
            myAudit.mTableId = (short)EnumTable.IssuanceDetail;
            myAudit.mRowId = myIssuanceDetail.mId;
            myAudit.mActionId = (Byte)EnumAction.Delete;
            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(IssuanceDetail myIssuanceDetail)
        {
            // Reads the row as still stored, which works only because Save calls this before
            // overwriting it.
            IssuanceDetail myOldIssuanceDetail = IssuanceDetailManager.GetItem(myIssuanceDetail.mId);

            #region Insert Audit

            // The diff may be null, and then nothing is written; each returned record is saved
            // through AuditManager.
            AuditCollection myAuditCollection = IssuanceDetailAudit.Audit(myIssuanceDetail, myOldIssuanceDetail);

            if (myAuditCollection != null)
            {
                foreach (BusinessEntities.Audit myAudit in myAuditCollection)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }

            #endregion
        }
    }
}
