/*
 * Business-layer entry points for collection receipts. Reads go to CollectionReceiptsDB, and
 * sorting and paging are then done in memory. Save validates the receipt and writes the header. It
 * then saves each detail under the returned header id and deletes the details queued for removal,
 * writing audit rows and notifications along the way. Update audits are built before the write by
 * comparing the incoming object with the stored row, while the insert audit needs the id the write
 * returns. Delete removes the row and audits only when the data layer reports success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Transactions;

using Qtech.Qasa.Bll;
using Qtech.Qasa.BusinessEntities;
using Qtech.Qasa.Utilities;

using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
    /// <summary>
    /// The DataObject attributes let data-source designers such as ObjectDataSource find this class
    /// and its default select, update and delete methods.
    /// </summary>
    [System.ComponentModel.DataObject]
    public static class CollectionReceiptsManager
    {
        #region CRUD Operations

        #region Get

        /// <summary>
        /// Default select: every receipt matching an empty criteria object, unsorted and unpaged;
        /// -1 for both paging arguments turns paging off in the four-argument overload.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static CollectionReceiptsCollection GetList()
        {
            CollectionReceiptsCriteria collectionreceiptsCriteria = new CollectionReceiptsCriteria();
            return GetList(collectionreceiptsCriteria, String.Empty, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CollectionReceiptsCollection GetList(String sortExpression)
        {
            CollectionReceiptsCriteria collectionreceiptsCriteria = new CollectionReceiptsCriteria();
            return GetList(collectionreceiptsCriteria, sortExpression, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CollectionReceiptsCollection GetList(Int32 startRowIndex, Int32 maximumRows)
        {
            CollectionReceiptsCriteria collectionreceiptsCriteria = new CollectionReceiptsCriteria();
            return GetList(collectionreceiptsCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CollectionReceiptsCollection GetList(CollectionReceiptsCriteria collectionreceiptsCriteria)
        {
            return GetList(collectionreceiptsCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// All the GetList overloads end here. Rows are fetched once from the database, then sorted
        /// and sliced in memory, so a page request still loads every matching row.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CollectionReceiptsCollection GetList(CollectionReceiptsCriteria collectionreceiptsCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The criteria is passed straight to the data layer; sort and paging arguments never
            // reach the query.
            CollectionReceiptsCollection collectionreceiptsCollection = CollectionReceiptsDB.GetList(collectionreceiptsCriteria);

            // Sort
            if (!String.IsNullOrEmpty(sortExpression))
            {
                // An empty or null expression leaves the rows in the order the data layer returned
                // them.
                collectionreceiptsCollection.Sort(new CollectionReceiptsComparer(sortExpression));
            }

            // Example: startRowIndex 20 and maximumRows 10 return the 21st to 30th sorted rows in
            // a new collection; a negative start or a maximumRows of 0 returns the full collection
            // itself.
            if (startRowIndex >= 0 && maximumRows > 0)
                return new CollectionReceiptsCollection(collectionreceiptsCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            else
                return collectionreceiptsCollection;
        }

        /// <summary>
        /// Lets a pager know the total row count, which the sliced list from GetList cannot show.
        /// </summary>
        public static Int32 SelectCountForGetList(CollectionReceiptsCriteria collectionreceiptsCriteria)
        {
            return CollectionReceiptsDB.SelectCountForGetList(collectionreceiptsCriteria);
        }


        /// <summary>
        /// Returns whatever CollectionReceiptsDB.GetItem yields for the id; Save and AuditUpdate
        /// both depend on it to read the stored row.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CollectionReceipts GetItem(Int32 id)
        {
            CollectionReceipts myCollectionReceipts = CollectionReceiptsDB.GetItem(id);
            return myCollectionReceipts;
        }

        #endregion

        #region Save

        // Override the default Save to include AUditing.
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static Int32 Save(CollectionReceipts myCollectionReceipts)
        {
            // Validation
            if (!myCollectionReceipts.Validate())
            {
                // Nothing has been written or audited yet when this is thrown.
                throw new InvalidSaveOperationException("Can't save an invalid collectionreceipts. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress runs the block outside any ambient transaction, so each write commits on
            // its own; if a later step throws, the header, details, audits and notifications
            // already written stay in place.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // A non-zero mId marks an existing receipt; for new ones it stays 0 until the end
                // of this method, which the insert branch below relies on.
                if (myCollectionReceipts.mId != 0)
                {
                    MessageUtil.TransactChanged(myCollectionReceipts.mNumber);
                    // Must run before CollectionReceiptsDB.Save, because it reads the stored row
                    // to diff against; after the write the old values would no longer be there.
                    AuditUpdate(myCollectionReceipts);
                }

                // Save the CollectionReceipts and get the CollectionReceipts id.
                Int32 id = CollectionReceiptsDB.Save(myCollectionReceipts);

                // Save child collection

                #region CollectionReceiptsDetailCollection

                if (myCollectionReceipts.mCollectionReceiptsDetailCollection != null)
                {
                    foreach (CollectionReceiptsDetail myCollectionReceiptsDetail in myCollectionReceipts.mCollectionReceiptsDetailCollection)
                    {
                        // A new header gets its id only from the save above, so each detail is
                        // stamped with it here before being saved.
                        myCollectionReceiptsDetail.mCollectionReceiptsId = id;
                        // The detail is saved under the same user as its parent receipt.
                        myCollectionReceiptsDetail.mUserId = myCollectionReceipts.mUserId;
                        CollectionReceiptsDetailManager.Save(myCollectionReceiptsDetail);
                    }
                }

                #endregion CollectionReceiptsDetailCollection

                #region DeletedCollectionReceiptsDetailCollection

                if (myCollectionReceipts.mDeletedCollectionReceiptsDetailCollection != null)
                {
                    foreach (CollectionReceiptsDetail myCollectionReceiptsDetail in myCollectionReceipts.mDeletedCollectionReceiptsDetailCollection)
                    {
                        // Details removed by the caller are deleted here; the parent's user id is
                        // copied onto each one first.
                        myCollectionReceiptsDetail.mUserId = myCollectionReceipts.mUserId;
                        CollectionReceiptsDetailManager.Delete(myCollectionReceiptsDetail);
                    }
                }

                #endregion DeletedCollectionReceiptsDetailCollection

                // Notif for Cancelled
                if (!String.IsNullOrEmpty(myCollectionReceipts.mCancelledBy))
                {
                    // 10059 Collections Receipts
                    NotificationLogsDB.SaveNotif(myCollectionReceipts.mUserId, id, String.Format("{0} {1}", myCollectionReceipts.mNumber, NotificationLogsMessages.transaction_cancelled), 10059, NotificationLogsMessages.transaction);
                }

                // Auditing
                if (myCollectionReceipts.mId == 0)
                {
                    // Checked against the original mId, which is why mId is not overwritten until
                    // after this block.
                    AuditInsert(myCollectionReceipts, id);
                    // The row is read back so the message and notification use the mNumber as
                    // stored rather than the value held in memory.
                    CollectionReceipts mySavedCollectionReceipts = GetItem(id);
                    MessageUtil.TransactSaved(mySavedCollectionReceipts.mNumber);
                    // Notif for Saved
                    NotificationLogsDB.SaveNotif(myCollectionReceipts.mUserId, id, String.Format("{0} {1}", mySavedCollectionReceipts.mNumber, NotificationLogsMessages.transaction_posted), 10059, NotificationLogsMessages.transaction);
                }

                // Update the id of the BusinessObject instance so it is correct
                // even if the object was new.
                myCollectionReceipts.mId = id;

                // Complete is called only when every step above finished without an exception.
                transaction.Complete();

                // Return the id of the CollectionReceipts.
                return id;
            }
        }

        #endregion

        #region Delete

        // Override the default Delete to include AUditing.
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static Int32 Delete(CollectionReceipts myCollectionReceipts)
        {
            // The audit row is written only when the data layer reports that the delete succeeded.
            if (CollectionReceiptsDB.Delete(myCollectionReceipts.mId))
            {
                AuditDelete(myCollectionReceipts);

                return myCollectionReceipts.mId;
            }
            else
            {
                // 0 tells the caller nothing was deleted, since a stored receipt has a non-zero
                // id.
                return 0;
            }
        }

        #endregion

        #region Other methods

        #region Audit

        /// <summary>
        /// Records one insert entry for the whole row, keyed by the id just returned from the
        /// database.
        /// </summary>
        private static void AuditInsert(CollectionReceipts myCollectionReceipts, Int32 id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();

            myAudit.mUserId = myCollectionReceipts.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.CollectionReceipts; // 72 = Collection Receipts
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert; // 1 = Add

            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Records one delete entry using the id the deleted object still carries.
        /// </summary>
        private static void AuditDelete(CollectionReceipts myCollectionReceipts)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();

            myAudit.mUserId = myCollectionReceipts.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.CollectionReceipts; // 72 = Collection Receipts
            myAudit.mRowId = myCollectionReceipts.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete; // 3 = Delete

            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Builds field-level audit entries by comparing the incoming receipt with the copy still
        /// in the database.
        /// </summary>
        private static void AuditUpdate(CollectionReceipts myCollectionReceipts)
        {
            CollectionReceipts myOldCollectionReceipts = GetItem(myCollectionReceipts.mId);
            // A null result means there is nothing to record, and the loop is skipped.
            AuditCollection auditCollection = CollectionReceiptsAudit.Audit(myCollectionReceipts, myOldCollectionReceipts);

            if (auditCollection != null)
            {
                foreach (BusinessEntities.Audit myAudit in auditCollection)
                {
                    /// If this is false (transactions audit), then the audit will stop
                    /// if there is an error.
                    /// 
                    /// Any user error occurs (duplication) if Transaction was
                    /// used and set to true because changes would have been made before
                    /// the error
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }

        #endregion

        #endregion

        #endregion

        #region Inner classes

        // Utility class for comparing CollectionReceipts
        private class CollectionReceiptsComparer : IComparer<CollectionReceipts>
        {
            /// <summary>
            /// The column name with any trailing " desc" removed; Compare upper-cases it before
            /// matching.
            /// </summary>
            private string _sortColumn;
            private Boolean _reverse = false;

            /// <summary>
            /// Example: "Field desc" gives _reverse true and _sortColumn "Field"; "Field" alone
            /// gives an ascending sort on the same column.
            /// </summary>
            public CollectionReceiptsComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // The " desc" suffix is matched case-insensitively, so "field DESC" is also
                // descending.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                if (_reverse)
                {
                    // 5 is the length of " desc", including its leading space.
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(CollectionReceipts x, CollectionReceipts y)
            {
                int returnValue = 0;
                // Only "FIELD" is matched, and it compares mRemarks ordinally ignoring case; any
                // other column name leaves returnValue at 0.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        returnValue = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                    default:
                        break;
                }

                // If descending order, flip the compare result.
                int flip = 1;
                if (_reverse)
                {
                    flip = -1;
                }

                // Multiplying by -1 turns ascending order into descending; a 0 result stays 0.
                return returnValue * flip;
            }
        }

        #endregion
    }
}
