/*
 * Lists, fetches, saves and deletes purchase debit memo detail rows, and writes an audit row for
 * each change. The parameterless, sort-only, page-only and criteria-only GetList overloads all
 * call the full overload with default values. That overload loads every matching row from
 * PurchaseDebitMemoDetailDB and then applies an optional in-memory sort and an optional page. Save
 * checks Validate, audits field changes before updating an existing row, audits an insert after
 * writing a new one, and then stores the returned id on the entity. The class keeps no state
 * between calls.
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

	[DataObject]
	public static class PurchaseDebitMemoDetailManager
	{
		#region Select

		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static PurchaseDebitMemoDetailCollection GetList()
		{
			PurchaseDebitMemoDetailCriteria purchasedebitmemodetailCriteria 
			  = new PurchaseDebitMemoDetailCriteria();
		
			// The -1, -1 arguments and the empty sort expression return every row unsorted and
			// unpaged.
			return GetList(purchasedebitmemodetailCriteria, string.Empty,
			  -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseDebitMemoDetailCollection GetList(string sortExpression)
		{
			PurchaseDebitMemoDetailCriteria purchasedebitmemodetailCriteria 
			  = new PurchaseDebitMemoDetailCriteria();
		
			return GetList(purchasedebitmemodetailCriteria, sortExpression,
			  -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseDebitMemoDetailCollection GetList(
		  int startRowIndex, int maximumRows)
		{
			PurchaseDebitMemoDetailCriteria purchasedebitmemodetailCriteria 
			  = new PurchaseDebitMemoDetailCriteria();
		
			// No sort is applied, so the page is cut from database order.
			return GetList(purchasedebitmemodetailCriteria, string.Empty,
			  startRowIndex, maximumRows);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseDebitMemoDetailCollection GetList(
		  PurchaseDebitMemoDetailCriteria purchasedebitmemodetailCriteria)
		{
			return GetList(purchasedebitmemodetailCriteria, string.Empty,
			  -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseDebitMemoDetailCollection GetList(
		  PurchaseDebitMemoDetailCriteria purchasedebitmemodetailCriteria,
			string sortExpression, int startRowIndex, int maximumRows)
		{
			// The page is cut only after the full result has been loaded into memory.
			PurchaseDebitMemoDetailCollection purchasedebitmemodetailCollection
				= PurchaseDebitMemoDetailDB.GetList(purchasedebitmemodetailCriteria);

			// Sorting before paging makes each page a consecutive run of the sorted order.
			if (!string.IsNullOrEmpty(sortExpression)) 
			{
				purchasedebitmemodetailCollection.Sort(
					new PurchaseDebitMemoDetailComparer(sortExpression)
				);
			}

			// Both a non-negative start and a positive maximum are needed. For example, start 5
			// with maximum 5 returns zero-based rows 5 to 9, and a start beyond the row count
			// returns an empty collection.
			if (startRowIndex >= 0 && maximumRows > 0) 
			{	
				var rtn = purchasedebitmemodetailCollection.Skip(startRowIndex).
						  Take(maximumRows).ToList();

				return new PurchaseDebitMemoDetailCollection(rtn);
			}
			else
				return purchasedebitmemodetailCollection;
		}

		/// <summary>
		/// The count comes from the database using the same criteria and ignores sorting and
		/// paging.
		/// </summary>
		public static int SelectCountForGetList(
		  PurchaseDebitMemoDetailCriteria purchasedebitmemodetailCriteria)
		{
			return PurchaseDebitMemoDetailDB.SelectCountForGetList(
			  purchasedebitmemodetailCriteria
			);
		}

		#region IComparer

		/// <summary>
		/// Splits a sort expression into a column name and a descending flag once, at construction.
		/// </summary>
		private class PurchaseDebitMemoDetailComparer
		  : System.Collections.Generic.IComparer<PurchaseDebitMemoDetail>
		{
			string _sortColumn;
			bool _reverse;

			public PurchaseDebitMemoDetailComparer(string sortExpression)
			{
				if (string.IsNullOrEmpty(sortExpression)) 
				{
					// This fallback is reached only for an empty expression, which GetList never
					// passes.
					sortExpression = "field_name desc";
				}
				_reverse = sortExpression.ToUpperInvariant().EndsWith(
				  " desc", StringComparison.OrdinalIgnoreCase
				);

				if (_reverse) 
				{
					// Cuts off the trailing " desc", which is five characters; for example, "field
					// desc" becomes "field".
					_sortColumn = sortExpression.Substring(
						0, sortExpression.Length - 5
					);
				
				}
				else
				{
					_sortColumn = sortExpression;
				}
			}
		
			public int Compare(PurchaseDebitMemoDetail x,
				PurchaseDebitMemoDetail y)
			{
				int result = 0;

				// Only FIELD, in any case, compares mRemarks, using ordinal comparison that
				// ignores case. Every other name leaves result at 0, so those rows compare equal.
				switch (_sortColumn.ToUpperInvariant()) 
				{
					case "FIELD":
						result = string.Compare(x.mRemarks, 
							y.mRemarks,
							StringComparison.OrdinalIgnoreCase);
 						break;
				}

				// A descending sort negates the result; for example, -2 becomes 2.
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
		public static PurchaseDebitMemoDetail GetItem(int id)
		{
			return PurchaseDebitMemoDetailDB.GetItem(id);
		}

		#endregion
	
		#region Insert & Update

		[DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(PurchaseDebitMemoDetail myPurchaseDebitMemoDetail)
		{
            // Validation failure throws before anything is audited or written.
            if (!myPurchaseDebitMemoDetail.Validate())
            {
                throw new InvalidSaveOperationException(
                  "Can't save an invalid purchasedebitmemodetail. Please make sure " +
                  "Validate() returns true before you call Save."
                );
            }
            // Suppress keeps these writes out of any ambient transaction, so audit rows already
            // written stay in place if the save throws.
            using (TransactionScope ts = new TransactionScope(
			  TransactionScopeOption.Suppress))
			{
                // The update audit must run before the save, because it reads the stored row to
                // find the changed fields.
                if (myPurchaseDebitMemoDetail.mId != 0) 
					AuditUpdate(myPurchaseDebitMemoDetail);

                int _ID = PurchaseDebitMemoDetailDB.Save(myPurchaseDebitMemoDetail);
			
				// mId has not been overwritten yet, so 0 still identifies a new row; the insert
				// audit needs the id that came back from the save.
				if (myPurchaseDebitMemoDetail.mId == 0) 
					AuditInsert(myPurchaseDebitMemoDetail, _ID);

				// The new id is assigned last so the new-row check above still sees the caller's
				// original value.
				myPurchaseDebitMemoDetail.mId = _ID;

				ts.Complete();

				return _ID;
			}
		}

        #endregion

        #region Delete
		
		[DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(PurchaseDebitMemoDetail myPurchaseDebitMemoDetail)
		{
            // The audit is written only for a confirmed delete; the method returns the id, or 0
            // when no row was deleted.
            if (PurchaseDebitMemoDetailDB.Delete(myPurchaseDebitMemoDetail.mId))
			{
                AuditDelete(myPurchaseDebitMemoDetail);

				return myPurchaseDebitMemoDetail.mId;
			}
			else

				return 0;
		}

		#endregion

		#region AuditTrail

		/// <summary>
		/// Saves a single audit row holding the user, the debit memo detail table, the new id and
		/// the insert action.
		/// </summary>
		private static void AuditInsert(
                PurchaseDebitMemoDetail myPurchaseDebitMemoDetail,
				int id)
		{
			Audit auditCollection = new Audit();
            auditCollection.mUserId = myPurchaseDebitMemoDetail.mUserId;
			auditCollection.mTableId = (short)TableManager.PurchaseDebitMemoDetail;
			auditCollection.mRowId = id;
			auditCollection.mActionId = (Byte)ActionManager.INSERT;

			AuditDB.Save(auditCollection);
		}

		/// <summary>
		/// Same shape as AuditInsert, but it uses the entity's existing id and the delete action.
		/// </summary>
		private static void AuditDelete(PurchaseDebitMemoDetail myPurchaseDebitMemoDetail)
		{
			Audit auditCollection = new Audit();
            auditCollection.mUserId = myPurchaseDebitMemoDetail.mUserId;
			auditCollection.mTableId = (short)TableManager.PurchaseDebitMemoDetail;
            auditCollection.mRowId = myPurchaseDebitMemoDetail.mId;
			auditCollection.mActionId = (Byte)ActionManager.DELETE;

			AuditDB.Save(auditCollection);
		}

		private static void AuditUpdate(
                PurchaseDebitMemoDetail myPurchaseDebitMemoDetail)
		{
            // Loads the stored version so it can be compared with the incoming values before they
            // overwrite it.
            PurchaseDebitMemoDetail originalPurchaseDebitMemoDetailObj = GetItem(
                myPurchaseDebitMemoDetail.mId
            );
			
			AuditCollection auditCollection = PurchaseDebitMemoDetailAudit.Audit(
                myPurchaseDebitMemoDetail, 
				originalPurchaseDebitMemoDetailObj);
			
			// A null collection means no audit entries; otherwise each entry is saved separately.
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
