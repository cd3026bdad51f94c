/*
 * Gives data-bound pages read and write access to reopened service request records through a
 * static class over ReopenedServiceRequestDB. Reads filter by criteria in the data layer, then
 * sort and page in memory through the five-argument GetList. Save adds side effects beyond the
 * data write: MessageUtil calls, notification log entries for cancelled and newly posted requests,
 * and audit rows. The order of these inside Save matters because the update diff needs the stored
 * row before it changes and the insert steps need the new id.
 */
#region Namespaces

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Transactions;

using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.Audit;
using Vellaza.Qasa.Utilities;

#endregion

namespace CalvaLin.Bll
{
    /// <summary>
    /// The DataObject attributes let design-time tools such as ObjectDataSource bind to these
    /// static methods and pick the defaults.
    /// </summary>
    [DataObject]
    public static class ReopenedServiceRequestManager
    {
        #region Object Data Source Methods
        /// <summary>
        /// Default select: empty criteria, no sort, and -1 paging arguments, so the whole filtered
        /// list is returned.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ReopenedServiceRequestCollection GetList()
        {
            var reopenedservicerequestCriteria = new ReopenedServiceRequestCriteria();
            return GetList(reopenedservicerequestCriteria, string.Empty, -1, -1);
        }
        
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReopenedServiceRequestCollection GetList(string sortExpression)
        {
            var reopenedservicerequestCriteria = new ReopenedServiceRequestCriteria();
            return GetList(reopenedservicerequestCriteria, sortExpression, -1, -1);
        }
        
        /// <summary>
        /// Paging without sorting; pages follow the order the data layer returned.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReopenedServiceRequestCollection GetList(int startRowIndex, int maximumRows)
        {
            var reopenedservicerequestCriteria = new ReopenedServiceRequestCriteria();
            return GetList(reopenedservicerequestCriteria, string.Empty, startRowIndex, maximumRows);
        }
        
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReopenedServiceRequestCollection GetList(ReopenedServiceRequestCriteria reopenedservicerequestCriteria)
        {
            return GetList(reopenedservicerequestCriteria, string.Empty, -1, -1);
        }
        
        /// <summary>
        /// Filter, then sort, then page, so a page is cut from the sorted list.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReopenedServiceRequestCollection GetList(ReopenedServiceRequestCriteria reopenedservicerequestCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            var reopenedservicerequestCollection = CalvaLin.Dal.ReopenedServiceRequestDB.GetList(reopenedservicerequestCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
                reopenedservicerequestCollection.Sort(new ReopenedServiceRequestComparer(sortExpression));

            // Example: start 0, size 25 gives the first 25 items as a new collection. A negative
            // start or a size of 0 returns the full collection object unchanged.
            if ((startRowIndex >= 0) && (maximumRows > 0))
                return new ReopenedServiceRequestCollection(reopenedservicerequestCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            else
                return reopenedservicerequestCollection;
        }
        
        /// <summary>
        /// Returns the total matching count from the data layer, for pagers that show page numbers
        /// while GetList returns one page.
        /// </summary>
        public static int SelectCountForGetList(ReopenedServiceRequestCriteria reopenedservicerequestCriteria)
        {
            return ReopenedServiceRequestDB.SelectCountForGetList(reopenedservicerequestCriteria);
        }
        
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReopenedServiceRequest GetItem(int id)
        {
            return CalvaLin.Dal.ReopenedServiceRequestDB.GetItem(id);
        }
        
        /// <summary>
        /// Throws InvalidSaveOperationException unless Validate returns true. mId 0 means insert,
        /// anything else update, and that test is read twice below before mId is overwritten.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ReopenedServiceRequest myReopenedServiceRequest)
        {
            if (!myReopenedServiceRequest.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid reopenedservicerequest. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress keeps the data write, audits and notification logging out of any ambient
            // transaction held by the caller.
            using (var scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // For an existing record, MessageUtil is told the number has changed and the diff
                // is taken before the save, while the stored row still holds the old values.
                if (myReopenedServiceRequest.mId != 0)
                {
                    MessageUtil.TransactChanged(myReopenedServiceRequest.mNumber);
                    AuditUpdate(myReopenedServiceRequest);
                }

                int id = CalvaLin.Dal.ReopenedServiceRequestDB.Save(myReopenedServiceRequest);

                #region Notifications
                // Runs for inserts and updates alike whenever mCancelledBy is non-empty. The
                // message joins the passed object's number and the cancelled text with one space,
                // and the entry is keyed by the saved id.
                if (!string.IsNullOrEmpty(myReopenedServiceRequest.mCancelledBy))
                    NotificationLogsDB.SaveNotif(myReopenedServiceRequest.mUserId, id, string.Format("{0} {1}", myReopenedServiceRequest.mNumber, NotificationLogsMessages.transaction_cancelled),
                        (int)enumAuditableTable.ReopenedServiceRequest, NotificationLogsMessages.transaction);
                #endregion

                // Insert-only steps need the id returned by the save above, and they rely on mId
                // still being 0 until the assignment below.
                if (myReopenedServiceRequest.mId == 0)
                {
                    AuditInsert(myReopenedServiceRequest, id);
                    
                    if (myReopenedServiceRequest.mPost)
                    {
                        // Reads the saved row back so the number used in the message and
                        // notification comes from storage rather than from the object passed in.
                        ReopenedServiceRequest item = GetItem(id);
                        MessageUtil.TransactSaved(item.mNumber);

                        #region Notifications
                        // Posted notification, in the same "number message" format as the
                        // cancelled one, keyed by the new id.
                        NotificationLogsDB.SaveNotif(myReopenedServiceRequest.mUserId, id, string.Format("{0} {1}", item.mNumber, NotificationLogsMessages.transaction_posted),
                        (int)enumAuditableTable.ReopenedServiceRequest, NotificationLogsMessages.transaction);
                        #endregion
                    }
                }
                
                // Stores the returned key on the caller's object; this must stay after both mId
                // checks above.
                myReopenedServiceRequest.mId = id;

                scope.Complete();

                return id;
            }
        }
        
        /// <summary>
        /// Returns the id on a successful delete and 0 when the data layer reports failure; the
        /// audit is written only on success.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ReopenedServiceRequest myReopenedServiceRequest)
        {
            if (CalvaLin.Dal.ReopenedServiceRequestDB.Delete(myReopenedServiceRequest.mId))
            {
                AuditDelete(myReopenedServiceRequest);
                return myReopenedServiceRequest.mId;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Audits the reopenedservicerequest creation process.
        /// </summary>
        /// <param name="myReopenedServiceRequest">The reopenedservicerequest object</param>
        /// <param name="id">The Id of the reopenedservicerequest</param>
        private static void AuditInsert(ReopenedServiceRequest myReopenedServiceRequest, int id)
        {
            // One row per insert: user, table, new row id and the Insert action; no field values.
            var myAudit = new BusinessEntities.Audit()
            {
                mUserId = myReopenedServiceRequest.mUserId,
                mTableId = (Int16)enumAuditableTable.ReopenedServiceRequest,
                mRowId = id,
                mActionId = (byte)enumAuditAction.Insert
            };
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Audits the reopenedservicerequest deletion.
        /// </summary>
        /// <param name="myReopenedServiceRequest">The reopenedservicerequest object</param>
        private static void AuditDelete(ReopenedServiceRequest myReopenedServiceRequest)
        {
            // Takes the row id from the entity's own mId, so that id must still be set when Delete
            // is called.
            var myAudit = new BusinessEntities.Audit()
            {
                mUserId = myReopenedServiceRequest.mUserId,
                mTableId = (Int16)enumAuditableTable.ReopenedServiceRequest,
                mRowId = myReopenedServiceRequest.mId,
                mActionId = (byte)enumAuditAction.Delete
            };
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Audits the reopenedservicerequest update process.
        /// </summary>
        /// <param name="myReopenedServiceRequest">The reopenedservicerequest object</param>
        private static void AuditUpdate(ReopenedServiceRequest myReopenedServiceRequest)
        {
            // The stored version, fetched before the save, serves as the before image.
            ReopenedServiceRequest old = ReopenedServiceRequestManager.GetItem(myReopenedServiceRequest.mId);
            // Returns per-field audit entries or null; null writes nothing. Each entry here goes
            // to AuditManager.Save.
            AuditCollection auditCol = ReopenedServiceRequestAudit.Audit(myReopenedServiceRequest, old);

            if (auditCol != null)
            {
                foreach (BusinessEntities.Audit myAudit in auditCol)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }
        #endregion

        #region ReopenedServiceRequestComparer
        private class ReopenedServiceRequestComparer : IComparer<ReopenedServiceRequest>
        {
            #region Private Fields
            private string _sortColumn;
            private bool _reverse = false;
            #endregion

            #region Constructor
            /// <summary>
            /// Null or empty becomes "field_name desc". A trailing " desc" in any case sets reverse
            /// and is removed, e.g. "Number Desc" gives column "Number" and reverse true.
            /// </summary>
            public ReopenedServiceRequestComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                // Substring with Length - 5 removes exactly " desc".
                _sortColumn = _reverse ?
                        sortExpression.Substring(0, sortExpression.Length - 5) :
                        sortExpression;
            }
            #endregion

            #region IComparer<ReopenedServiceRequest> Members
            /// <summary>
            /// Compares objects of type ReopenedServiceRequest
            /// </summary>
            /// <param name="x">The first object.</param>
            /// <param name="y">The second object.</param>
            /// <returns>The comparison result.</returns>
            public int Compare(ReopenedServiceRequest x, ReopenedServiceRequest y)
            {
                int result = 0;
                // No case names a column, so every pair falls to default and result stays 0.
                switch (_sortColumn.ToLowerInvariant())
                {
                    default:
                        break;
                }

                // The -1 multiplier would flip a non-zero result for descending order; 0 times
                // either sign is still 0.
                return result * (_reverse ? - 1 : 1);
            }
            #endregion
        }
        #endregion
    }
}
