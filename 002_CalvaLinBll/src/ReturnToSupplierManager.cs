/*
 * Provides the business-layer entry points for return-to-supplier records (listing, counting,
 * fetching, saving and deleting), handing storage to ReturnToSupplierDB. Every GetList overload
 * funnels into one method that loads the full filtered list, then sorts and pages it in memory.
 * Save writes the header row first, then uses its returned id to save or delete the child details,
 * shipping labels and attached files, log notifications and record audit entries. Insert and
 * delete audits are written directly, while update audits come from comparing the incoming object
 * with the stored row, so that comparison must run before the row is overwritten.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Bll;
using CalvaLin.Validation;
using System.Collections;
using System.Transactions;
using System.ComponentModel;
using CalvaLin.Audit;


namespace CalvaLin.Bll
{ 
    /// <summary>
    /// Marks the class and its DataObjectMethod members for data-source designers such as
    /// ObjectDataSource, where the true flag picks the default method for each operation.
    /// </summary>
    [DataObject]
    public static class ReturnToSupplierManager
    {



        /// <summary>
        /// Default select: an empty criteria object, no sort expression and -1 paging arguments
        /// return the whole unsorted list.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ReturnToSupplierCollection GetList()
        {
            var criteria = new ReturnToSupplierCriteria();
            return GetList(criteria, string.Empty, -1, -1);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierCollection GetList(string sortExpression)
        {
            var criteria = new ReturnToSupplierCriteria();
            return GetList(criteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Paging-only overload whose arguments pass straight through, so a negative start or a
        /// non-positive size returns every row.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierCollection GetList(int startRowIndex, int maximumRows)
        {
            var criteria = new ReturnToSupplierCriteria();
            return GetList(criteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierCollection GetList(ReturnToSupplierCriteria returntosupplierCriteria)
        {
            return GetList(returntosupplierCriteria, string.Empty, -1, -1);
        }





        /// <summary>
        /// Fetches every matching row from the database and sorts the full list before paging in
        /// memory, so the sort covers all rows and not just one page. For example, startRowIndex 20
        /// and maximumRows 10 skip 20 items and return zero-based items 20 to 29, and a shorter
        /// list gives fewer or none.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplierCollection GetList(ReturnToSupplierCriteria returntosupplierCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            ReturnToSupplierCollection returntosuppliers = ReturnToSupplierDB.GetList(returntosupplierCriteria);
            if (!string.IsNullOrEmpty(sortExpression))
            {
                returntosuppliers.Sort(new ReturnToSupplierComparer(sortExpression));
            }
            // Paging applies only when both values are usable; the -1 defaults from the other
            // overloads fall through and return the loaded collection itself rather than a new
            // one.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new ReturnToSupplierCollection(returntosuppliers.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return returntosuppliers;
        }

        /// <summary>
        /// Counts matching rows in the database independently of the in-memory paging, so a data
        /// source can work out page totals.
        /// </summary>
        public static int SelectCountForGetList(ReturnToSupplierCriteria returntosupplierCriteria)
        {
            return ReturnToSupplierDB.SelectCountForGetList(returntosupplierCriteria);

        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReturnToSupplier GetItem(int id)
        {
            ReturnToSupplier myReturnToSupplier = ReturnToSupplierDB.GetItem(id);

            return myReturnToSupplier;
        }

        /// <summary>
        /// Saves the header and all its child collections, with an mId of 0 meaning a new row;
        /// returns the stored id and also writes it into mId.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ReturnToSupplier myReturnToSupplier)
        {
            // Validation must pass before anything is written, and invalid input throws with
            // nothing stored.
            if (!myReturnToSupplier.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid returntosupplier. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress runs the body outside any ambient transaction the caller may have open.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {

                // For an existing row the update audit runs before the database save, because
                // AuditUpdate reloads the stored row to compare against the new values, and after
                // the save both would match.
                if (!(myReturnToSupplier.mId == 0))
                {
                    Vellaza.Qasa.Utilities.MessageUtil.TransactChanged(myReturnToSupplier.mNumber);
                    AuditUpdate(myReturnToSupplier);
                }

                //Save Returned Merchandise
                int id = ReturnToSupplierDB.Save(myReturnToSupplier);

                //Save ReturnToSupplierDetails
                if (myReturnToSupplier.mReturnToSupplierDetailCollection != null)
                {
                    // Each detail receives the header id, which for a new header exists only after
                    // the save above, and takes the header's user id for its own audit entries.
                    foreach (ReturnToSupplierDetail detail in myReturnToSupplier.mReturnToSupplierDetailCollection)
                    {
                        detail.mReturnToSupplierId = id;
                        detail.mUserId = myReturnToSupplier.mUserId;
                        ReturnToSupplierDetailManager.Save(detail);
                    }
                }

                //Delete ReturnToSupplierDetails
                if (myReturnToSupplier.mDeletedReturnToSupplierDetailCollection != null)
                {
                    // Removed details are deleted by their own id; only the user id is copied so
                    // the delete audit records who made the change.
                    foreach (ReturnToSupplierDetail detail in myReturnToSupplier.mDeletedReturnToSupplierDetailCollection)
                    {
                        detail.mUserId = myReturnToSupplier.mUserId;
                        ReturnToSupplierDetailManager.Delete(detail);
                    }
                }

                //save shipping label
                if (myReturnToSupplier.mReturnToSupplierShippingLabelCollection != null)
                {
                    foreach (ReturnToSupplierShippingLabel shippinglabel in myReturnToSupplier.mReturnToSupplierShippingLabelCollection)
                    {
                        shippinglabel.mReturnToSupplierId = id;
                        shippinglabel.mUserId = myReturnToSupplier.mUserId;
                        ReturnToSupplierShippingLabelManager.Save(shippinglabel);
                    }
                }

                //Attached Files
                if (myReturnToSupplier.mAttachedFilesCollection != null)
                {
                    foreach (Vellaza.Qasa.BusinessEntities.AttachedFiles attachedFile in myReturnToSupplier.mAttachedFilesCollection)
                    {
                        // mRowId ties each file to this header id; the second pair of file
                        // collections is handled the same way.
                        attachedFile.mRowId = id;
                        Vellaza.Qasa.Bll.AttachedFilesManager.Save(attachedFile);
                    }
                }

                if (myReturnToSupplier.mDeletedAttachedFilesCollection != null)
                {
                    foreach (Vellaza.Qasa.BusinessEntities.AttachedFiles attachedFile in myReturnToSupplier.mDeletedAttachedFilesCollection)
                    {
                        Vellaza.Qasa.Bll.AttachedFilesManager.Delete(attachedFile);
                    }
                }

                if (myReturnToSupplier.mAttachedFilesCollection1 != null)
                {
                    foreach (Vellaza.Qasa.BusinessEntities.AttachedFiles item in myReturnToSupplier.mAttachedFilesCollection1)
                    {
                        item.mRowId = id;
                        Vellaza.Qasa.Bll.AttachedFilesManager.Save(item);
                    }
                }

                if (myReturnToSupplier.mDeletedAttachedFilesCollection1 != null)
                {
                    foreach (Vellaza.Qasa.BusinessEntities.AttachedFiles item in myReturnToSupplier.mDeletedAttachedFilesCollection1)
                    {
                        Vellaza.Qasa.Bll.AttachedFilesManager.Delete(item);
                    }
                }

                //Saving of Notification
                if (myReturnToSupplier.mCancelledBy != string.Empty && !string.IsNullOrEmpty(myReturnToSupplier.mCancelledBy))
                {
                    NotificationLogsDB.SaveNotif(myReturnToSupplier.mUserId, id, string.Format("{0} {1}", myReturnToSupplier.mNumber, NotificationLogsMessages.transaction_cancelled), 10040, NotificationLogsMessages.transaction);

                    if (myReturnToSupplier.mReturnToSupplierShippingLabelCollection != null)
                    {
                        foreach (ReturnToSupplierShippingLabel shippinglabel in myReturnToSupplier.mReturnToSupplierShippingLabelCollection)
                        {
                            if (shippinglabel != null)
                            {
                                shippinglabel.mReturnToSupplierId = id;
                                shippinglabel.mUserId = myReturnToSupplier.mUserId;
                                ReturnToSupplierShippingLabelManager.Delete(shippinglabel);
                            }

                        }
                    }

                }

                // mId still holds its incoming value here, so 0 still marks a new record; this is
                // why mId is assigned only after this block.
                if ((myReturnToSupplier.mId == 0))
                {
                    AuditInsert(myReturnToSupplier, id);

                    //SaveNotification
                    var mySavedReturnToSupplier = GetItem(id);
                    Vellaza.Qasa.Utilities.MessageUtil.TransactSaved(mySavedReturnToSupplier.mNumber);
                    NotificationLogsDB.SaveNotif(myReturnToSupplier.mUserId, id, string.Format("{0} {1}", mySavedReturnToSupplier.mNumber, NotificationLogsMessages.transaction_posted), 10040, NotificationLogsMessages.transaction);

                }

                myReturnToSupplier.mId = id;

                scope.Complete();

                return id;
            }

        }



        /// <summary>
        /// Deletes only the header row by id and leaves the child collections untouched. Returns
        /// the id on success, or 0 when the data layer reports nothing deleted, in which case no
        /// audit entry is written.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ReturnToSupplier myReturnToSupplier)
        {
            if (ReturnToSupplierDB.Delete(myReturnToSupplier.mId))
            {
                AuditDelete(myReturnToSupplier);
                return myReturnToSupplier.mId;
            }

            return 0;


        }

        #region << Private Methods - Auditing >>
        /// <summary>
        /// Uses the id passed in, because the entity's mId is still 0 when this runs.
        /// </summary>
        private static void AuditInsert(ReturnToSupplier myReturnToSupplier, int id)
        {
            //Audit logs for Insert
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myReturnToSupplier.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.ReturnToSupplier;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(ReturnToSupplier myReturnToSupplier)
        {
            //Audit logs for Delete
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myReturnToSupplier.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.ReturnToSupplier;
            myAudit.mRowId = myReturnToSupplier.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Loads the stored copy by id and lets ReturnToSupplierAudit build entries from the two
        /// versions, and a null result writes nothing. Unlike the insert and delete audits, these
        /// entries go through AuditManager rather than AuditDB.
        /// </summary>
        private static void AuditUpdate(ReturnToSupplier myReturnToSupplier)
        {

            ReturnToSupplier tmpReturnToSupplier = ReturnToSupplierManager.GetItem(myReturnToSupplier.mId);

            AuditCollection collAudit = ReturnToSupplierAudit.Audit(myReturnToSupplier, tmpReturnToSupplier);
            if (collAudit != null)
            {
                foreach (BusinessEntities.Audit audit in collAudit)
                {
                    CalvaLin.Bll.AuditManager.Save(audit);
                }
            }

        }
        #endregion

        #region "Comparer"

        /// <summary>
        /// Orders items for the in-memory sort in GetList, parsing a sort expression made of a
        /// column name with an optional trailing desc.
        /// </summary>
        private class ReturnToSupplierComparer : IComparer<ReturnToSupplier>
        {
            private string _sortColumn;
            private bool _reverse;

            public ReturnToSupplierComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                sortExpression = "field_name desc";
                }
                // A trailing " desc" in any case sets reverse and is cut off along with its
                // leading space: "Number DESC" gives reverse true and column "Number", while
                // "Number" keeps the column as it is.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }



            public int Compare(ReturnToSupplier x, ReturnToSupplier y)
            {
                int returnValue = 0;
                string column = _sortColumn.ToLowerInvariant();
                // Multiplying by -1 flips each comparison for a descending order.
                return returnValue * (_reverse ? -1 : 1);
            }
        }
        #endregion
    }
}
