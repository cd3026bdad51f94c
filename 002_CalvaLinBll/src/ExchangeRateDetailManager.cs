/*
 * Provides static list, item, save and delete operations for ExchangeRateDetail records.
 * ExchangeRateDetailDB does the database work, and audit entries go through AuditManager. Each
 * list overload reduces to the four-argument GetList, which loads matching rows from the data
 * layer and then sorts and pages them in memory. Save checks Validate first. For an existing row
 * it records changes by comparing against the stored copy, then writes the row, and for a new row
 * it records an insert afterwards. Delete writes an audit entry only after the data layer confirms
 * the delete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;
using System.Linq;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using CalvaLin.Dal;
using CalvaLin.Audit;


namespace CalvaLin.Bll
{
    /// <summary>
    /// This is Business Logic for Qworx.ExchangeRateDetail
    /// </summary>
	[System.ComponentModel.DataObject]
    public static class ExchangeRateDetailManager
    {
		#region Get List methods
        /// <summary>
        /// Gets the list of all ExchangeRateDetailCollection
        /// </summary>
		/// <returns>ExchangeRateDetailCollection</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static ExchangeRateDetailCollection GetList()
        {
            // An empty criteria object lets the data layer's defaults decide which rows come back;
            // no sort or paging is applied.
            ExchangeRateDetailCriteria exchangeratedetailCriteria = new ExchangeRateDetailCriteria();
            return GetList(exchangeratedetailCriteria, string.Empty, -1, -1);
        }
		
		/// <summary>
        /// Gets the list of all ExchangeRateDetailCollection
        /// </summary>
		/// <returns>ExchangeRateDetailCollection</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ExchangeRateDetailCollection GetList(string sortExpression)
        {
            ExchangeRateDetailCriteria exchangeratedetailCriteria = new ExchangeRateDetailCriteria();
            // Sorting only: the -1 arguments make the main overload skip paging and return the
            // whole sorted collection.
            return GetList(exchangeratedetailCriteria, sortExpression, -1, -1);
        }
		
		/// <summary>
        /// Gets the list of all ExchangeRateDetailCollection
        /// </summary>
		/// <returns>ExchangeRateDetailCollection</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ExchangeRateDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            ExchangeRateDetailCriteria exchangeratedetailCriteria = new ExchangeRateDetailCriteria();
            return GetList(exchangeratedetailCriteria, string.Empty, startRowIndex, maximumRows);
        }
		
		/// <summary>
        /// Gets the list of all ExchangeRateDetail
        /// </summary>
		/// <returns>ExchangeRateDetailCollection</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ExchangeRateDetailCollection GetList(ExchangeRateDetailCriteria exchangeratedetailCriteria)
        {
            return GetList(exchangeratedetailCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Gets the list of all ExchangeRateDetailCollection
        /// </summary>
		/// <returns>ExchangeRateDetailCollection</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ExchangeRateDetailCollection GetList(ExchangeRateDetailCriteria exchangeratedetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Only the criteria reach the database. Sorting and paging below operate on the
            // complete in-memory result, so all matching rows are loaded even when one page is
            // requested.
            ExchangeRateDetailCollection myExchangeRateDetailCollection = ExchangeRateDetailDB.GetList(exchangeratedetailCriteria);
            // A null or empty sort expression keeps the data-layer order, and no comparer is
            // built.
            if ((string.IsNullOrEmpty(sortExpression) == false))
            {
                myExchangeRateDetailCollection.Sort(new ExchangeRateDetailComparer(sortExpression));
            }
           // Both conditions must hold for paging. Example: startRowIndex 0 and maximumRows 25
           // return the first 25 items after any sort, while -1 or a maximumRows of 0 return the
           // full collection.
           if ((startRowIndex >= 0) && (maximumRows > 0))
            {
                return new ExchangeRateDetailCollection((myExchangeRateDetailCollection.Skip(startRowIndex).Take(maximumRows)).ToList());
           }
            else
           {
                // The collection from the data layer is returned as is, not copied.
                return myExchangeRateDetailCollection;
            }
        }

        /// <summary>
        /// Gets the SelectCountForGetList for ExchangeRateDetailCollection
        /// </summary>
        /// <returns>SelectCountForGetList</returns>
        public static int SelectCountForGetList(ExchangeRateDetailCriteria exchangeratedetailCriteria)
        {
            // Counts rows for the same criteria directly in the data layer, independent of sort
            // and paging, so a pager can learn the total while GetList returns one page.
            return ExchangeRateDetailDB.SelectCountForGetList(exchangeratedetailCriteria);
        }
        #endregion
		
        #region Get Item methods
        /// <summary>
        /// Gets the ExchangeRateDetail of the specified Id
        /// </summary>
		/// <returns>ExchangeRateDetail</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ExchangeRateDetail GetItem(int id)
        {
            // AuditUpdate also uses this method, to read the stored version of a row before Save
            // overwrites it.
            ExchangeRateDetail myExchangeRateDetail = ExchangeRateDetailDB.GetItem(id);
            return myExchangeRateDetail;
        }	
		
 		#endregion
        #region Save and Delete methods
        /// <summary>
		/// Saves the ExchangeRateDetail object
        /// </summary>
		/// <returns>The id of the record that was created or updated</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static int Save(ExchangeRateDetail myExchangeRateDetail)
        {
			// An entity that fails Validate causes an exception before anything is read, written
			// or audited.
			if (myExchangeRateDetail.Validate() == false)
			{
				throw new InvalidSaveOperationException("Can't save an invalid exchangeratedetail. Please make sure Validate() returns true before you call Save.");
			}
			
			// Suppress means the audit writes and the save inside this block do not enlist in any
			// ambient transaction the caller has open.
			using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Suppress))
			{
				// The update audit must run before the data-layer save, because it compares the
				// entity with the row as still stored.
				if (myExchangeRateDetail.mId != 0)
					AuditUpdate(myExchangeRateDetail);
					
				int id = ExchangeRateDetailDB.Save(myExchangeRateDetail);
				
				// This still sees the original mId, since the entity is updated only on the
				// following step; new rows get their insert audit here using the id the save
				// returned.
				if (myExchangeRateDetail.mId == 0)
					AuditInsert(myExchangeRateDetail, id);
					
				// After this assignment the entity carries its database id, so saving it again is
				// treated as an update.
				myExchangeRateDetail.mId = id;
	
				transactionScope.Complete();
				return id;
			}
        }
		
        /// <summary>
        /// Deletes a ExchangeRateDetail object
        /// </summary>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static int Delete(ExchangeRateDetail myExchangeRateDetail)
        {
			// The audit entry and the returned id depend on the data layer reporting true; a
			// return of 0 means no delete happened and nothing was audited.
			if (ExchangeRateDetailDB.Delete(myExchangeRateDetail.mId) == true)
			{
				AuditDelete(myExchangeRateDetail);
				return myExchangeRateDetail.mId;
			}
			else
				return 0;
        }
        #endregion
		
		#region Audit Methods
        // Audit Methods
        // Note: do not name parameter model to ExchangeRateDetail, instead use myExchangeRateDetail to avoid conflict with the namespace
        private static void AuditInsert(ExchangeRateDetail myExchangeRateDetail, int id)
        {
			// The insert entry uses the id returned by the save, because the entity's mId is still
			// 0 at this point. The table is identified by the enum value cast to short, and the
			// user by mUserFullName.
			AuditManager.AuditInsert(false, myExchangeRateDetail.mUserFullName, (short)enumAuditableTable.ExchangeRateDetail, id, "Insert");
        }

        private static void AuditDelete(ExchangeRateDetail myExchangeRateDetail)
        {
			// Uses the entity's mId, which is still set after the database row is removed.
			AuditManager.AuditDelete(false, myExchangeRateDetail.mUserFullName, (short)enumAuditableTable.ExchangeRateDetail, myExchangeRateDetail.mId, "Delete");
        }

        private static void AuditUpdate(ExchangeRateDetail myExchangeRateDetail)
        {
			// Reads the currently stored row; this is meaningful only because Save calls this
			// method before ExchangeRateDetailDB.Save writes the new values.
			ExchangeRateDetail myOldExchangeRateDetail = GetItem(myExchangeRateDetail.mId);
            
            // ExchangeRateDetailAudit.Audit receives the new entity and the stored one and yields
            // a collection of audit entries; a null result writes nothing.
            AuditCollection myCollection = ExchangeRateDetailAudit.Audit(myExchangeRateDetail, myOldExchangeRateDetail);
            if (myCollection != null)
            {
                foreach (CalvaLin.BusinessEntities.Audit myAudit in myCollection)
                {
                    // One AuditSave call is made for each entry in the collection.
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }
		#endregion
		
		#region Comparer
        private class ExchangeRateDetailComparer : IComparer<ExchangeRateDetail>
        {
            private string _sortColumn;
            private bool _reverse;

            /// <summary>
            /// Turns a sort expression such as "field" or "field desc" into an ordering for
            /// GetList.
            /// </summary>
            public ExchangeRateDetailComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    // Reached only if the comparer is built directly with an empty expression;
                    // GetList never passes one.
                    sortExpression = "field_name desc";
                }
                // Example: for "field DESC" the test is true, and Substring removes the last five
                // characters, the space and "desc", to leave "field".
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                {
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(ExchangeRateDetail x, ExchangeRateDetail y)
            {
                int compareResult = 0;

                // Only FIELD, matched after upper-casing, has a case, and it compares mRemarks
                // ordinally without regard to case. Every other column name leaves the result at
                // 0, so all items compare as equal.
                switch (_sortColumn.ToUpperInvariant())
                {
					case "FIELD":
						compareResult = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
						break;	
                }

                // Reversal multiplies the ascending result by -1; for example, -1 becomes 1 and 0
                // stays 0.
                int reverseModifier = 1;
                if (_reverse)
                {
                    reverseModifier = -1;
                }
                return compareResult * reverseModifier;
            }
        }
        #endregion
    }
}
