/*
 * Lists, fetches, saves and deletes purchase credit memo detail rows, and records an audit trail
 * for each write. Every GetList overload ends in the five-argument one. It loads all matching rows
 * through PurchaseCreditMemoDetailDB, may sort them in memory with the nested comparer, and may
 * then cut out one page. Save validates first. It records a field-level change audit before
 * writing an existing row, or an insert audit after writing a new one, and then stores the
 * returned id on the entity. The class has no static fields, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Transactions;
using CalvaLin.BusinessEntities;
using CalvaLin.Audit;
using System.ComponentModel;
using System.Linq;
using CalvaLin.Dal;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
	using Audit = CalvaLin.BusinessEntities.Audit;

	#region DataObject

	/// <summary>
	/// DataObject and DataObjectMethod let design-time data source tools list these methods; a true
	/// flag marks the default method for that operation.
	/// </summary>
	[DataObject]
	
	public static class PurchaseCreditMemoDetailManager
	{
	
		#region Select

		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static PurchaseCreditMemoDetailCollection GetList()
		{
			PurchaseCreditMemoDetailCriteria purchasecreditmemodetailCriteria 
			  = new PurchaseCreditMemoDetailCriteria();
		
			// Passing -1, -1 turns off paging and the empty sort expression skips sorting, so the
			// full collection comes back in database order.
			return GetList(purchasecreditmemodetailCriteria, string.Empty,
			  -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseCreditMemoDetailCollection GetList(string sortExpression)
		{
			PurchaseCreditMemoDetailCriteria purchasecreditmemodetailCriteria 
			  = new PurchaseCreditMemoDetailCriteria();
		
			return GetList(purchasecreditmemodetailCriteria, sortExpression,
			  -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseCreditMemoDetailCollection GetList(
		  int startRowIndex, int maximumRows)
		{
			PurchaseCreditMemoDetailCriteria purchasecreditmemodetailCriteria 
			  = new PurchaseCreditMemoDetailCriteria();
		
			// No sort expression is given, so the page is cut from rows in database order.
			return GetList(purchasecreditmemodetailCriteria, string.Empty,
			  startRowIndex, maximumRows);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseCreditMemoDetailCollection GetList(
		  PurchaseCreditMemoDetailCriteria purchasecreditmemodetailCriteria)
		{
			return GetList(purchasecreditmemodetailCriteria, string.Empty,
			  -1, -1);
		}

	
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseCreditMemoDetailCollection GetList(
		  PurchaseCreditMemoDetailCriteria purchasecreditmemodetailCriteria,
			string sortExpression, int startRowIndex, int maximumRows)
		{
            // Every matching row is loaded before sorting and paging, so a small page still costs
            // a full fetch.
            PurchaseCreditMemoDetailCollection purchasecreditmemodetailCollection
				= PurchaseCreditMemoDetailDB.GetList(purchasecreditmemodetailCriteria);

			// Sorting comes before paging, so a page holds consecutive rows of the sorted order.
			if (!string.IsNullOrEmpty(sortExpression)) 
			{
				purchasecreditmemodetailCollection.Sort(
					new PurchaseCreditMemoDetailComparer(sortExpression)
				);
			}

			// Paging needs both a non-negative start and a positive maximum. For example, start 20
			// with maximum 10 returns zero-based rows 20 to 29, a start past the end returns an
			// empty collection, and -1 returns everything.
			if (startRowIndex >= 0 && maximumRows > 0) 
			{	
				var rtn = purchasecreditmemodetailCollection.Skip(startRowIndex).
						  Take(maximumRows).ToList();

				return new PurchaseCreditMemoDetailCollection(rtn);
			}
			else
				return purchasecreditmemodetailCollection;
		}

		/// <summary>
		/// Counts in the database with the same criteria, so sorting and paging have no effect on
		/// the count a pager receives.
		/// </summary>
		public static int SelectCountForGetList(
		  PurchaseCreditMemoDetailCriteria purchasecreditmemodetailCriteria)
		{
			return PurchaseCreditMemoDetailDB.SelectCountForGetList(
			  purchasecreditmemodetailCriteria
			);
		}

		#region IComparer

		/// <summary>
		/// Parses a sort expression such as "Field" or "Field desc" once in the constructor;
		/// Compare then reuses the parsed column and direction on every call.
		/// </summary>
		private class PurchaseCreditMemoDetailComparer
		  : System.Collections.Generic.IComparer<PurchaseCreditMemoDetail>
		{
			string _sortColumn;
			bool _reverse;

			public PurchaseCreditMemoDetailComparer(string sortExpression)
			{
				if (string.IsNullOrEmpty(sortExpression)) 
				{
					// The fallback applies only to an empty expression, and GetList creates a
					// comparer only for a non-empty one.
					sortExpression = "field_name desc";
				}
				// The match ignores case, so "Field DESC" also sorts descending.
				_reverse = sortExpression.ToUpperInvariant().EndsWith(
				  " desc", StringComparison.OrdinalIgnoreCase
				);

				if (_reverse) 
				{
					// Strips the five characters of " desc"; for example, "Field desc" (10
					// characters) becomes "Field".
					_sortColumn = sortExpression.Substring(
						0, sortExpression.Length - 5
					);
				
				}
				else
				{
					_sortColumn = sortExpression;
				}
			}
		
			public int Compare(PurchaseCreditMemoDetail x,
				PurchaseCreditMemoDetail y)
			{
				int result = 0;

				// Only the name FIELD, in any case, is recognised; it compares mRemarks ordinally
				// while ignoring case. Any other name leaves result at 0, so every pair compares
				// equal.
				switch (_sortColumn.ToUpperInvariant()) 
				{
					case "FIELD":
						result = string.Compare(x.mRemarks, 
							y.mRemarks,
							StringComparison.OrdinalIgnoreCase);
 						break;
				}

				// For a descending sort the sign is flipped; a comparison result of 3 becomes -3.
				int multiplier = 1;

				if (_reverse) 
				{
					multiplier = -1;
				}

				return result * multiplier;
			}
		}
		#endregion

		#endregion
	
		#region GetItem
		
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseCreditMemoDetail GetItem(int id)
		{
			return PurchaseCreditMemoDetailDB.GetItem(id);
		}

		#endregion
	
		#region Insert & Update

		[DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(PurchaseCreditMemoDetail myPurchaseCreditMemoDetail)
		{
            // An invalid entity throws before any audit or database write happens.
            if (!myPurchaseCreditMemoDetail.Validate())
            {
                throw new InvalidSaveOperationException(
                  "Can't save an invalid purchasedebitmemodetail. Please make sure " +
                  "Validate() returns true before you call Save."
                );
            }
            // Suppress runs the body outside any ambient transaction, so these writes do not join
            // a caller's transaction and are not undone together if a later step throws.
            using (TransactionScope ts = new TransactionScope(
			  TransactionScopeOption.Suppress))
			{
                // The update audit runs before the save because it reloads the stored row to
                // compare against; after the save, the stored row would already hold the new
                // values.
                if (myPurchaseCreditMemoDetail.mId != 0) 
					AuditUpdate(myPurchaseCreditMemoDetail);

                int _ID = PurchaseCreditMemoDetailDB.Save(myPurchaseCreditMemoDetail);
			
				// mId still holds the caller's value here, so 0 still marks a new row, and the
				// insert audit can use the id the save returned.
				if (myPurchaseCreditMemoDetail.mId == 0) 
					AuditInsert(myPurchaseCreditMemoDetail, _ID);

				// The id is written back only after both checks; assigning it earlier would hide
				// that the row was new.
				myPurchaseCreditMemoDetail.mId = _ID;

				ts.Complete();

				return _ID;
			}
		}

        #endregion

        #region Delete
		
		[DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(PurchaseCreditMemoDetail myPurchaseCreditMemoDetail)
		{
            // The delete audit is written only when the database reports a removal. The method
            // returns the deleted id, or 0 if nothing was removed.
            if (PurchaseCreditMemoDetailDB.Delete(myPurchaseCreditMemoDetail.mId))
			{
                AuditDelete(myPurchaseCreditMemoDetail);

				return myPurchaseCreditMemoDetail.mId;
			}
			else

				return 0;
		}

		#endregion

		#region AuditTrail

		/// <summary>
		/// Writes a single audit row holding the user, this entity's table, the new row id and the
		/// insert action.
		/// </summary>
		private static void AuditInsert(
                PurchaseCreditMemoDetail myPurchaseCreditMemoDetail,
				int id)
		{
			Audit auditCollection = new Audit();
            auditCollection.mUserId = myPurchaseCreditMemoDetail.mUserId;
			auditCollection.mTableId = (short)TableManager.PurchaseCreditMemoDetail;
			auditCollection.mRowId = id;
			auditCollection.mActionId = (Byte)ActionManager.INSERT;

			AuditDB.Save(auditCollection);
		}

		/// <summary>
		/// Same shape as AuditInsert, but it uses the entity's own id and the delete action.
		/// </summary>
		private static void AuditDelete(PurchaseCreditMemoDetail myPurchaseCreditMemoDetail)
		{
			Audit auditCollection = new Audit();
            auditCollection.mUserId = myPurchaseCreditMemoDetail.mUserId;
			auditCollection.mTableId = (short)TableManager.PurchaseCreditMemoDetail;
            auditCollection.mRowId = myPurchaseCreditMemoDetail.mId;
			auditCollection.mActionId = (Byte)ActionManager.DELETE;

			AuditDB.Save(auditCollection);
		}

		private static void AuditUpdate(
                PurchaseCreditMemoDetail myPurchaseCreditMemoDetail)
		{
            // Reads the currently stored version so it can be compared with the incoming values.
            PurchaseCreditMemoDetail originalPurchaseCreditMemoDetailObj = GetItem(
                myPurchaseCreditMemoDetail.mId
            );
			
			AuditCollection auditCollection = PurchaseCreditMemoDetailAudit.Audit(
                myPurchaseCreditMemoDetail, 
				originalPurchaseCreditMemoDetailObj);
			
			// A null result means there is nothing to record; otherwise each entry is stored
			// separately.
			if (auditCollection != null)
			{
				// Save in database the audit values
				foreach (Audit a in auditCollection)
					AuditManager.AuditSave(false, a);
			}
		}

		#endregion

		#endregion
	}
}
