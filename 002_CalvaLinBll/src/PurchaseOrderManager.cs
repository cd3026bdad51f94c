/*
 * Exposes purchase orders to data-bound pages as static select, save, delete and print operations
 * over PurchaseOrderDB, and adds in-memory sorting and paging, audit records and notifications.
 * Lists are fetched whole from the database and then sorted and sliced here. Save writes the order
 * first, then uses the id it returns to save or delete detail lines and attached files. When the
 * order carries a canceller, Save also removes its stored detail lines, and it audits every
 * change. Update audits must read the stored row before the write, while insert audits need the id
 * the write returns, so the order of steps in Save matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.Audit;
using System.Transactions;
using Vellaza.Qasa.Bll;
using Vellaza.Qasa.BusinessEntities;
using Vellaza.Qasa.Utilities;

namespace CalvaLin.Bll
{
    using Audit = CalvaLin.BusinessEntities.Audit;

    /// <summary>
    /// DataObject and DataObjectMethod mark the class and its methods for data-source controls, and
    /// the true flag names the default method of each kind.
    /// </summary>
    [DataObject]
    public static class PurchaseOrderManager
    {

        #region GetList
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static PurchaseOrderCollection GetListPurchaseOrderSignatories()
        {
            return PurchaseOrderDB.GetListPurchaseOrderSignatories();
          }
        /// <summary>
        /// The overloads below all forward to the four-argument GetList. A fresh criteria object
        /// means no filter, an empty sort expression keeps database order, and -1 for the row
        /// values means no paging.
        /// </summary>
        public static PurchaseOrderCollection GetList()
        {
            PurchaseOrderCriteria purchaseOrderCriteria = new PurchaseOrderCriteria();
            return GetList(purchaseOrderCriteria, string.Empty, -1, -1);
        }
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseOrderCollection GetList(string sortExpression)
        {
            PurchaseOrderCriteria purchaseOrderCriteria = new PurchaseOrderCriteria();
            return GetList(purchaseOrderCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseOrderCollection GetList(int startRowIndex, int maximumRows)
        {
            PurchaseOrderCriteria purchaseOrderCriteria = new PurchaseOrderCriteria();
            return GetList(purchaseOrderCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseOrderCollection GetList(PurchaseOrderCriteria purchaseOrderCriteria)
        {
            return GetList(purchaseOrderCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseOrderCollection GetList(PurchaseOrderCriteria purchaseOrderCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
             // Every row matching the criteria is loaded before sorting and paging, so both happen
             // in memory on the full result.
             PurchaseOrderCollection purchaseOrderCollection = PurchaseOrderDB.GetList(purchaseOrderCriteria);
            //sort it
            if (!string.IsNullOrEmpty(sortExpression))
                purchaseOrderCollection.Sort(new PurchaseOrderComparer(sortExpression));

            // Paging applies only with a non-negative start and a positive page size. For example,
            // 20 and 10 return rows 20 through 29, while -1 or 0 returns the whole sorted list,
            // and a start past the end gives an empty collection.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new PurchaseOrderCollection(purchaseOrderCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }

            return purchaseOrderCollection;
        }

        /// <summary>
        /// Counts rows in the database with the same criteria, so paging controls can size their
        /// pager without loading the list.
        /// </summary>
        public static int SelectCountForGetList(PurchaseOrderCriteria purchaseOrderCriteria)
        {
            return PurchaseOrderDB.SelectCountForGetList(purchaseOrderCriteria);
        }

        #endregion

        #region GetItem
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseOrder GetItem(int id)
        {
            PurchaseOrder myPurchaseOrder = PurchaseOrderDB.GetItem(id);
            return myPurchaseOrder;
        }

        #endregion

        #region Save
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(PurchaseOrder myPurchaseOrder)
        {
            //if not valid, throw.
            if (!myPurchaseOrder.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid purchaseOrder. Please make sure Validate() returns true before you call Save.");
            }
            // Suppress runs the body outside any ambient transaction, so these writes don't join a
            // caller's transaction, and Complete does not undo earlier writes if a later step
            // throws.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Suppress))
            {
                //if the order has already been saved, report the change and audit it
                if (myPurchaseOrder.mId != 0)
                {
                    // The update audit has to run before PurchaseOrderDB.Save, because AuditUpdate
                    // reloads the stored row to compare against it; after the write it would
                    // compare the order with itself. Any non-zero mId, including a negative one,
                    // takes this path.
                    MessageUtil.TransactChanged(myPurchaseOrder.mNumber);
                    AuditUpdate(myPurchaseOrder);
                }

                // The returned id is the key used for every child row below, which is how a new
                // order passes its key to its details and attachments.
                int id = PurchaseOrderDB.Save(myPurchaseOrder);


                #region Save the purchase Order Detail items
                if (myPurchaseOrder.mPurchaseOrderDetailCollection != null)
                {
                    foreach (PurchaseOrderDetail myPurchaseOrderDetail in myPurchaseOrder.mPurchaseOrderDetailCollection)
                    {
                        // Each detail is pointed at the saved order and takes the order's user id
                        // before going through its own validated, audited save.
                        myPurchaseOrderDetail.mPurchaseOrderId = id;
                        myPurchaseOrderDetail.mUserId = myPurchaseOrder.mUserId;
                        PurchaseOrderDetailManager.Save(myPurchaseOrderDetail);
                    }
                }
                #endregion

                #region Save the purchase Order Detail items deleted
                if (myPurchaseOrder.mDeletedPurchaseOrderDetailCollection != null)
                {
                    foreach (PurchaseOrderDetail myPurchaseOrderDetail in myPurchaseOrder.mDeletedPurchaseOrderDetailCollection)
                    {
                        
                        // Removed details only need the user id, which their delete audit records.
                        myPurchaseOrderDetail.mUserId = myPurchaseOrder.mUserId;
                        PurchaseOrderDetailManager.Delete(myPurchaseOrderDetail);
                    }
                }
                #endregion
               
                #region Save attachment
                if (myPurchaseOrder.mAttachedFilesCollection != null)
                {
                    foreach (AttachedFiles file in myPurchaseOrder.mAttachedFilesCollection)
                    {
                        // Attachments link to the order by row id only; new and removed files are
                        // saved or deleted through AttachedFilesManager.
                        file.mRowId = id;
                        AttachedFilesManager.Save(file);
                    }
                }

                if (myPurchaseOrder.mDeletedAttachedFilesCollection != null)
                {
                    foreach (AttachedFiles file in myPurchaseOrder.mDeletedAttachedFilesCollection)
                    {
                        AttachedFilesManager.Delete(file);
                    }
                }
                #endregion
                #region Cancel
                // Cancellation applies only to orders already stored (mId > 0), so a new order
                // saved with a canceller isn't cancelled in the same call. The stored detail list
                // is read after the loops above, so lines just saved are deleted too.
                if (!string.IsNullOrEmpty(myPurchaseOrder.mCancelledBy) && myPurchaseOrder.mId > 0)
                {
                    PurchaseOrderDetailCriteria myPurchaseOrderDetailCriteria = new PurchaseOrderDetailCriteria();
                    myPurchaseOrderDetailCriteria.mPurchaseOrderId = myPurchaseOrder.mId;
                    foreach (PurchaseOrderDetail myPurchaseOrderDetail in PurchaseOrderDetailManager.GetList(myPurchaseOrderDetailCriteria))
                    {
                        
                        myPurchaseOrderDetail.mUserId = myPurchaseOrder.mUserId;
                        PurchaseOrderDetailManager.Delete(myPurchaseOrderDetail);
                    }

                    // The notification text joins the order number and the cancelled message.
                    NotificationLogsDB.SaveNotif(myPurchaseOrder.mUserId, myPurchaseOrder.mId, string.Format("{0} {1}", myPurchaseOrder.mNumber, NotificationLogsMessages.transaction_cancelled), 10003, NotificationLogsMessages.transaction);


                }
                #endregion

                // mId still holds the value passed in, because it is only overwritten further
                // down, so this test still tells a new order from an existing one.
                if (myPurchaseOrder.mId == 0)
                {
                    AuditInsert(myPurchaseOrder, id);
                    if (myPurchaseOrder.mPost)
                    {
                        // The order is reloaded by its new id, so the message and notification use
                        // the number from the stored row rather than the one on the object passed
                        // in.
                        PurchaseOrder newData = PurchaseOrderManager.GetItem(id);

                        //notify that the save succeeded
                        MessageUtil.TransactSaved(newData.mNumber);

                        //notification
                        NotificationLogsDB.SaveNotif(myPurchaseOrder.mUserId, id, string.Format("{0} {1}", newData.mNumber, NotificationLogsMessages.transaction_posted), 10003, NotificationLogsMessages.transaction);
                    }

                }






                // The caller's object takes the new id, so a second Save of the same object goes
                // down the update path.
                myPurchaseOrder.mId = id;

                transaction.Complete();
                return id;
            }
        }


        #endregion

        #region Delete
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(PurchaseOrder myPurchaseOrder)
        {
            // Returns the order id when the database reports a delete and 0 otherwise, and writes
            // the delete audit only on success.
            if (PurchaseOrderDB.Delete(myPurchaseOrder.mId))
            {
                AuditDelete(myPurchaseOrder);
                return myPurchaseOrder.mId;
            }
            else
             return 0;
        }

        public static int PrintUpdate(PurchaseOrder myPurchaseOrder)
        {
            // Read before the print update so the audit has the pre-print values.
            PurchaseOrder itemBeforePrint = GetItem(myPurchaseOrder.mId);
            if (PurchaseOrderDB.PrintUpdate(myPurchaseOrder.mId))
            {
                // The stored row is read before and after the DB call, so the audit compares the
                // row as it was with the row that reflects the print update.
                PurchaseOrder itemAfterPrint = GetItem(myPurchaseOrder.mId);
                // The reloaded row is given the caller's user id, as AuditUpdate does by passing
                // the caller's object as the first argument.
                itemAfterPrint.mUserId = myPurchaseOrder.mUserId;
                AuditCollection myAuditCollection = PurchaseOrderAudit.Audit(itemAfterPrint, itemBeforePrint);
                if (myAuditCollection != null)
                {
                    foreach (Audit itemAudit in myAuditCollection)
                    {
                        AuditManager.Save(itemAudit);
                    }
                }
                return myPurchaseOrder.mId;
            }
            else
                return 0;
        }


        #endregion
        
        #region Audit

        /// <summary>
        /// Insert and delete audits each write a single row naming the user, table, row and action,
        /// without field values.
        /// </summary>
        private static void AuditInsert(PurchaseOrder myPurchaseOrder, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myPurchaseOrder.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.PurchaseOrder;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }
        private static void AuditDelete(PurchaseOrder myPurchaseOrder)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myPurchaseOrder.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.PurchaseOrder;
            myAudit.mRowId = myPurchaseOrder.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Compares the incoming order with the one stored under its id and saves each audit entry
        /// returned; a null collection writes nothing.
        /// </summary>
        private static void AuditUpdate(PurchaseOrder myPurchaseOrder)
        {
            PurchaseOrder oldData = PurchaseOrderManager.GetItem(myPurchaseOrder.mId);
            AuditCollection myAuditCollection = PurchaseOrderAudit.Audit(myPurchaseOrder, oldData);
            if (myAuditCollection != null)
            {
                foreach (Audit myAudit in myAuditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }
        #endregion



        /// <summary>
        /// Sort expressions take the form of a column name with an optional trailing " desc".
        /// </summary>
        class PurchaseOrderComparer : System.Collections.Generic.IComparer<PurchaseOrder>
        {
            string _sortColumn;
            bool _reverse;
            public PurchaseOrderComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // For example, "Price DESC" ends in " desc" when case is ignored, so _reverse is
                // true, and removing the last five characters leaves "Price". GetList builds a
                // comparer only for a non-empty expression, so the empty-input default above is
                // not reached from there.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                else
                    _sortColumn = sortExpression;
            }
            public int Compare(PurchaseOrder x, PurchaseOrder y)
            {
                int comparisonResult = 0;

              

                // Descending order is obtained by negating the comparison result.
                var reverseMultiplier = 1;
                if (_reverse)
                {
                    reverseMultiplier = -1;
                }

                return comparisonResult * reverseMultiplier;
            }
        }

    }
}
