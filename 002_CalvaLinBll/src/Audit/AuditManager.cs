using System;
using System.Transactions;
using CalvaLin.Audit;
using CalvaLin.Dal;

namespace CalvaLin.Bll
{
    #region AuditManager
    /// <summary>
    /// Saves audit rows for the managers
    /// </summary>
    public static class AuditManager
    {
        #region Methods

        /// <summary>
        /// Saves one audit row
        /// </summary>
        /// <returns>Id for the saved Audit</returns>
        public static int Save(BusinessEntities.Audit myAudit)
        {
            return AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Saves one audit row. False (transactions audit): the row is written in the caller's
        /// transaction, so an error stops the audit with it. True: the row is written outside any
        /// transaction and stays even when the caller's changes are not completed.
        /// </summary>
        /// <returns>Id for the saved Audit</returns>
        public static int AuditSave(bool isOutsideTransaction, BusinessEntities.Audit myAudit)
        {
            if (!isOutsideTransaction)
            {
                return Save(myAudit);
            }

            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {
                int id = Save(myAudit);
                ts.Complete();
                return id;
            }
        }

        /// <summary>
        /// Saves the audit row of an inserted row, under the full name of the user
        /// </summary>
        /// <param name="action">The name of the enumAuditAction member, e.g. "Insert"</param>
        public static int AuditInsert(bool isOutsideTransaction, string userFullName, int tableId, int rowId, string action)
        {
            return AuditSave(isOutsideTransaction, NewAudit(userFullName, tableId, rowId, action));
        }

        /// <summary>
        /// Saves the audit row of a deleted row, under the full name of the user
        /// </summary>
        /// <param name="action">The name of the enumAuditAction member, e.g. "Delete"</param>
        public static int AuditDelete(bool isOutsideTransaction, string userFullName, int tableId, int rowId, string action)
        {
            return AuditSave(isOutsideTransaction, NewAudit(userFullName, tableId, rowId, action));
        }

        private static BusinessEntities.Audit NewAudit(string userFullName, int tableId, int rowId, string action)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserFullName = userFullName;
            myAudit.mTableId = (Int16)tableId;
            myAudit.mRowId = rowId;
            myAudit.mActionId = (Byte)(enumAuditAction)Enum.Parse(typeof(enumAuditAction), action, true);
            return myAudit;
        }

        #endregion
    }
    #endregion
}
