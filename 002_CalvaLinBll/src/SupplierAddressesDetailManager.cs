using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Transactions;
using Vellaza.Qasa.BusinessEntities;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using CalvaLin.Dal;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
    /// <summary>
    /// Public static class that other forms and classes call to get
    /// and save supplieraddressesdetail.
    /// </summary>
	[DataObject]
	public static class SupplierAddressesDetailManager
	{
        /// <summary>
        /// The method that gets called by the GridView.SelectMethod when
        /// the GridView is set to use declarative paging and sorting and
        /// data binding.
        /// Gets list of supplieraddressesdetail given search criteria.
        /// This is the preferred version.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static SupplierAddressesDetailCollection GetList()
        {
			SupplierAddressesDetailCriteria oCriteria = new SupplierAddressesDetailCriteria();
			// An empty sort expression and -1 paging values mean the full unsorted list is
			// returned, since both the sort and the paging steps in the full overload are skipped.
			return GetList(oCriteria, string.Empty, -1, -1);
        }


        /// <summary>
        /// The method that gets called by the GridView.
        /// Gets list of supplieraddressesdetail.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAddressesDetailCollection GetList(string sortExpression)
        {
            SupplierAddressesDetailCriteria oCriteria = new SupplierAddressesDetailCriteria();
			return GetList(oCriteria, sortExpression, -1, -1);
        }


        /// <summary>
        /// The method that gets called by the GridView.
        /// Gets list of supplieraddressesdetail.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAddressesDetailCollection GetList(int startRowIndex, 
            int maximumRows)
        {
            SupplierAddressesDetailCriteria oCriteria = new SupplierAddressesDetailCriteria();
            // Paging runs without sorting, so which rows make up a page depends only on the order
            // the data layer returns them in.
            return GetList(oCriteria, string.Empty, startRowIndex, maximumRows);
        }
		
		
		/// <summary>
        /// The method that gets called by the GridView.
        /// Gets list of supplieraddressesdetail given search criteria.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAddressesDetailCollection GetList(
            SupplierAddressesDetailCriteria supplieraddressesdetailCriteria)
		    {
			return GetList(supplieraddressesdetailCriteria, string.Empty, -1, -1);
		    }
		
		
        /// <summary>
        /// The method that gets called by the GridView.
        /// Gets list of supplieraddressesdetail given search criteria,
        /// sorted and paged as requested.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAddressesDetailCollection GetList(
            SupplierAddressesDetailCriteria supplieraddressesdetailCriteria, string sortExpression, int
            startRowIndex, int maximumRows)
        {
            // The whole matching set is loaded and then sorted and paged in memory, so memory and
            // time grow with the size of the result, not with the page size.
            SupplierAddressesDetailCollection myCollection = 
				SupplierAddressesDetailDB.GetList(supplieraddressesdetailCriteria);
			if (!string.IsNullOrEmpty(sortExpression))
            {
                myCollection.Sort( new SupplierAddressesDetailComparer(sortExpression) );
            }
			
			// Paging applies only when startRowIndex is 0 or more and maximumRows is positive;
			// otherwise the whole collection is returned. For example, start 20 with max 10
			// returns rows 20 to 29, and a start past the end returns an empty collection.
			if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new SupplierAddressesDetailCollection(myCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
            return myCollection;
        }

        /// <summary>
        /// Selects count from database.
        /// </summary>
        public static int SelectCountForGetList(
            SupplierAddressesDetailCriteria supplieraddressesdetailCriteria)
        {
            // The count ignores sorting and paging and depends only on the criteria, so it is the
            // total a grid needs to work out its page count.
            return SupplierAddressesDetailDB.SelectCountForGetList(supplieraddressesdetailCriteria);
        }


        /// <summary>
        /// Gets supplieraddressesdetail as per id property specified.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAddressesDetail GetItem(
            int id)
        {
			SupplierAddressesDetail supplieraddressesdetail = SupplierAddressesDetailDB.GetItem(id);
            return supplieraddressesdetail;
        }


        /// <summary>
        /// Saves supplieraddressesdetail.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SupplierAddressesDetail mySupplierAddressesDetail)
        {
            // Validation runs before the transaction scope opens, so an invalid item throws before
            // any audit rows or data are written.
            if (!mySupplierAddressesDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid supplieraddressesdetail. Please make sure Validate() returns true before you call Save.");
            }
            // Suppress means this work does not enlist in any ambient transaction, so Complete
            // does not roll the save and the audit rows back together as one unit.
            using (TransactionScope myscope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The update audit has to run before the save because it reads the stored row by
                // id to compare old values against new ones. After the save, the stored row would
                // already hold the new values.
                if (mySupplierAddressesDetail.mId != 0)
                    AuditUpdate(mySupplierAddressesDetail);
                int id = SupplierAddressesDetailDB.Save(mySupplierAddressesDetail);
                // mId is still the pre-save value here, so an id of 0 marks an insert, and the
                // insert audit uses the id the data layer returned.
                if (mySupplierAddressesDetail.mId == 0)
                    AuditInsert(mySupplierAddressesDetail, id);
                // The new id is written back to the item, so a second Save on the same object
                // becomes an update instead of another insert.
                mySupplierAddressesDetail.mId = id;
                myscope.Complete();
                return id;
            }
        }


        /// <summary>
        /// Deletes supplieraddressesdetail.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SupplierAddressesDetail mySupplierAddressesDetail)
        {
            // The delete audit is written only when the data layer reports success, and 0 is
            // returned otherwise. A deleted item with id 0 would return the same value as a
            // failure.
            if (SupplierAddressesDetailDB.Delete(mySupplierAddressesDetail.mId))
            {
                AuditDelete(mySupplierAddressesDetail);
                return mySupplierAddressesDetail.mId;
            }
            else
                return 0;
        }


        /// <summary>
        /// Saves the Audit trail for supplieraddressesdetail after an insert command.
        /// </summary>
        private static void AuditInsert(SupplierAddressesDetail mySupplierAddressesDetail, int id)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
            myAudit.mUserId = mySupplierAddressesDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SupplierAddressesDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            CalvaLin.Dal.AuditDB.Save(myAudit);
        }


        /// <summary>
        /// Saves the Audit trail for supplieraddressesdetail after a delete command.
        /// </summary>
        private static void AuditDelete(SupplierAddressesDetail mySupplierAddressesDetail)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
            myAudit.mUserId = mySupplierAddressesDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SupplierAddressesDetail;
            myAudit.mRowId = mySupplierAddressesDetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            CalvaLin.Dal.AuditDB.Save(myAudit);
        }
        
        /// <summary>
        /// Saves the Audit trail for supplieraddressesdetail after an update command.
        /// </summary>
        private static void AuditUpdate(SupplierAddressesDetail mySupplierAddressesDetail)
        {
            // This reads the currently stored row by id, before the save overwrites it, so the
            // audit can compare old values against new ones.
            SupplierAddressesDetail myOldSupplierAddressesDetail = SupplierAddressesDetailManager.GetItem(mySupplierAddressesDetail.mId);
            AuditCollection myCollection = CalvaLin.Audit.SupplierAddressesDetailAudit.Audit(mySupplierAddressesDetail, myOldSupplierAddressesDetail);
            // A null result from the audit comparison means no field-level audit rows are saved.
            if (myCollection != null)
            {
                foreach (CalvaLin.BusinessEntities.Audit myAudit in myCollection)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }

        private class SupplierAddressesDetailComparer : IComparer<SupplierAddressesDetail>
        {
            /// <summary>
            /// Saves the property to sort by
            /// </summary>
            private string _sortColumn;

            /// <summary>
            /// Indicates if we should reverse the sign of comparison
            /// </summary>
            private bool _reverse;

            /// <summary>
            /// sortExpression is expected as a column name, optionally followed by " desc" in any
            /// letter case, as in "Remarks DESC".
            /// </summary>
            public SupplierAddressesDetailComparer(string sortExpression)
            {
                // Containing page did not specifically tell us which way to
                // sort, so use what we got in sortExpression
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // Descending flag is set if sortExpression ends in " desc"
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                // Remove flag from column name to get sort column
                if (_reverse)
                {
                    // The trailing " desc" is 5 characters, so "FIELD desc" gives the column
                    // "FIELD". The check ignores case, so "FIELD DESC" is also trimmed.
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(SupplierAddressesDetail x, SupplierAddressesDetail y)
            {
                int result = 0;
                // Column names are matched ignoring case. Any column other than "FIELD" leaves
                // result at 0, so every pair compares equal and the sort has no defined order.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        // Remarks are compared ordinally and ignoring case. String.Compare orders
                        // a null value before any non-null value.
                        result = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                }

                int multiplier = 1;
                if (_reverse)
                {
                    multiplier = -1;
                }
                // Descending order is produced by negating the comparison result, so a result of 0
                // stays 0 either way.
                return result * multiplier;
            }
        }
    }
}
