/*
 * Serves quotations to data-bound UI through static list, count, fetch, save and delete operations
 * that hand storage to QuotationDB and audit each change. The GetList overloads all reach one
 * method that loads every matching row, optionally sorts it with the nested comparer and pages it
 * in memory. Save validates, audits an update against the stored row before overwriting it, writes
 * the header, saves and removes detail rows under the returned id, and records an insert audit for
 * new quotations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.ComponentModel;
using System.Collections;
using System.Transactions;
using System.Data.SqlClient;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.Audit;
using Vellaza.Qasa.BusinessEntities;
using Vellaza.Qasa.Utilities;
using Vellaza.Qasa.Bll;

namespace CalvaLin.Bll
{
	using Audit = CalvaLin.BusinessEntities.Audit;

	/// <summary>
	/// Business Logic Layer Class for Quotation
	/// </summary>
	[DataObject]
	public static class QuotationManager
	{

		/// <summary>
		/// Default select method for data sources; an empty criteria object, empty sort and -1 row
		/// values return every quotation unsorted and unpaged.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static QuotationCollection GetList()
		{
			QuotationCriteria quotationCriteria = new QuotationCriteria();
			return GetList(quotationCriteria, string.Empty, -1, -1);
		}
		
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static QuotationCollection GetList(string sortExpression)
		{
			QuotationCriteria quotationCriteria = new QuotationCriteria();
			return GetList(quotationCriteria, sortExpression, -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static QuotationCollection GetList(int startRowIndex, int maximumRows)
		{
			QuotationCriteria quotationCriteria = new QuotationCriteria();
			return GetList(quotationCriteria, string.Empty, startRowIndex, maximumRows);
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static QuotationCollection GetList(QuotationCriteria quotationCriteria)
		{
			return GetList(quotationCriteria, string.Empty, -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static QuotationCollection GetList(QuotationCriteria quotationCriteria, string sortExpression, int startRowIndex, int maximumRows)
		{
			// The full matching set is loaded before any sort or page window is applied.
			QuotationCollection quotationCollection = QuotationDB.GetList(quotationCriteria);
			if (!string.IsNullOrEmpty(sortExpression))
			{
				quotationCollection.Sort(new QuotationComparer(sortExpression));
			}
			
			// Paging needs both a non-negative start and a positive size; start 0 with size 25
			// returns the first 25 items, while -1 returns everything.
			if (startRowIndex >= 0 && maximumRows > 0)
			{
				return new QuotationCollection(quotationCollection.Skip(startRowIndex).Take(maximumRows).ToList());
			}
			else return quotationCollection;
		}


		/// <summary>
		/// Counts matching rows in the database, independent of GetList's in-memory page window.
		/// </summary>
		public static int SelectCountForGetList(QuotationCriteria quotationCriteria)
		{
			return QuotationDB.SelectCountForGetList(quotationCriteria);
		}


		[DataObjectMethod(DataObjectMethodType.Select)]
		public static Quotation GetItem(int id)
		{
            Quotation quotation = QuotationDB.GetItem(id);
			return quotation;
		}
		

		[DataObjectMethod(DataObjectMethodType.Update, true)]
		public static int Save(Quotation myQuotation)
		{
			// Save refuses an entity whose Validate returns false by throwing before any write.
			if (!myQuotation.Validate())
			{
				throw new InvalidSaveOperationException("Can't save an invalid quotation. Please make sure Validate() returns true before you call Save.");
			}

			// Suppress keeps these calls out of any ambient transaction, so the header, detail and
			// audit writes each commit separately.
			using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
			{
                // The update audit must precede QuotationDB.Save, since AuditUpdate reads the
                // stored row as the old image and would see the new values afterwards.
                if (myQuotation.mId != 0) AuditUpdate(myQuotation);
                int result = QuotationDB.Save(myQuotation);
                
                // Every detail row takes the header id from result, which covers new quotations
                // whose id the save has just produced, plus the header's user id.
                if (myQuotation.mQuotationDetailCollection != null)
                {
                    foreach (QuotationDetail myQuotationDetail in myQuotation.mQuotationDetailCollection)
                    {
                        myQuotationDetail.mQuotationId = result;
                        myQuotationDetail.mUserId = myQuotation.mUserId;
                        QuotationDetailManager.Save(myQuotationDetail);
                    }
                }

                // Removed detail rows are deleted with the header's user id; a null list is
                // skipped.
                if (myQuotation.mDeletedQuotationDetailCollection != null)
                {
                    foreach (QuotationDetail myQuotationDetail in myQuotation.mDeletedQuotationDetailCollection)
                    {
                        myQuotationDetail.mUserId = myQuotation.mUserId;
                        QuotationDetailManager.Delete(myQuotationDetail);
                    }
                }

                // mId is still the caller's value here, so only new quotations get an insert
                // entry, keyed by result.
                if (myQuotation.mId == 0) AuditInsert(myQuotation, result);

				// Assigned last so the two mId checks above see the original value.
				myQuotation.mId = result;
                scope.Complete();
				return result;    
			}
		}

		/// <summary>
		/// Returns the quotation id when QuotationDB.Delete succeeds, otherwise 0, and audits only
		/// on success.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(Quotation myQuotation)
		{
            if (QuotationDB.Delete(myQuotation.mId))
            {
                AuditDelete(myQuotation);
                return myQuotation.mId;
            }
            else return 0;
		}
        
        
        /// <summary>
        /// Splits a sort expression into a column and a direction flag.
        /// </summary>
        private class QuotationComparer : IComparer<Quotation>
        {
            private string _sortColumn;
            private bool _reverse;
            public QuotationComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // "Total DESC" or "Total desc" sets _reverse and loses its five-character " desc"
                // suffix, leaving "Total"; without the suffix the whole string is the column.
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

			public int Compare(Quotation x, Quotation y)
            {
                int result = 0;
                int reverseMultiplier = 1;
                if (_reverse)
                {
                    reverseMultiplier = -1;
                }

                return result * reverseMultiplier;
            }
        }

        /// <summary>
        /// Uses the id passed in rather than mId, which is still 0 for a new quotation when Save
        /// calls this.
        /// </summary>
        private static void AuditInsert(Quotation myQuotation, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myQuotation.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Quotation;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Logs the deletion against the quotation's existing id and user through AuditDB directly.
        /// </summary>
        private static void AuditDelete(Quotation myQuotation)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myQuotation.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Quotation;
            myAudit.mRowId = myQuotation.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Compares the incoming quotation with the stored one and saves each resulting entry
        /// through AuditManager; a null collection saves nothing.
        /// </summary>
        private static void AuditUpdate(Quotation myQuotation)
        {
            Quotation myQuotationOld = GetItem(myQuotation.mId);
            AuditCollection myAuditCollection = QuotationAudit.Audit(myQuotation, myQuotationOld);
            if (myAuditCollection != null)
            {
                foreach (Audit myAudit in myAuditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }
    }
}
