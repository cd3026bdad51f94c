/*
 * Saves and reads statements of accounts together with their detail rows and attached files. Reads
 * go through StatementOfAccountsDB, with sorting and paging done in memory when asked. Save writes
 * the statement first, then uses the returned id to save its details and files and to remove the
 * ones listed as deleted. When an existing statement carries a cancelling user, Save also deletes
 * all of its stored details. Details pass through StatementOfAccountsDetailManager, so each is
 * validated and audited on its own.
 */
using System;
using System.Linq;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Transactions;

using Vellaza.Qasa.BusinessEntities;
using Vellaza.Qasa.Utilities;
using Vellaza.Qasa.Bll;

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
    public static class StatementOfAccountsManager
    {
        #region GetList

        private class StatementOfAccountsComparer : IComparer<StatementOfAccounts>
        {
            #region construct
            public StatementOfAccountsComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // The suffix match ignores case; "Remarks Desc" sets reverse order and keeps
                // "Remarks" as the column after the last five characters are removed.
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

            public int Compare(StatementOfAccounts x, StatementOfAccounts y)
            {
                int returnValue = 0;

                // Only FIELD, in any case, is recognised and compares remarks ignoring case; every
                // other column leaves the result at 0, so such pairs count as equal.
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
        public static StatementOfAccountsCollection GetList()
        {
            var criteria = new StatementOfAccountsCriteria();

            // Both paging arguments at -1 mean no paging, so the full list is returned.
            return GetList(criteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatementOfAccountsCollection GetList(string sortExpression)
        {
            var criteria = new StatementOfAccountsCriteria();

            return GetList(criteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatementOfAccountsCollection GetList(int startRowIndex, int maximumRows)
        {
            var criteria = new StatementOfAccountsCriteria();

            return GetList(criteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatementOfAccountsCollection GetList(StatementOfAccountsCriteria statementofaccountsCriteria)
        {
            return GetList(statementofaccountsCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatementOfAccountsCollection GetList(StatementOfAccountsCriteria statementofaccountsCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The whole matching set is loaded, then sorted and paged in memory.
            var result = StatementOfAccountsDB.GetList(statementofaccountsCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                result.Sort(new StatementOfAccountsComparer(sortExpression));
            }

            // For example, start 10 and count 10 give items 11 to 20; a negative start or a count
            // of 0 returns the full list.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new StatementOfAccountsCollection(result.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return result;
        }

        /// <summary>
        /// Comes straight from the store, so it counts every matching statement regardless of
        /// paging.
        /// </summary>
        public static int SelectCountForGetList(StatementOfAccountsCriteria statementofaccountsCriteria)
        {
            return StatementOfAccountsDB.SelectCountForGetList(statementofaccountsCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static StatementOfAccounts GetItem(int id)
        {
            var result = StatementOfAccountsDB.GetItem(id);

            return result;
        }

        #endregion

        #region Save
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(StatementOfAccounts myStatementOfAccounts)
        {
            // An invalid statement throws before any write, so none of its children are touched.
            if (!myStatementOfAccounts.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid statementofaccounts. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress leaves no ambient transaction, so each write below stands alone: if a child
            // save throws, for example a detail failing Validate, the statement and any earlier
            // children stay saved.
            using (var scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // An existing statement is audited before the write, while the store still holds
                // its previous values.
                if (myStatementOfAccounts.mId != 0)
                    AuditUpdate(myStatementOfAccounts);

                // The returned id becomes the parent key for every child below; for a new
                // statement it is the newly assigned id.
                int result = StatementOfAccountsDB.Save(myStatementOfAccounts);

                if (myStatementOfAccounts.mStatementOfAccountsDetailCollection != null)
                {
                    foreach (StatementOfAccountsDetail myStatementOfAccountsDetail in myStatementOfAccounts.mStatementOfAccountsDetailCollection)
                    {
                        // Each detail is linked to the statement and takes its user id before the
                        // detail manager validates, saves and audits it.
                        myStatementOfAccountsDetail.mSoaId = result;
                        myStatementOfAccountsDetail.mUserId = myStatementOfAccounts.mUserId;

                        StatementOfAccountsDetailManager.Save(myStatementOfAccountsDetail);
                    }
                }

                // Details the caller removed are deleted one by one after being given the
                // statement's user id.
                if (myStatementOfAccounts.mDeletedStatementOfAccountsDetailCollection != null)
                {
                    foreach (StatementOfAccountsDetail myStatementOfAccountsDetail in myStatementOfAccounts.mDeletedStatementOfAccountsDetailCollection)
                    {
                        myStatementOfAccountsDetail.mUserId = myStatementOfAccounts.mUserId;
                        StatementOfAccountsDetailManager.Delete(myStatementOfAccountsDetail);
                    }
                }

                if (myStatementOfAccounts.mAttachedFilesCollection != null)
                {
                    foreach (AttachedFiles myAttachedFiles in myStatementOfAccounts.mAttachedFilesCollection)
                    {
                        // Attached files are tied to the statement by setting mRowId to the saved
                        // id.
                        myAttachedFiles.mRowId = result;
                        AttachedFilesManager.Save(myAttachedFiles);
                    }
                }

                if (myStatementOfAccounts.mDeletedAttachedFilesCollection != null)
                {
                    foreach (AttachedFiles myAttachedFiles in myStatementOfAccounts.mDeletedAttachedFilesCollection)
                    {
                        // Removed attachments are deleted without further changes.
                        AttachedFilesManager.Delete(myAttachedFiles);
                    }
                }

                // A non-empty mCancelledBy on an existing statement deletes every detail the store
                // returns for its id, which can include details saved earlier in this call. The
                // mId test still sees the id from before the save, so a new statement that arrives
                // cancelled keeps its details.
                if (!string.IsNullOrEmpty(myStatementOfAccounts.mCancelledBy) && myStatementOfAccounts.mId > 0)
                {
                    StatementOfAccountsDetailCriteria mySOADetailCriteria = new StatementOfAccountsDetailCriteria();
                    mySOADetailCriteria.mSoaId = myStatementOfAccounts.mId;
                    StatementOfAccountsDetailCollection myDetailCollection = StatementOfAccountsDetailManager.GetList(mySOADetailCriteria);
                    foreach (StatementOfAccountsDetail myStatementOfAccountsDetail in myDetailCollection)
                    {
                        myStatementOfAccountsDetail.mUserId = myStatementOfAccounts.mUserId;
                        StatementOfAccountsDetailManager.Delete(myStatementOfAccountsDetail);
                    }
                }
                // mId is still the incoming value here, so only a statement that arrived with id 0
                // gets an insert entry; the assignment after it must stay below this check.
                if (myStatementOfAccounts.mId == 0)
                    AuditInsert(myStatementOfAccounts, result);

                myStatementOfAccounts.mId = result;

                scope.Complete();

                return result;
            }
        }

        #endregion

        #region Delete
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(StatementOfAccounts myStatementOfAccounts)
        {
            // Only the statement row is deleted here; its details and attached files are not
            // touched, and the audit entry is written only when the store confirms the deletion.
            if (StatementOfAccountsDB.Delete(myStatementOfAccounts.mId))
            {
                AuditDelete(myStatementOfAccounts);

                return myStatementOfAccounts.mId;
            }

            return 0;
        }
        #endregion

        #region Audit Trail
        private static void AuditInsert(StatementOfAccounts myStatementOfAccounts, int id)
        {
            AuditManager.AuditInsert(false, myStatementOfAccounts.mUserFullName, (byte)enumAuditableTable.StatementOfAccounts, id, "Insert");
        }

        private static void AuditDelete(StatementOfAccounts myStatementOfAccounts)
        {
            AuditManager.AuditDelete(false, myStatementOfAccounts.mUserFullName, (byte)enumAuditableTable.StatementOfAccounts, myStatementOfAccounts.mId, enumAuditAction.Delete.ToString());
        }

        private static void AuditUpdate(StatementOfAccounts myStatementOfAccounts)
        {
            // Reloads the stored statement so StatementOfAccountsAudit can compare old and new
            // values; a null collection means nothing is logged.
            StatementOfAccounts prevStatementOfAccounts = StatementOfAccountsManager.GetItem(myStatementOfAccounts.mId);

            AuditCollection audits = StatementOfAccountsAudit.Audit(myStatementOfAccounts, prevStatementOfAccounts);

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
