/*
 * Business-layer access to customer address detail rows, following the same pattern as
 * CollectionReceiptsManager. Reads go to CustomerAddressesDetailDB and are then sorted and paged
 * in memory. Save validates and writes a single row, auditing an update field by field against the
 * stored row before it is overwritten, and an insert with one entry once the new id is known.
 * Delete writes its audit row only after the data layer reports success. Unlike the receipt
 * manager, Save cascades to no child collection and sends no notifications.
 */
using System;
using System.Collections.Generic;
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
    [System.ComponentModel.DataObject]
    public static class CustomerAddressesDetailManager
    {
        #region CRUD Operations

        #region Get

        /// <summary>
        /// Default select: all rows for an empty criteria object, with no sorting and paging
        /// disabled by the -1 arguments.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static CustomerAddressesDetailCollection GetList()
        {
            CustomerAddressesDetailCriteria customeraddressesdetailCriteria = new CustomerAddressesDetailCriteria();
            return GetList(customeraddressesdetailCriteria, String.Empty, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CustomerAddressesDetailCollection GetList(String sortExpression)
        {
            CustomerAddressesDetailCriteria customeraddressesdetailCriteria = new CustomerAddressesDetailCriteria();
            return GetList(customeraddressesdetailCriteria, sortExpression, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CustomerAddressesDetailCollection GetList(Int32 startRowIndex, Int32 maximumRows)
        {
            CustomerAddressesDetailCriteria customeraddressesdetailCriteria = new CustomerAddressesDetailCriteria();
            return GetList(customeraddressesdetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CustomerAddressesDetailCollection GetList(CustomerAddressesDetailCriteria customeraddressesdetailCriteria)
        {
            return GetList(customeraddressesdetailCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Every GetList overload lands here. The full result for the criteria is loaded first, and
        /// sorting and paging happen only in memory.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CustomerAddressesDetailCollection GetList(CustomerAddressesDetailCriteria customeraddressesdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            CustomerAddressesDetailCollection customeraddressesdetailCollection = CustomerAddressesDetailDB.GetList(customeraddressesdetailCriteria);

            // Sort
            if (!String.IsNullOrEmpty(sortExpression))
            {
                customeraddressesdetailCollection.Sort(new CustomerAddressesDetailComparer(sortExpression));
            }

            // With startRowIndex 0 and maximumRows 25 the first 25 sorted rows are copied into a
            // new collection; a negative start or a zero maximumRows returns the unsliced
            // collection.
            if (startRowIndex >= 0 && maximumRows > 0)
                return new CustomerAddressesDetailCollection(customeraddressesdetailCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            else
                return customeraddressesdetailCollection;
        }

        /// <summary>
        /// Total matching rows, for a pager that shows pages taken from GetList.
        /// </summary>
        public static Int32 SelectCountForGetList(CustomerAddressesDetailCriteria customeraddressesdetailCriteria)
        {
            return CustomerAddressesDetailDB.SelectCountForGetList(customeraddressesdetailCriteria);
        }


        /// <summary>
        /// Used by AuditUpdate to load the stored version for comparison.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CustomerAddressesDetail GetItem(Int32 id)
        {
            CustomerAddressesDetail myCustomerAddressesDetail = CustomerAddressesDetailDB.GetItem(id);
            return myCustomerAddressesDetail;
        }

        #endregion

        #region Save

        // Override the default Save to include AUditing.
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static Int32 Save(CustomerAddressesDetail myCustomerAddressesDetail)
        {
            // Validation
            if (!myCustomerAddressesDetail.Validate())
            {
                // Thrown before any audit or write, so an invalid row leaves the database
                // untouched.
                throw new InvalidSaveOperationException("Can't save an invalid customeraddressesdetail. Please make sure Validate() returns true before you call Save.");
            }

            // With Suppress, none of the writes below join a caller's transaction; the audit rows
            // from AuditUpdate stay even if the row save then throws.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // An id of 0 means the row has never been saved; anything else is treated as an
                // update.
                if (myCustomerAddressesDetail.mId != 0)
                {
                    // Runs before the write so the stored values can still be read and compared
                    // with the new ones.
                    AuditUpdate(myCustomerAddressesDetail);
                }

                // Save the CustomerAddressesDetail and get the CustomerAddressesDetail id.
                Int32 id = CustomerAddressesDetailDB.Save(myCustomerAddressesDetail);

                // Auditing
                if (myCustomerAddressesDetail.mId == 0)
                    AuditInsert(myCustomerAddressesDetail, id);

                // Update the id of the BusinessObject instance so it is correct
                // even if the object was new.
                myCustomerAddressesDetail.mId = id;

                // Reached only if validation, auditing and the save all completed without
                // throwing.
                transaction.Complete();

                // Return the id of the CustomerAddressesDetail.
                return id;
            }
        }

        #endregion

        #region Delete

        // Override the default Delete to include AUditing.
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static Int32 Delete(CustomerAddressesDetail myCustomerAddressesDetail)
        {
            // Auditing and the returned id both depend on the data layer returning true.
            if (CustomerAddressesDetailDB.Delete(myCustomerAddressesDetail.mId))
            {
                AuditDelete(myCustomerAddressesDetail);

                // Returns the deleted row's id; the failure branch returns 0 instead.
                return myCustomerAddressesDetail.mId;
            }
            else
            {
                return 0;
            }
        }

        #endregion

        #region Other methods

        #region Audit

        /// <summary>
        /// One insert entry for the whole row; field values are not recorded, only user, table, row
        /// and action.
        /// </summary>
        private static void AuditInsert(CustomerAddressesDetail myCustomerAddressesDetail, Int32 id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();

            myAudit.mUserId = myCustomerAddressesDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.CustomerAddressesDetail; // 53 = Customeraddressesdetail
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert; // 1 = Add

            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Uses the object's mId, which must still hold the id of the deleted row.
        /// </summary>
        private static void AuditDelete(CustomerAddressesDetail myCustomerAddressesDetail)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();

            myAudit.mUserId = myCustomerAddressesDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.CustomerAddressesDetail; // 53 = Customeraddressesdetail
            myAudit.mRowId = myCustomerAddressesDetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete; // 3 = Delete

            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Compares the incoming detail with the stored one and saves each resulting audit entry.
        /// </summary>
        private static void AuditUpdate(CustomerAddressesDetail myCustomerAddressesDetail)
        {
            CustomerAddressesDetail myOldCustomerAddressesDetail = GetItem(myCustomerAddressesDetail.mId);
            // The stored copy comes from GetItem and is passed as the second argument, after the
            // new values.
            AuditCollection auditCollection = CustomerAddressesDetailAudit.Audit(myCustomerAddressesDetail, myOldCustomerAddressesDetail);

            // When the comparison returns null, no audit entries are saved.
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

        // Utility class for comparing CustomerAddressesDetail
        private class CustomerAddressesDetailComparer : IComparer<CustomerAddressesDetail>
        {
            private string _sortColumn;
            private Boolean _reverse = false;

            /// <summary>
            /// A trailing " desc" in any letter case sets descending order and is removed from the
            /// column name; without it, the whole expression is used as the column name.
            /// </summary>
            public CustomerAddressesDetailComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                if (_reverse)
                {
                    // Removes the 5 characters of " desc"; "Field desc" becomes "Field".
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(CustomerAddressesDetail x, CustomerAddressesDetail y)
            {
                int returnValue = 0;
                // Only "FIELD" has a case, comparing mRemarks ordinally ignoring case; any other
                // column makes every pair compare as 0.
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

                // A flip of -1 reverses the order for descending sorts; equal pairs stay at 0.
                return returnValue * flip;
            }
        }

        #endregion
    }
}
