/*
 * Acts as the business layer for statement of accounts detail rows. Reads go through
 * StatementOfAccountsDetailDB, with sorting and paging done in memory when asked. Saves and
 * deletes write there and log through AuditManager. Save checks Validate, audits changes against
 * the stored row before writing, and logs an insert once the new id is known.
 * StatementOfAccountsManager saves and deletes these rows through this class, so the same
 * validation and audit rules apply there.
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
    public static class StatementOfAccountsDetailManager
    {
        #region GetList

        private class StatementOfAccountsDetailComparer : IComparer<StatementOfAccountsDetail>
        {
            #region construct
            public StatementOfAccountsDetailComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // Case is ignored in the suffix test, so "field DESC" reverses the order and
                // leaves "field" as the column once the last five characters are cut.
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

            public int Compare(StatementOfAccountsDetail x, StatementOfAccountsDetail y)
            {
                int returnValue = 0;

                // Only the column name FIELD, in any case, is recognised; it compares remarks
                // ignoring case, and for any other column every pair compares equal. For example,
                // "field desc" gives FIELD, and remarks "apple" against "Banana" yield a negative
                // result that the modifier turns positive, putting "Banana" first.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        returnValue = String.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                    default:
                        break;
                }

                int modifier = 1;
                if (_reverse)
                {
                    modifier = -1;
                }

                return returnValue * modifier;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static StatementOfAccountsDetailCollection GetList()
        {
            var criteria = new StatementOfAccountsDetailCriteria();

            // Passing -1 for both the start row and the row count switches paging off and returns
            // the full list.
            return GetList(criteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatementOfAccountsDetailCollection GetList(string sortExpression)
        {
            var criteria = new StatementOfAccountsDetailCriteria();

            return GetList(criteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatementOfAccountsDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            var criteria = new StatementOfAccountsDetailCriteria();

            return GetList(criteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatementOfAccountsDetailCollection GetList(StatementOfAccountsDetailCriteria statementofaccountsdetailCriteria)
        {
            return GetList(statementofaccountsdetailCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatementOfAccountsDetailCollection GetList(StatementOfAccountsDetailCriteria statementofaccountsdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Every matching row is fetched first; sorting and paging are then applied in memory
            // to that list.
            var result = StatementOfAccountsDetailDB.GetList(statementofaccountsdetailCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                result.Sort(new StatementOfAccountsDetailComparer(sortExpression));
            }

            // A start of 0 or more and a positive count select a page; start 0 with count 5
            // returns the first five rows, while a count of 0 returns everything.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new StatementOfAccountsDetailCollection(result.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return result;
        }

        /// <summary>
        /// Returns the store's total for the criteria, unaffected by the paging in GetList.
        /// </summary>
        public static int SelectCountForGetList(StatementOfAccountsDetailCriteria statementofaccountsdetailCriteria)
        {
            return StatementOfAccountsDetailDB.SelectCountForGetList(statementofaccountsdetailCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatementOfAccountsDetail GetItem(int id)
        {
            var result = StatementOfAccountsDetailDB.GetItem(id);

            return result;
        }

        #endregion

        #region Save
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(StatementOfAccountsDetail myStatementOfAccountsDetail)
        {
            // An invalid row throws before anything is audited or written, which also stops a
            // statement save that reaches this call.
            if (!myStatementOfAccountsDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid statementofaccountsdetail. Please make sure Validate() returns true before you call Save.");
            }

            // With Suppress, the audits and the database save run outside any ambient transaction,
            // so Complete does not bind them into one unit.
            using (var scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // Existing rows (non-zero id) are audited before the write, because the audit
                // compares against the version still stored.
                if (myStatementOfAccountsDetail.mId != 0)
                    AuditUpdate(myStatementOfAccountsDetail);

                int result = StatementOfAccountsDetailDB.Save(myStatementOfAccountsDetail);

                // mId is tested before it is overwritten below, so only rows that arrived with id
                // 0 get an insert entry.
                if (myStatementOfAccountsDetail.mId == 0)
                    AuditInsert(myStatementOfAccountsDetail, result);

                myStatementOfAccountsDetail.mId = result;

                scope.Complete();

                return result;
            }
        }

        #endregion

        #region Delete
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(StatementOfAccountsDetail myStatementOfAccountsDetail)
        {
            // The delete audit is logged only when the store confirms the deletion; the return is
            // the row's id on success and 0 otherwise.
            if (StatementOfAccountsDetailDB.Delete(myStatementOfAccountsDetail.mId))
            {
                AuditDelete(myStatementOfAccountsDetail);

                return myStatementOfAccountsDetail.mId;
            }

            return 0;
        }
        #endregion

        #region Audit Trail
        /// <summary>
        /// Logs the insert under the user's full name and the id returned by the save, with the
        /// table code narrowed to a byte.
        /// </summary>
        private static void AuditInsert(StatementOfAccountsDetail myStatementOfAccountsDetail, int id)
        {
            AuditManager.AuditInsert(false, myStatementOfAccountsDetail.mUserFullName, (byte)enumAuditableTable.StatementOfAccountsDetail, id, "Insert");
        }

        private static void AuditDelete(StatementOfAccountsDetail myStatementOfAccountsDetail)
        {
            // The entity's own id still names the row that was just removed, so it is what the
            // delete entry records.
            AuditManager.AuditDelete(false, myStatementOfAccountsDetail.mUserFullName, (byte)enumAuditableTable.StatementOfAccountsDetail, myStatementOfAccountsDetail.mId, enumAuditAction.Delete.ToString());
        }

        private static void AuditUpdate(StatementOfAccountsDetail myStatementOfAccountsDetail)
        {
            // Reads the stored version by id for comparison; a null audit collection means no
            // changes are logged.
            StatementOfAccountsDetail prevStatementOfAccountsDetail = StatementOfAccountsDetailManager.GetItem(myStatementOfAccountsDetail.mId);

            AuditCollection audits = StatementOfAccountsDetailAudit.Audit(myStatementOfAccountsDetail, prevStatementOfAccountsDetail);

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
