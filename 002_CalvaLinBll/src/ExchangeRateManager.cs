/*
 * Supplies static list, item, save and delete operations for ExchangeRate records on top of
 * ExchangeRateDB. Every list overload ends in the four-argument GetList, which fetches matching
 * rows from the data layer and then sorts and pages them in memory. Save requires a valid entity.
 * For existing rows it audits field changes against the stored copy before writing, and for new
 * rows it audits the insert after writing. Insert and delete audit entries are built here and
 * saved with AuditDB, while update entries go through AuditManager.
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
    /// This is Business Logic for promotion.ExchangeRate
    /// </summary>
	[System.ComponentModel.DataObject]
    public static class ExchangeRateManager
    {
		#region Get List methods
        /// <summary>
        /// Gets the list of all ExchangeRateCollection
        /// </summary>
		/// <returns>ExchangeRateCollection</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static ExchangeRateCollection GetList()
        {
            // A default criteria object is passed, so the rows returned are whatever the data
            // layer selects for those defaults, unsorted and unpaged.
            ExchangeRateCriteria exchangerateCriteria = new ExchangeRateCriteria();
            return GetList(exchangerateCriteria, string.Empty, -1, -1);
        }
		
		/// <summary>
        /// Gets the list of all ExchangeRateCollection
        /// </summary>
		/// <returns>ExchangeRateCollection</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ExchangeRateCollection GetList(string sortExpression)
        {
            ExchangeRateCriteria exchangerateCriteria = new ExchangeRateCriteria();
            return GetList(exchangerateCriteria, sortExpression, -1, -1);
        }
		
		/// <summary>
        /// Gets the list of all ExchangeRateCollection
        /// </summary>
		/// <returns>ExchangeRateCollection</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ExchangeRateCollection GetList(int startRowIndex, int maximumRows)
        {
            ExchangeRateCriteria exchangerateCriteria = new ExchangeRateCriteria();
            // Paging without a sort cuts the window from the rows in the order the data layer
            // produced them.
            return GetList(exchangerateCriteria, string.Empty, startRowIndex, maximumRows);
        }
		
		/// <summary>
        /// Gets the list of all ExchangeRate
        /// </summary>
		/// <returns>ExchangeRateCollection</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ExchangeRateCollection GetList(ExchangeRateCriteria exchangerateCriteria)
        {
            return GetList(exchangerateCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Gets the list of all ExchangeRateCollection
        /// </summary>
		/// <returns>ExchangeRateCollection</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ExchangeRateCollection GetList(ExchangeRateCriteria exchangerateCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The database applies only the criteria; the sort and page steps that follow work on
            // the complete result held in memory.
            ExchangeRateCollection myExchangeRateCollection = ExchangeRateDB.GetList(exchangerateCriteria);
            if ((string.IsNullOrEmpty(sortExpression) == false))
            {
                myExchangeRateCollection.Sort(new ExchangeRateComparer(sortExpression));
            }
           // Example: startRowIndex 10 and maximumRows 5 skip 10 items and return the next 5. A
           // negative start, including the -1 used by the shorter overloads, or a maximumRows of 0
           // or less returns everything.
           if ((startRowIndex >= 0) && (maximumRows > 0))
            {
                return new ExchangeRateCollection((myExchangeRateCollection.Skip(startRowIndex).Take(maximumRows)).ToList());
           }
            else
           {
                // The collection from the data layer is returned itself, not a new copy.
                return myExchangeRateCollection;
            }
        }

        /// <summary>
        /// Gets the SelectCountForGetList for ExchangeRateCollection
        /// </summary>
        /// <returns>SelectCountForGetList</returns>
        public static int SelectCountForGetList(ExchangeRateCriteria exchangerateCriteria)
        {
            // The total comes from the data layer for the same criteria, unaffected by sorting or
            // paging, so it can accompany a paged GetList call.
            return ExchangeRateDB.SelectCountForGetList(exchangerateCriteria);
        }
        #endregion
		
        #region Get Item methods
        /// <summary>
        /// Gets the ExchangeRate of the specified Id
        /// </summary>
		/// <returns>ExchangeRate</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ExchangeRate GetItem(int id)
        {
            // AuditUpdate relies on this method to fetch the stored row before it is overwritten.
            ExchangeRate myExchangeRate = ExchangeRateDB.GetItem(id);
            return myExchangeRate;
        }	
		
 		#endregion
        #region Save and Delete methods
        /// <summary>
		/// Saves the ExchangeRate object
        /// </summary>
		/// <returns>The id of the record that was created or updated</returns>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static int Save(ExchangeRate myExchangeRate)
        {
			// A failed Validate stops the save with an exception before any database or audit work
			// starts.
			if (myExchangeRate.Validate() == false)
			{
				throw new InvalidSaveOperationException("Can't save an invalid exchangerate. Please make sure Validate() returns true before you call Save.");
			}
			
			// Inside a Suppress scope there is no ambient transaction, so these writes do not join
			// a transaction the caller may have open.
			using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Suppress))
			{
				// Existing rows, meaning a nonzero mId, are audited before the save, while their
				// old values can still be read.
				if (myExchangeRate.mId != 0)
					AuditUpdate(myExchangeRate);
					
				int id = ExchangeRateDB.Save(myExchangeRate);
				
				// The check relies on mId not yet being overwritten; the insert audit needs the id
				// returned by the save because the entity has none yet.
				if (myExchangeRate.mId == 0)
					AuditInsert(myExchangeRate, id);
					
				// Stores the database id on the entity, so a later Save of the same object follows
				// the update path.
				myExchangeRate.mId = id;
	
				transactionScope.Complete();
				return id;
			}
        }
		
        /// <summary>
        /// Deletes a ExchangeRate object
        /// </summary>
		[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static int Delete(ExchangeRate myExchangeRate)
        {
			// Success is decided by the data layer's boolean. Only then is the delete audited and
			// mId returned; otherwise the result is 0.
			if (ExchangeRateDB.Delete(myExchangeRate.mId) == true)
			{
				AuditDelete(myExchangeRate);
				return myExchangeRate.mId;
			}
			else
				return 0;
        }
        #endregion
		
		#region Audit Methods
        // Audit Methods
        // Note: do not name parameter model to ExchangeRate, instead use myExchangeRate to avoid conflict with the namespace
        private static void AuditInsert(ExchangeRate myExchangeRate, int id)
        {
			// Builds the audit entry directly rather than through AuditManager, identifying the
			// user by mUserId, the table by the enum cast to short, and the action by the enum
			// cast to byte.
			CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
			myAudit.mUserId = myExchangeRate.mUserId;
			myAudit.mTableId = (short)enumAuditableTable.ExchangeRate;
			// Uses the id from the save, since the entity's mId is still 0 when this runs.
			myAudit.mRowId = id;
			myAudit.mActionId = (byte)enumAuditAction.Insert;
			AuditDB.Save(myAudit);
        }

        private static void AuditDelete(ExchangeRate myExchangeRate)
        {
			CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
			myAudit.mUserId = myExchangeRate.mUserId;
			myAudit.mTableId = (short)enumAuditableTable.ExchangeRate;
			// The deleted row is identified by the entity's mId, which is still set after the
			// database delete.
			myAudit.mRowId = myExchangeRate.mId;
			myAudit.mActionId = (byte)enumAuditAction.Delete;
			AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(ExchangeRate myExchangeRate)
        {
			// Loads the row as it stands before the save; Save calls this method ahead of
			// ExchangeRateDB.Save for exactly that reason.
			ExchangeRate myOldExchangeRate = GetItem(myExchangeRate.mId);
            
            // ExchangeRateAudit.Audit compares the new entity with the stored one and returns
            // audit entries, or null when nothing is to be written.
            AuditCollection myCollection = ExchangeRateAudit.Audit(myExchangeRate, myOldExchangeRate);
            if (myCollection != null)
            {
                foreach (CalvaLin.BusinessEntities.Audit myAudit in myCollection)
                {
                    // Each entry is passed to AuditManager.AuditSave in turn.
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }
		#endregion
		
		#region Comparer
        private class ExchangeRateComparer : IComparer<ExchangeRate>
        {
            private string _sortColumn;
            private bool _reverse;

            /// <summary>
            /// Parses "column" or "column desc" into a column name and a direction flag used by
            /// Compare.
            /// </summary>
            public ExchangeRateComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // Example: "field desc" ends with " desc", so _reverse is true, and Substring
                // strips the last five characters to give "field".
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

            public int Compare(ExchangeRate x, ExchangeRate y)
            {
                int compareResult = 0;

                // FIELD, in any case, is the only recognised column and compares mRemarks
                // ordinally while ignoring case. For any other name the result stays 0, so no two
                // items are ordered against each other.
                switch (_sortColumn.ToUpperInvariant())
                {
					case "FIELD":
						compareResult = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
						break;	
                }

                // Descending order negates the ascending result, turning 1 into -1 and leaving 0
                // as 0.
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
