using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.ComponentModel;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using CalvaLin.Dal;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
    /// <summary>
    /// Summary description for PurchaseOrderPrintDetailManager
    /// </summary>

    [DataObject]
    public static class PurchaseOrderPrintDetailManager
    {
        #region GetList

        /// <summary>
        /// Get List of Purchase order print Details
        /// </summary>        
        /// <returns>Purchase order print detail collection object</returns>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static PurchaseOrderPrintDetailCollection GetList()
        {
            // An empty criteria object means no filter is set, so this lists every print detail,
            // unsorted and unpaged.
            PurchaseOrderPrintDetailCriteria purchaseorderprintdetailCriteria = new PurchaseOrderPrintDetailCriteria();
            // Passing -1 for both paging values turns paging off in the full overload.
            return GetList(purchaseorderprintdetailCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Get List of Purchase order print Details as per the passed sortExpression
        /// </summary>       
        /// <param name="sortExpression">Sort Expression</param>
        /// <returns>Purchase order print detail collection object</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseOrderPrintDetailCollection GetList(string sortExpression)
        {
            PurchaseOrderPrintDetailCriteria purchaseorderprintdetailCriteria = new PurchaseOrderPrintDetailCriteria();
            // An empty or null sortExpression leaves the list in the order the data layer returned
            // it.
            return GetList(purchaseorderprintdetailCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Get list of Purchase order print Details
        /// </summary>        
        /// <param name="startRowIndex">The row at which to start retrieving records</param>
        /// <param name="maximumRows">Number of rows to retrieve</param>
        /// <returns>Purchase order print detail collection object</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseOrderPrintDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            PurchaseOrderPrintDetailCriteria purchaseorderprintdetailCriteria = new PurchaseOrderPrintDetailCriteria();
            // Paging is applied only when startRowIndex >= 0 and maximumRows > 0; other values
            // return the whole list.
            return GetList(purchaseorderprintdetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        /// <summary>
        /// Get list of Purchase order print Details
        /// </summary>                
        /// <param name="purchaseorderprintdetailCriteria">Business Entity criteria to use</param>        
        /// <returns>Purchase order print detail collection object</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseOrderPrintDetailCollection GetList(PurchaseOrderPrintDetailCriteria purchaseorderprintdetailCriteria)
        {
            return GetList(purchaseorderprintdetailCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Get list of Purchase order print Details as per the passed sortExpression,startRowIndex, maximumRows
        /// </summary>
        /// <param name="purchaseorderprintdetailCriteria">Business Entity criteria to use</param>
        /// <param name="sortExpression">Sort Expression</param>
        /// <param name="startRowIndex">The row at which to start retrieving records</param>
        /// <param name="maximumRows">Number of rows to retrieve</param>
        /// <returns>Purchase order print detail collection object</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseOrderPrintDetailCollection GetList(PurchaseOrderPrintDetailCriteria purchaseorderprintdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The data layer returns every matching row, and sorting and paging are then done in
            // memory. Large result sets are loaded in full before a page is cut.
            PurchaseOrderPrintDetailCollection purchaseorderprintdetailCollection = PurchaseOrderPrintDetailDB.GetList(purchaseorderprintdetailCriteria);

            //Sorting
            if (!string.IsNullOrEmpty(sortExpression))
            {
                // The collection is sorted in place before paging, so a page is taken from the
                // sorted order and not from the database order.
                purchaseorderprintdetailCollection.Sort(new PurchaseOrderPrintDetailComparer(sortExpression));
            }

            //Paging
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                // Example: startRowIndex 20 and maximumRows 10 return rows 20 to 29. A start past
                // the end gives an empty collection, not an error.
                return new PurchaseOrderPrintDetailCollection(purchaseorderprintdetailCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }

            // This is the same collection the data layer returned, sorted in place if a sort
            // expression was given.
            return purchaseorderprintdetailCollection;
        }

        /// <summary>
        /// Selecting the count of Purchase order print Details matching the criteria
        /// </summary>
        /// <param name="purchaseorderprintdetailCriteria">Business Entity criteria to use</param>
        /// <returns>An integer representing the number of rows matching the filter</returns>
        public static int SelectCountForGetList(PurchaseOrderPrintDetailCriteria purchaseorderprintdetailCriteria)
        {
            // The count comes from the data layer on its own query, so it can differ from the list
            // if rows change between the two calls.
            return PurchaseOrderPrintDetailDB.SelectCountForGetList(purchaseorderprintdetailCriteria);

        }

        #endregion

        #region GetItem

        /// <summary>
        /// Get Purchase Order Print Details
        /// </summary>        
        /// <param name="id">mId for the Purchase Order print detail</param>  
        /// <returns>Purchase order print detail business entity</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseOrderPrintDetail GetItem(int id)
        {
            PurchaseOrderPrintDetail myPurchaseOrderPrintDetail = PurchaseOrderPrintDetailDB.GetItem(id);
            return myPurchaseOrderPrintDetail;
        }

        #endregion

        #region Save

        /// <summary>
        /// To Save Purchase Order Print Detail
        /// </summary>        
        /// <param name="myPurchaseOrderPrintDetail">Instance of Purchase Order Print Details Business entity</param>
        /// <returns>Integer value of the system generated mId</returns>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(PurchaseOrderPrintDetail myPurchaseOrderPrintDetail)
        {
            // Validation runs before any transaction is opened or any audit is written, so an
            // invalid entity leaves no audit rows.
            if (!myPurchaseOrderPrintDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid purchaseorderprintdetail. Please make sure Validate() returns true before you call Save.");
            }
            // TransactionScopeOption.Suppress runs the body outside any ambient transaction. The
            // audit writes and the save are therefore not rolled back together, and Complete()
            // commits nothing here.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The update audit must run before the save, because it re-reads the stored row to
                // compare the old values with the new ones.
                if (myPurchaseOrderPrintDetail.mId != 0)
                    AuditUpdate(myPurchaseOrderPrintDetail);
                int id = PurchaseOrderPrintDetailDB.Save(myPurchaseOrderPrintDetail);
                // mId is still 0 here for a new row, because it is only assigned below. Moving the
                // assignment above this test would stop insert audits from being written.
                if (myPurchaseOrderPrintDetail.mId == 0)
                    AuditInsert(myPurchaseOrderPrintDetail, id);
                // Writes the generated id back to the caller's entity, so a second Save of the
                // same object becomes an update.
                myPurchaseOrderPrintDetail.mId = id;
                scope.Complete();
                return id;
            }
        }

        #endregion

        #region Delete

        /// <summary>
        /// To Delete Purchase Order Print Details
        /// </summary>        
        /// <param name="myPurchaseOrderPrintDetail">mId for the Purchase Order print detail</param>
        /// <returns>mId of the deleted Purchase order print detail if successful(otherwise 0)</returns>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(PurchaseOrderPrintDetail myPurchaseOrderPrintDetail)
        {
            // The audit row is written only when the data layer reports that the delete succeeded.
            // A failed delete returns 0 and writes no audit.
            if (PurchaseOrderPrintDetailDB.Delete(myPurchaseOrderPrintDetail.mId))
            {
                AuditDelete(myPurchaseOrderPrintDetail);
                return myPurchaseOrderPrintDetail.mId;
            }
            return 0;
        }

        #endregion

        #region AUDIT

        private static void AuditInsert(PurchaseOrderPrintDetail myPurchaseOrderPrintDetail, int id)
        {
            CalvaLin.BusinessEntities.Audit audit = new CalvaLin.BusinessEntities.Audit();
            audit.mUserId = myPurchaseOrderPrintDetail.mUserId;
            // The table id is stored as Int16 and the action id as Byte, so the enum values must
            // fit those ranges.
            audit.mTableId = (System.Int16)(enumAuditableTable.PurchaseOrderPrintDetail);
            // Uses the id returned by the save, because the entity's mId is still 0 at this point.
            audit.mRowId = id;
            audit.mActionId = (System.Byte)(enumAuditAction.Insert);
            AuditDB.Save(audit);
        }

        private static void AuditDelete(PurchaseOrderPrintDetail myPurchaseOrderPrintDetail)
        {
            CalvaLin.BusinessEntities.Audit audit = new CalvaLin.BusinessEntities.Audit();
            audit.mUserId = myPurchaseOrderPrintDetail.mUserId;
            audit.mTableId = (System.Int16)(enumAuditableTable.PurchaseOrderPrintDetail);
            audit.mRowId = myPurchaseOrderPrintDetail.mId;
            audit.mActionId = (System.Byte)(enumAuditAction.Delete);
            AuditDB.Save(audit);
        }

        private static void AuditUpdate(PurchaseOrderPrintDetail myPurchaseOrderPrintDetail)
        {

            // Reads the row as it is stored now. This must happen before the save overwrites it.
            CalvaLin.BusinessEntities.PurchaseOrderPrintDetail oldMyPurchaseOrderPrintDetail = GetItem(myPurchaseOrderPrintDetail.mId);

            // Yields one audit entry per changed field, or null, in which case nothing is written.
            AuditCollection audits = PurchaseOrderPrintDetailAudit.Audit(myPurchaseOrderPrintDetail, oldMyPurchaseOrderPrintDetail);

            if (audits != null)
            {
                foreach (CalvaLin.BusinessEntities.Audit audit in audits)
                {
                    AuditManager.AuditSave(false, audit);
                }
            }
        }
        #endregion

        #region Class Comparer

        /// <summary>
        /// Sorting is by a column name, with an optional trailing " desc" for descending order.
        /// </summary>
        private class PurchaseOrderPrintDetailComparer : IComparer<PurchaseOrderPrintDetail>
        {
            private string _sortColumn;
            private bool _reverse;

            public PurchaseOrderPrintDetailComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression)) 
                {
                    // This default only applies when the constructor gets an empty string. GetList
                    // never builds a comparer in that case.
                    sortExpression = "field_name desc";//Default sorting for first time
                }

                // The match ignores case, so "Field DESC" also sorts descending. The
                // ToUpperInvariant call does not change the result.
                _reverse=sortExpression.ToUpperInvariant().EndsWith(" desc",StringComparison.OrdinalIgnoreCase);
                
                if(_reverse)
                {
                    // Removes the five characters of " desc". Example: "field desc" (length 10)
                    // becomes "field".
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length-5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(PurchaseOrderPrintDetail x, PurchaseOrderPrintDetail y)
            {
                int compare = 0;

                // Column names match without regard to case. An unknown name makes every pair
                // compare equal, so the sort order is not defined.
                switch (_sortColumn.ToUpperInvariant())
                {                                        
                    case "FIELD":
                        // Ordinal, case-insensitive comparison of mRemarks, with no culture rules.
                        // A null value sorts before any string.
                        compare = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                    default:
                        break;
                }

                int ascending = 1;
                if(_reverse)
                {
                    ascending = -1;
                }

                // Multiplying by -1 reverses the order for descending sorts.
                return compare * ascending;
            }
        }
        #endregion Class Comparer
    }
}
