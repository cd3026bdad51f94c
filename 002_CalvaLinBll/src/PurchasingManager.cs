using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.ComponentModel;

using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Validation;
using CalvaLin.Dal;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
    /// <summary>
    /// Summary description for purchasingManager
    /// </summary>

    [DataObject]
    public static class PurchasingManager
    {
        #region GetList

        /// <summary>
        /// Get List of Purchasing
        /// </summary>        
        /// <returns>purchasing collection object</returns>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static PurchasingCollection GetList()
        {
            // An empty criteria object means no filter is set, so this lists all purchasing
            // records, unsorted and unpaged.
            PurchasingCriteria purchasingCriteria = new PurchasingCriteria();
            // Passing -1 for both paging values turns paging off in the full overload.
            return GetList(purchasingCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Get List of Purchasing as per the passed sortExpression
        /// </summary>       
        /// <param name="sortExpression">Sort Expression</param>
        /// <returns>purchasing collection object</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchasingCollection GetList(string sortExpression)
        {
            PurchasingCriteria purchasingCriteria = new PurchasingCriteria();
            return GetList(purchasingCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Get list of Purchasing
        /// </summary>        
        /// <param name="startRowIndex">The row at which to start retrieving records</param>
        /// <param name="maximumRows">Number of rows to retrieve</param>
        /// <returns>purchasing collection object</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchasingCollection GetList(int startRowIndex, int maximumRows)
        {
            PurchasingCriteria purchasingCriteria = new PurchasingCriteria();
            return GetList(purchasingCriteria, string.Empty, startRowIndex, maximumRows);
        }

        /// <summary>
        /// Get list of Purchasing
        /// </summary>                
        /// <param name="purchasingCriteria">Business Entity criteria to use</param>        
        /// <returns>purchasing collection object</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchasingCollection GetList(PurchasingCriteria purchasingCriteria)
        {
            return GetList(purchasingCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Get list of Purchasing as per the passed sortExpression,startRowIndex, maximumRows
        /// </summary>
        /// <param name="purchasingCriteria">Business Entity criteria to use</param>
        /// <param name="sortExpression">Sort Expression</param>
        /// <param name="startRowIndex">The row at which to start retrieving records</param>
        /// <param name="maximumRows">Number of rows to retrieve</param>
        /// <returns>purchasing collection object</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchasingCollection GetList(PurchasingCriteria purchasingCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // All matching rows are loaded first, and sorting and paging are then done in memory.
            PurchasingCollection purchasingCollection = PurchasingDB.GetList(purchasingCriteria);

            //Sorting
            if (!string.IsNullOrEmpty(sortExpression))
            {
                // PurchasingComparer treats every pair as equal, so any sort expression leaves the
                // list order undefined.
                purchasingCollection.Sort(new PurchasingComparer(sortExpression));
            }

            //Paging
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                // Example: startRowIndex 0 and maximumRows 25 give the first 25 rows. A start past
                // the end gives an empty collection.
                return new PurchasingCollection(purchasingCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }

            return purchasingCollection;
        }

        /// <summary>
        /// Selecting the count of Purchasing matching the criteria
        /// </summary>
        /// <param name="purchasingCriteria">Business Entity criteria to use</param>
        /// <returns>An integer representing the number of rows matching the filter</returns>
        public static int SelectCountForGetList(PurchasingCriteria purchasingCriteria)
        {
            // The count comes from its own query and is not taken from the loaded list.
            return PurchasingDB.SelectCountForGetList(purchasingCriteria);

        }

        #endregion

        #region GetItem

        /// <summary>
        /// Get Purchasing business entity as per the passed mId
        /// </summary>        
        /// <param name="id">mId for the purchasing</param>  
        /// <returns>Purchasing business entity</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Purchasing GetItem(int id)
        {
            Purchasing myPurchasing = PurchasingDB.GetItem(id);
            return myPurchasing;
        }

        #endregion

        #region Save

        /// <summary>
        /// To Save Purchasing
        /// </summary>        
        /// <param name="myPurchasing">Instance of Purchasing Business entity</param>
        /// <returns>Integer value of the system generated mId</returns>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Purchasing myPurchasing)
        {
            // Validation runs before any audit or write, so an invalid entity throws and nothing
            // is stored.
            if (!myPurchasing.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid purchasing. Please make sure Validate() returns true before you call Save.");
            }
            // Suppress takes the body out of any ambient transaction, so the audit rows and the
            // save commit separately.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The update audit re-reads the stored row, so it must run before the save
                // replaces it.
                if (myPurchasing.mId != 0)
                    AuditUpdate(myPurchasing);
                int id = PurchasingDB.Save(myPurchasing);
                // mId is still 0 for a new record at this point, and it is only assigned after
                // this test.
                if (myPurchasing.mId == 0)
                    AuditInsert(myPurchasing, id);
                myPurchasing.mId = id;
                scope.Complete();
                return id;
            }
        }

        #endregion

        #region Delete

        /// <summary>
        /// To Delete Purchasing
        /// </summary>        
        /// <param name="myPurchasing">mId for the purchasing</param>
        /// <returns>mId of the deleted purchasing if successful(otherwise 0)</returns>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Purchasing myPurchasing)
        {
            // An audit row is written only when the delete succeeds. Otherwise the method returns
            // 0.
            if (PurchasingDB.Delete(myPurchasing.mId))
            {
                AuditDelete(myPurchasing);
                return myPurchasing.mId;
            }
            return 0;
        }

        #endregion

        #region AUDIT

        private static void AuditInsert(Purchasing myPurchasing, int id)
        {
            CalvaLin.BusinessEntities.Audit audit = new CalvaLin.BusinessEntities.Audit();
            audit.mUserId = myPurchasing.mUserId;
            audit.mTableId = (System.Int16)(enumAuditableTable.Purchasing);
            // Uses the id from the save, since the entity's mId has not been assigned yet.
            audit.mRowId = id;
            audit.mActionId = (System.Byte)(enumAuditAction.Insert);
            AuditDB.Save(audit);
        }

        private static void AuditDelete(Purchasing myPurchasing)
        {
            CalvaLin.BusinessEntities.Audit audit = new CalvaLin.BusinessEntities.Audit();
            audit.mUserId = myPurchasing.mUserId;
            audit.mTableId = (System.Int16)(enumAuditableTable.Purchasing);
            audit.mRowId = myPurchasing.mId;
            audit.mActionId = (System.Byte)(enumAuditAction.Delete);
            AuditDB.Save(audit);
        }

        private static void AuditUpdate(Purchasing myPurchasing)
        {

            // Loads the stored version so the audit can record the old values next to the new
            // ones.
            CalvaLin.BusinessEntities.Purchasing oldMyPurchasing = GetItem(myPurchasing.mId);

            // A null result means there is nothing to record.
            AuditCollection audits = PurchasingAudit.Audit(myPurchasing, oldMyPurchasing);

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
        /// Parses a sort expression, but Compare never looks at the column, so every pair compares
        /// equal.
        /// </summary>
        private class PurchasingComparer : IComparer<Purchasing>
        {
            private string _sortColumn;
            private bool _reverse;

            public PurchasingComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression)) 
                {
                    sortExpression = "field_name desc";//Default sorting for first time
                }

                _reverse=sortExpression.ToUpperInvariant().EndsWith(" desc",StringComparison.OrdinalIgnoreCase);
                
                if(_reverse)
                {
                    // Removes the trailing " desc" (five characters). Example: "field desc"
                    // becomes "field".
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length-5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(Purchasing x, Purchasing y)
            {
                int compare = 0;

                int ascending = 1;
                if(_reverse)
                {
                    ascending = -1;
                }

                // compare is always 0, so this always returns 0 in either direction.
                return compare * ascending;
            }
        }
        #endregion Class Comparer
    }
}
