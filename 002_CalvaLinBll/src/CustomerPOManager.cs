/*
 * Wraps CustomerPODB with list, fetch, save and delete calls for customer purchase orders, with
 * in-memory sorting, paging and audit writes. Save also drives the order's detail rows through
 * CustomerPODetailManager. The header is saved first so its id can be stamped on each detail, and
 * removed details are deleted after that. Notifications and MessageUtil calls mark changes,
 * cancellations and new postings. The update audit and change message run before the header save,
 * and the insert audit, re-read and posting notification run after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.Audit;
using Vellaza.Qasa.BusinessEntities;
using Vellaza.Qasa.Utilities;



namespace CalvaLin.Bll
{
    /// <summary>
    /// The System.ComponentModel DataObject attributes let designer data-source tools offer these
    /// static methods as select, update and delete operations.
    /// </summary>
    [DataObject(true)]
    public static class CustomerPOManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static CustomerPOCollection GetList()
        {
            CustomerPOCriteria customerpoCriteria = new CustomerPOCriteria();
            return GetList(customerpoCriteria, String.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CustomerPOCollection GetList(string sortExpression)
        {
            CustomerPOCriteria customerpoCriteria = new CustomerPOCriteria();
            return GetList(customerpoCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CustomerPOCollection GetList(int startRowIndex, int maximumRows)
        {
            CustomerPOCriteria customerpoCriteria = new CustomerPOCriteria();
            return GetList(customerpoCriteria, String.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CustomerPOCollection GetList(CustomerPOCriteria customerpoCriteria)
        {
            return GetList(customerpoCriteria, String.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CustomerPOCollection GetList(CustomerPOCriteria customerpoCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Every matching row is loaded before sorting and paging, so a one-page request still
            // reads the full result set.
            CustomerPOCollection CustomerPOCol = CustomerPODB.GetList(customerpoCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                CustomerPOCol.Sort(new CustomerPOComparer(sortExpression));
            }

            // Paging applies only for a start of 0 or more and maximumRows above 0. Start 0 with
            // maximumRows 25 yields the first 25 sorted rows. With -1 values the whole loaded
            // collection is returned.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new CustomerPOCollection(
                    CustomerPOCol.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return CustomerPOCol;
        }

        /// <summary>
        /// This count comes straight from the data layer for the criteria and ignores sort and
        /// paging.
        /// </summary>
        public static int SelectCountForGetList(CustomerPOCriteria customerpoCriteria)
        {
            return CustomerPODB.SelectCountForGetList(customerpoCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CustomerPO GetItem(int id)
        {
            CustomerPO customerpo = CustomerPODB.GetItem(id);
            return customerpo;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(CustomerPO myCustomerPO)
        {
            // An invalid order throws before anything is written, including its details.
            if (!myCustomerPO.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid customerpo. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress keeps every step out of any ambient transaction. The header, each detail,
            // each deletion and each notification commit separately. If a detail's own Validate
            // fails and it throws, the header and the earlier details stay stored and the
            // remaining steps are skipped.
            using (System.Transactions.TransactionScope txscope = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            {

                // For an existing order, the change message and update audit happen before the
                // save, while the stored row still holds its old values for comparison.
                if (myCustomerPO.mId != 0)
                {
                    MessageUtil.TransactChanged(myCustomerPO.mNumber);
                    AuditUpdate(myCustomerPO);
                }

                // The id returned here is stamped on every detail below, which is why the header
                // must be saved first.
                int id = CustomerPODB.Save(myCustomerPO);

                // Each detail inherits the header id and user. CustomerPODetailManager.Save
                // validates each one and chooses insert or update by the detail's own mId.
                if (myCustomerPO.mCustomerPODetailCollection != null)
                {
                    foreach (CustomerPODetail myCustomerPODetailCollection in myCustomerPO.mCustomerPODetailCollection)
                    {
                        myCustomerPODetailCollection.mCustomerPOId = id;
                        myCustomerPODetailCollection.mUserId = myCustomerPO.mUserId;
                        CustomerPODetailManager.Save(myCustomerPODetailCollection);
                    }
                }

                // Details listed as removed are deleted one at a time, with the header's user set
                // so that the delete audit records it. A 0 return from Delete is not checked.
                if (myCustomerPO.mDeletedCustomerPODetailCollection != null)
                {
                    foreach (CustomerPODetail myDeletedCustomerPODetailCollection in myCustomerPO.mDeletedCustomerPODetailCollection)
                    {
                        myDeletedCustomerPODetailCollection.mUserId = myCustomerPO.mUserId;
                        CustomerPODetailManager.Delete(myDeletedCustomerPODetailCollection);
                    }
                }

                // Any non-empty mCancelledBy logs a cancellation notification on every save,
                // whether the order is new or existing. The message text is the order number
                // followed by the cancelled message.
                if (!String.IsNullOrEmpty(myCustomerPO.mCancelledBy))
                    NotificationLogsDB.SaveNotif(myCustomerPO.mUserId, id, String.Format("{0} {1}", myCustomerPO.mNumber, NotificationLogsMessages.transaction_cancelled), 10035, NotificationLogsMessages.transaction);


                // mId is still the caller's value at this point, so 0 selects the new-order
                // branch.
                if (myCustomerPO.mId == 0)
                {
                    AuditInsert(myCustomerPO, id);

                    // For the saved message and the posted notification, the order number is read
                    // back from the stored row rather than taken from the in-memory object.
                    CustomerPO customerpo = CustomerPOManager.GetItem(id);

                    MessageUtil.TransactSaved(customerpo.mNumber);
                    NotificationLogsDB.SaveNotif(myCustomerPO.mUserId, id, String.Format("{0} {1}", customerpo.mNumber, NotificationLogsMessages.transaction_posted), 10035, NotificationLogsMessages.transaction);
                }

                // With the id written back, the caller's object now points at the stored row, and
                // a repeat Save updates it.
                myCustomerPO.mId = id;

                txscope.Complete();
                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(CustomerPO myCustomerPO)
        {
            // Only the header row is passed to CustomerPODB.Delete. The returned id and the Delete
            // audit follow only when the data layer reports success, and 0 is returned otherwise.
            if (CustomerPODB.Delete(myCustomerPO.mId))
            {
                AuditDelete(myCustomerPO);
                return myCustomerPO.mId;
            }

            return 0;
        }


        /// <summary>
        /// Records one Insert audit entry for the order's table with the new id and the order's
        /// user, written directly through AuditDB.
        /// </summary>
        private static void AuditInsert(CustomerPO myCustomerPO, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myCustomerPO.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.CustomerPO;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(CustomerPO myCustomerPO)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myCustomerPO.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.CustomerPO;
            myAudit.mRowId = myCustomerPO.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Audit.CustomerPOAudit compares the incoming order with the stored copy, and each
        /// resulting entry is saved through AuditManager. A null result writes nothing.
        /// </summary>
        private static void AuditUpdate(CustomerPO myCustomerPO)
        {
            CustomerPO oldCustomerPO = CustomerPOManager.GetItem(myCustomerPO.mId);
            AuditCollection myAuditCol = Audit.CustomerPOAudit.Audit(myCustomerPO, oldCustomerPO);

            if (myAuditCol != null)
            {
                foreach (BusinessEntities.Audit myAudit in myAuditCol)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }



        /// <summary>
        /// Turns a sort expression such as "Field desc" into a column name and a direction flag for
        /// CustomerPOCollection.Sort.
        /// </summary>
        class CustomerPOComparer : IComparer<CustomerPO>
        {
            private string _sortColumn;
            private bool _reverse;

            public CustomerPOComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // The match ignores case, so "DESC" and "desc" both mean descending.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                if (_reverse)
                {
                    // This strips the five characters of " desc", so "Field desc" becomes "Field".
                    // An expression without that ending is used whole as the column.
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(CustomerPO x, CustomerPO y)
            {
                int CompareResult = 0;

                // Only FIELD, matched in any case, compares the orders' mRemarks ordinally and
                // ignoring case. Any other column name leaves every pair equal at 0.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        CompareResult = String.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                }

                int Position = 1;
                if (_reverse)
                {
                    Position = -1;
                }
                // Multiplying by -1 reverses ascending order, so -1 for "a" before "b" becomes 1.
                return CompareResult * Position;
            }
        }

    }
}
