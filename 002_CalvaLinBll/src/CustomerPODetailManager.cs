/*
 * Wraps CustomerPODetailDB with list, fetch, save and delete calls for customer PO detail rows,
 * and adds in-memory sorting, paging and audit writes. Every GetList overload ends in the
 * four-argument one, which fills any missing argument with a fresh criteria object, no sort and -1
 * paging. Save checks Validate, writes update audits before the database save so the stored row
 * can still be read for comparison, and writes an insert audit after it once the new id exists.
 * Delete writes an audit only when the data layer reports the row removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.Audit;





namespace CalvaLin.Bll
{
    /// <summary>
    /// The System.ComponentModel DataObject attributes let designer data-source tools offer these
    /// static methods as select, update and delete operations.
    /// </summary>
    [DataObject(true)]
    public static class CustomerPODetailManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static CustomerPODetailCollection GetList()
        {
            CustomerPODetailCriteria customerpodetailCriteria = new CustomerPODetailCriteria();
            return GetList(customerpodetailCriteria, String.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CustomerPODetailCollection GetList(string sortExpression)
        {
            CustomerPODetailCriteria customerpodetailCriteria = new CustomerPODetailCriteria();
            return GetList(customerpodetailCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CustomerPODetailCollection GetList(int startRowIndex, int maximumRows)
        {
            CustomerPODetailCriteria customerpodetailCriteria = new CustomerPODetailCriteria();
            return GetList(customerpodetailCriteria, String.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CustomerPODetailCollection GetList(CustomerPODetailCriteria customerpodetailCriteria)
        {
            return GetList(customerpodetailCriteria, String.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CustomerPODetailCollection GetList(CustomerPODetailCriteria customerpodetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Every row matching the criteria is loaded, and sorting and paging then happen in
            // memory, so the full set is read even when only one page is shown.
            CustomerPODetailCollection CustomerPODetailCol = CustomerPODetailDB.GetList(customerpodetailCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                CustomerPODetailCol.Sort(new CustomerPODetailComparer(sortExpression));
            }

            // Paging applies only when the start is 0 or more and maximumRows is above 0. With
            // start 20 and maximumRows 10 the result holds sorted rows 20 through 29, and a start
            // past the end gives an empty collection. With -1 values the loaded collection itself
            // is returned.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new CustomerPODetailCollection(
                    CustomerPODetailCol.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return CustomerPODetailCol;
        }

        /// <summary>
        /// This is the total count for the criteria from the data layer, so no sort or paging is
        /// applied to it.
        /// </summary>
        public static int SelectCountForGetList(CustomerPODetailCriteria customerpodetailCriteria)
        {
            return CustomerPODetailDB.SelectCountForGetList(customerpodetailCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CustomerPODetail GetItem(int id)
        {
            CustomerPODetail customerpodetail = CustomerPODetailDB.GetItem(id);
            return customerpodetail;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(CustomerPODetail myCustomerPODetail)
        {
            // An invalid entity throws here, before any audit or database write.
            if (!myCustomerPODetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid customerpodetail. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress runs the body outside any ambient transaction, so each audit and row write
            // commits on its own, and a later exception does not undo earlier writes.
            using (System.Transactions.TransactionScope txscope = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            {

                myCustomerPODetail.mRemarks = string.IsNullOrEmpty(myCustomerPODetail.mRemarks) ? string.Empty : myCustomerPODetail.mRemarks;

                // A nonzero mId marks an existing row. The update audit runs before the save so
                // that GetItem still returns the old values to compare against.
                if (myCustomerPODetail.mId != 0) AuditUpdate(myCustomerPODetail);

                int id = CustomerPODetailDB.Save(myCustomerPODetail);

                // mId is only overwritten on the next statement, so this test still sees the
                // caller's original 0, and the audit records the id the save returned.
                if (myCustomerPODetail.mId == 0) AuditInsert(myCustomerPODetail, id);

                // With the id written back, a second Save of the same object takes the update
                // path.
                myCustomerPODetail.mId = id;

                txscope.Complete();
                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(CustomerPODetail myCustomerPODetail)
        {
            // On success this returns the row's id and writes a Delete audit. Otherwise it returns
            // 0 and writes no audit.
            if (CustomerPODetailDB.Delete(myCustomerPODetail.mId))
            {
                AuditDelete(myCustomerPODetail);
                return myCustomerPODetail.mId;
            }

            return 0;
        }


        /// <summary>
        /// The insert audit is written directly through AuditDB, whereas update entries go through
        /// AuditManager.AuditSave.
        /// </summary>
        private static void AuditInsert(CustomerPODetail myCustomerPODetail, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myCustomerPODetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.CustomerPODetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(CustomerPODetail myCustomerPODetail)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myCustomerPODetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.CustomerPODetail;
            myAudit.mRowId = myCustomerPODetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(CustomerPODetail myCustomerPODetail)
        {
            // The incoming entity is compared with the row currently stored under its id. A null
            // result means there are no entries to save.
            CustomerPODetail oldCustomerPODetail = CustomerPODetailManager.GetItem(myCustomerPODetail.mId);
            AuditCollection myAuditCol = Audit.CustomerPODetailAudit.Audit(myCustomerPODetail, oldCustomerPODetail);

            if (myAuditCol != null)
            {
                foreach (BusinessEntities.Audit myAudit in myAuditCol)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }



        class CustomerPODetailComparer : IComparer<CustomerPODetail>
        {
            private string _sortColumn;
            private bool _reverse;

            public CustomerPODetailComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // The test ignores case, so "Field DESC" and "field desc" both set descending.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                if (_reverse)
                {
                    // This drops the five characters of " desc", so "Field desc" becomes column
                    // "Field" with _reverse true. Other text, such as "Field asc", is kept whole
                    // as the column name.
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(CustomerPODetail x, CustomerPODetail y)
            {
                int CompareResult = 0;

                // Only the column FIELD, in any case, compares anything, namely mRemarks ordinally
                // and ignoring case. Any other column leaves the result at 0, so all rows compare
                // equal.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        CompareResult = String.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                }

                int ReverseModifier = 1;
                if (_reverse)
                {
                    ReverseModifier = -1;
                }
                // Negating the result flips the order: remarks "a" against "b" give -1 when
                // ascending and 1 when descending.
                return CompareResult * ReverseModifier;
            }
        }

    }
}
