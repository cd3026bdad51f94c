using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.ComponentModel;

using System.Transactions;
using System.Linq;

using CalvaLin.BusinessEntities;
using CalvaLin.Dal;  //-- Data Access Layer namespace
using CalvaLin.Validation;  //-- Validation namespace
using CalvaLin.Audit; 

namespace CalvaLin.Bll
{
	/// <summary>
	/// This is a Business Logic Layer RsmMonitoringCheckingManager that contains custom-coded methods. 
	/// </summary>
    [DataObject()]
    public static class RsmMonitoringCheckingManager
    {
        #region SelectData

        /// <summary>
        /// This method retrieves information from the RsmMonitoringChecking table. 
        /// </summary>
        /// <returns>Returns a RsmMonitoringCheckingCollection collection initialized with data from the RsmMonitoringChecking table.</returns>
       [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static RsmMonitoringCheckingCollection GetList()
        {
            // The trailing -1, -1 disables paging, so all rows matching the empty criteria come
            // back unsorted.
            return GetList(new RsmMonitoringCheckingCriteria(), string.Empty, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RsmMonitoringCheckingCollection GetList(string sortExpression)
        {
            return GetList(new RsmMonitoringCheckingCriteria(), sortExpression, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RsmMonitoringCheckingCollection GetList(int startRowIndex, int maximumRows)
        {
            return GetList(new RsmMonitoringCheckingCriteria(), string.Empty, startRowIndex, maximumRows);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RsmMonitoringCheckingCollection GetList(RsmMonitoringCheckingCriteria rsmmonitoringcheckingCriteria)
        {
            return GetList(rsmmonitoringcheckingCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Rows are fetched in full by criteria, then sorted and paged in memory.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RsmMonitoringCheckingCollection GetList(RsmMonitoringCheckingCriteria rsmmonitoringcheckingCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            //-- Fetching Data

            RsmMonitoringCheckingCollection rsmmonitoringcheckingCollection = RsmMonitoringCheckingDB.GetList(rsmmonitoringcheckingCriteria);
            if (!String.IsNullOrEmpty(sortExpression))
            {
                rsmmonitoringcheckingCollection.Sort(new RsmMonitoringCheckingComparer(sortExpression));
            }

            // Paging applies only with a non-negative start and a positive max. For example, start
            // 10 and max 5 returns items 11 to 15.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new RsmMonitoringCheckingCollection(rsmmonitoringcheckingCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
            {
                return rsmmonitoringcheckingCollection;
            }
        }
       #endregion SelectData

        /// <summary>
        /// The count is computed by the data layer and ignores paging, which pagers need for the
        /// total row count.
        /// </summary>
        public static int SelectCountForGetList(RsmMonitoringCheckingCriteria rsmmonitoringcheckingCriteria)
        {
            return RsmMonitoringCheckingDB.SelectCountForGetList(rsmmonitoringcheckingCriteria);
        }

        #region SelectSingleRecord
        /// <summary>
        /// This method retrieves information from the RsmMonitoringChecking table. 
        /// </summary>
        /// <param name="id">The unique identifier of the item.</param>
        /// <returns>Returns a RsmMonitoringChecking object.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RsmMonitoringChecking GetItem(int id)
        {
            //-- Execute

            RsmMonitoringChecking myRsmMonitoringChecking = RsmMonitoringCheckingDB.GetItem(id);
            
            return myRsmMonitoringChecking;
        }
        #endregion SelectSingleRecord

        #region Save

        /// <summary>
        /// This method inserts basic information of the item to the RsmMonitoringChecking table. If the RsmMonitoringChecking Id 
        /// already exists, data should be updated to the table. A call to 
        /// RsmMonitoringCheckingManager.Save(RsmMonitoringChecking) would either insert or update based on 
        /// the Id.
        /// </summary>
        /// <remarks>
        /// This method calls the Validate method of the RsmMonitoringChecking holding the data 
        /// provided before the actual saving took place. Failing the validation is cause for an 
        /// exception. 
        /// </remarks>
        /// <exception cref="InvalidSaveOperationException">
        /// Thrown when saving an invalid RsmMonitoringChecking (the Validate() method returns false).
        /// </exception>
        /// <param name="myRsmMonitoringChecking">The RsmMonitoringChecking that holds the information to be inserted or updated.</param>
        /// <returns>Returns the local unique identifier of the item saved.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static int Save(RsmMonitoringChecking myRsmMonitoringChecking)
        {
            //-- Validation

            if (!myRsmMonitoringChecking.Validate())
            {
                // Failing validation stops the save before any audit, write or notification.
                throw new InvalidSaveOperationException("Can't save an invalid rsmmonitoringchecking. Please make sure Validate() returns true before you call Save.");
            }

            //-- Transaction Scope

            using (TransactionScope myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                //-- Audit

                if (myRsmMonitoringChecking.mId != 0) AuditUpdate(myRsmMonitoringChecking);

                //-- Execute

                int id = RsmMonitoringCheckingDB.Save(myRsmMonitoringChecking);

                //-- Audit

                if (myRsmMonitoringChecking.mId == 0) AuditInsert(myRsmMonitoringChecking, id);

                //-- Return Record

                
                var getRow = GetItem(id);

                // The status and proceed values are compared case-sensitively and must match
                // exactly. The message is built from the reloaded row, so it shows stored values
                // such as the number and product name rather than only what the caller set.
                if (myRsmMonitoringChecking.mStatus == "CONFIRMED" && myRsmMonitoringChecking.mProceed == "NO") {

                    // A "NO" decision names the confirmer and the confirmation remarks.
                    NotificationLogsDB.SaveNotif(myRsmMonitoringChecking.mUserId, id, string.Format("{0} - {1} has been confirmed as out of stock by {2}\nRemarks: {3}", getRow.mRsmNo, getRow.mProductName, getRow.mConfirmedBy, getRow.mConfirmedRemarks), (int)enumAuditableTable.Rsm, NotificationLogsMessages.transaction);
                
                }

                // A "YES" decision names the mYesBy user and the mYesRemarks instead. With any
                // other status or proceed value, no notification is sent.
                if (myRsmMonitoringChecking.mStatus == "CONFIRMED" && myRsmMonitoringChecking.mProceed == "YES")
                {

                    NotificationLogsDB.SaveNotif(myRsmMonitoringChecking.mUserId, id, string.Format("{0}- - {1} has been confirmed as out of stock by {2}\nRemarks: {3}", getRow.mRsmNo, getRow.mProductName, getRow.mYesBy, getRow.mYesRemarks), (int)enumAuditableTable.Rsm, NotificationLogsMessages.transaction);

                }

                // The id is set on the caller's object only after the notifications have been
                // written.
                myRsmMonitoringChecking.mId = id;

                // Suppress means the save, audits and notifications each commit on their own
                // outside any ambient transaction.
                myTransactionScope.Complete();

                return id;
            }
        }
        #endregion Save

        #region Delete

        /// <summary>
        /// This method deletes information of the item to the RsmMonitoringChecking table. 
        /// </summary>
        /// <param name="myRsmMonitoringChecking">The item to be deleted.</param>
        /// <returns>Return the unique identifier of the item deleted; returns 0 if no rows are effected.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static int Delete(RsmMonitoringChecking myRsmMonitoringChecking)
        {
            // The delete audit is written only when a row was actually removed.
            if (RsmMonitoringCheckingDB.Delete(myRsmMonitoringChecking.mId))
            {
                //-- Audit

                AuditDelete(myRsmMonitoringChecking);

                //-- Return Record

                return myRsmMonitoringChecking.mId;
            }
            else
            {
                // Zero means no row was deleted.
                return 0;
            }
        }


        #endregion Delete

        #region Private Methods

        private class RsmMonitoringCheckingComparer : IComparer<RsmMonitoringChecking>
        {
            #region Primitive Properties

            private string _sortColumn;
            private bool _reverse;

            #endregion Primitive Properties
           
            #region Constructors

            /// <summary>
            /// A trailing " desc" in any case means reverse order and is stripped. For example,
            /// "Status desc" gives "Status".
            /// </summary>
            public RsmMonitoringCheckingComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                // Five is the length of " desc", including the leading space.
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            #endregion Constructors

            #region IComparer<RsmMonitoringChecking> Members

            public int Compare(RsmMonitoringChecking x, RsmMonitoringChecking y)
            {
                int retVal = 0;

                string sortColumnLowerCase = _sortColumn.ToLowerInvariant();

                
                // Negation reverses the order for descending sorts.
                return retVal * (_reverse ? -1 : 1);
            }

            #endregion
        }

        #region Audit

        private static void AuditInsert(RsmMonitoringChecking myRsmMonitoringChecking, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myRsmMonitoringChecking.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.RsmMonitoringChecking;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(RsmMonitoringChecking myRsmMonitoringChecking)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myRsmMonitoringChecking.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.RsmMonitoringChecking;
            myAudit.mRowId = myRsmMonitoringChecking.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(RsmMonitoringChecking myRsmMonitoringChecking)
        {
            // Reads the stored row before the save so the audit can compare old against new
            // values.
            RsmMonitoringChecking oldRsmMonitoringChecking = GetItem(myRsmMonitoringChecking.mId);
            AuditCollection auditCollection = RsmMonitoringCheckingAudit.Audit(myRsmMonitoringChecking, oldRsmMonitoringChecking);

            // A null result means no audit rows are written.
            if (auditCollection != null)
            {
                foreach (BusinessEntities.Audit myAudit in auditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }

        #endregion Audit

        #endregion Private Methods
    }
}
