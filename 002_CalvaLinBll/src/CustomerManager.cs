/*
 * Exposes customer reads, saves and deletes to data-bound controls as a data-object class, passing
 * each call to CustomerDB and adding in-memory sorting, paging and audit rows. Every GetList
 * overload ends in the four-argument one, which fetches by criteria, sorts with the nested
 * comparer, then pages. Save validates the customer and audits changes against the stored row. It
 * then writes the customer, and writes or deletes its address rows stamped with the returned id
 * and the customer's user. Delete refuses a customer that has transactions, and writes an audit
 * row on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
    [System.ComponentModel.DataObject]
    public static class CustomerManager
    {
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static CustomerCollection GetList()
        {
            CustomerCriteria customerCriteria = new CustomerCriteria();
            // Passing an empty sort expression and -1 for both paging arguments makes the main
            // overload return the full unsorted list from CustomerDB.
            return GetList(customerCriteria, string.Empty, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CustomerCollection GetList(string sortExpression)
        {
            CustomerCriteria customerCriteria = new CustomerCriteria();
            return GetList(customerCriteria, sortExpression, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CustomerCollection GetList(int startRowIndex, int maximumRows)
        {
            CustomerCriteria customerCriteria = new CustomerCriteria();
            // Paging still fetches every matching row first, because the skip and take happen in
            // memory in the main overload.
            return GetList(customerCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CustomerCollection GetList(CustomerCriteria customerCriteria)
        {
            return GetList(customerCriteria, string.Empty, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static CustomerCollection GetList(CustomerCriteria customerCriteria, string sortExpression,
                                                 int startRowIndex, int maximumRows)
        {
            var list = CustomerDB.GetList(customerCriteria);

            // Sorting runs before paging, so each page is cut from the sorted order. A null or
            // empty expression leaves the list in the order CustomerDB returned it.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                list.Sort(new CustomerComparer(sortExpression));
            }

            // Paging needs a non-negative start and a positive size, so -1 or a size of 0 returns
            // the whole list. Start 20 with size 10 yields items 20 to 29, or fewer if the list is
            // shorter.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new CustomerCollection(
                    list.Skip(
                        startRowIndex).Take(
                        maximumRows).ToList());
            }
            else
            {
                return list;
            }
        }

        // This method would be used in conjunction with the two overloads
        // of GetList that support paging.
        public static int SelectCountForGetList(CustomerCriteria customerCriteria)
        {
            return CustomerDB.SelectCountForGetList(
                customerCriteria);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static Customer GetItem(int id)
        {
            Customer entry = CustomerDB.GetItem(id);
            return entry;
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static int Save(Customer myCustomer)
        {
            // ensure that the object is valid before 
            // trying to save to the database
            if (!myCustomer.Validate())
            {
                throw new InvalidSaveOperationException(
                    "Can't save an invalid customer. Please make " +
                    "sure Validate() returns true before you call Save.");
            }

            // Suppress runs the enclosed calls with no ambient transaction, even if the caller has
            // one open.
            using (var scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // A non-zero id means an existing row. The update audit must run before
                // CustomerDB.Save, because it reads the old values from the database to compare
                // with the new ones.
                if (myCustomer.mId != 0)
                    AuditUpdate(myCustomer);

                int id = CustomerDB.Save(myCustomer);

                if (myCustomer.mCustomerAddressesDetailCollection != null)
                {
                    foreach (var customerAddressesDetail in myCustomer.mCustomerAddressesDetailCollection)
                    {
                        if (customerAddressesDetail == null)
                        {
                            continue;
                        }
                        // Each address row gets the id returned by the customer save, so a new
                        // customer passes its just-created id to its addresses. Each row also
                        // inherits the customer's user for auditing.
                        customerAddressesDetail.mCustomerId = id;
                        customerAddressesDetail.mUserId = myCustomer.mUserId;
                        CustomerAddressesDetailManager.Save(customerAddressesDetail);
                    }
                }


                // Addresses removed from the customer are deleted after the kept ones are saved,
                // each carrying the customer's user id.
                if (myCustomer.mDeletedCustomerAddressesDetailCollection != null)
                {
                    foreach (var customerAddressesDetail in myCustomer.mDeletedCustomerAddressesDetailCollection)
                    {
                        customerAddressesDetail.mUserId = myCustomer.mUserId;
                        CustomerAddressesDetailManager.Delete(customerAddressesDetail);

                    }
                }

                // mId still holds the caller's value here, so 0 still identifies an insert. The
                // insert audit comes after the save because it needs the new id.
                if (myCustomer.mId == 0)
                    AuditInsert(myCustomer, id);

                // Writing the id back means a later Save on the same object takes the update path.
                myCustomer.mId = id;

                scope.Complete();

                return id;
            }
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static int Delete(Customer myCustomer)
        {
            // A positive count from CountChecker blocks the delete: the user gets a message and 0
            // is returned, the same value as a failed delete.
            if (CustomerDB.CountChecker(myCustomer.mId) > 0)
            {
                Vellaza.Qasa.Utilities.MessageUtil.Message("Cannot delete this customer. This customer has an existing transaction/s.");
                return 0;
            }

            // The audit row is written only when CustomerDB.Delete reports success. The deleted id
            // is returned in that case, otherwise 0.
            if (CustomerDB.Delete(myCustomer.mId))
            {
                AuditDelete(myCustomer);

                return myCustomer.mId;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Records one insert audit row for the customer table, keyed by the id CustomerDB.Save
        /// just returned and stamped with the customer's user.
        /// </summary>
        static void AuditInsert(Customer myCustomer, int id)
        {
            var audit = new BusinessEntities.Audit();
            audit.mUserId = myCustomer.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.Customer;
            audit.mRowId = id;
            audit.mActionId = (byte)Audit.enumAuditAction.Insert;
            AuditDB.Save(audit);
        }
        static void AuditDelete(Customer myCustomer)
        {
            var audit = new BusinessEntities.Audit();
            audit.mUserId = myCustomer.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.Customer;
            audit.mRowId = myCustomer.mId;
            audit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(audit);
        }
        /// <summary>
        /// Loads the stored customer and passes the new and old versions to
        /// Audit.CustomerAudit.Audit, then saves each returned entry. A null collection writes
        /// nothing.
        /// </summary>
        static void AuditUpdate(Customer myCustomer)
        {
            Customer myOldCustomer = GetItem(myCustomer.mId);
            AuditCollection myCollection = Audit.CustomerAudit.Audit(myCustomer, myOldCustomer);

            if (myCollection != null)
            {
                foreach (var myAudit in myCollection)
                {
                    AuditManager.AuditSave(false, myAudit);
                }

            }
        }

        /// <summary>
        /// Orders customers from a sort expression made of a column name, optionally followed by "
        /// desc".
        /// </summary>
        private class CustomerComparer : IComparer<Customer>
        {
            private string _sortColumn;
            private bool _reverse;
            public CustomerComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // The suffix test ignores case, so "Field DESC" sorts descending. Its length is
                // 10, and cutting the last 5 characters leaves "Field" as the column.
                _reverse =
                    sortExpression.ToUpperInvariant().EndsWith(
                        " desc",
                        StringComparison.OrdinalIgnoreCase);

                if (_reverse)
                {
                    _sortColumn =
                        sortExpression.Substring(
                            0,
                            sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(Customer x, Customer y)
            {
                int retVal;

                // Only the FIELD column is handled, comparing mRemarks ordinally without regard to
                // case. Any other name makes every pair equal, so the sort imposes no order.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        retVal =
                            string.Compare(
                                x.mRemarks,
                                y.mRemarks,
                                StringComparison.OrdinalIgnoreCase);
                        break;

                    default:
                        retVal = 0;
                        break;
                }

                // if this is a descending sort, invert the return value.
                int reverseModifier = 1;
                if (_reverse)
                {
                    reverseModifier = -1;
                }

                return retVal * reverseModifier;
            }
        }
    }

}
