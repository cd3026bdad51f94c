/*
 * Lists, fetches, saves and deletes purchase credit memo headers, along with their attached files,
 * audit rows and user notifications. All GetList overloads funnel into the five-argument one,
 * which loads matching rows through PurchaseCreditMemoDB and then sorts and pages them in memory.
 * Save validates first and audits changes to an existing memo before writing. After the write it
 * saves or removes attached files under the returned id. For a new memo it then audits the insert,
 * reloads the memo to read its number, and posts a "posted" notification. Delete audits only when
 * the database reports a removal.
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
using Vellaza.Qasa.BusinessEntities;
using Vellaza.Qasa.Bll;
using Vellaza.Qasa.Utilities;


namespace CalvaLin.Bll
{
	using Audit = CalvaLin.BusinessEntities.Audit;

	#region DataObject

	[DataObject]
	
	public static class PurchaseCreditMemoManager
	{
	
		#region Select

		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static PurchaseCreditMemoCollection GetList()
		{
			PurchaseCreditMemoCriteria purchasecreditmemoCriteria 
			  = new PurchaseCreditMemoCriteria();
		
			// Passing -1, -1 turns off paging and the empty expression skips sorting, so the whole
			// collection comes back.
			return GetList(purchasecreditmemoCriteria, string.Empty,
			  -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseCreditMemoCollection GetList(string sortExpression)
		{
			PurchaseCreditMemoCriteria purchasecreditmemoCriteria 
			  = new PurchaseCreditMemoCriteria();
		
			return GetList(purchasecreditmemoCriteria, sortExpression,
			  -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseCreditMemoCollection GetList(
		  int startRowIndex, int maximumRows)
		{
			PurchaseCreditMemoCriteria purchasecreditmemoCriteria 
			  = new PurchaseCreditMemoCriteria();
		
			// No sort expression is given, so the page is cut from rows in database order.
			return GetList(purchasecreditmemoCriteria, string.Empty,
			  startRowIndex, maximumRows);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseCreditMemoCollection GetList(
		  PurchaseCreditMemoCriteria purchasecreditmemoCriteria)
		{
			return GetList(purchasecreditmemoCriteria, string.Empty,
			  -1, -1);
		}

	
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseCreditMemoCollection GetList(
		  PurchaseCreditMemoCriteria purchasecreditmemoCriteria,
		  string sortExpression, int startRowIndex, int maximumRows)
		{
			// All matching rows are fetched before sorting and paging, so a small page still costs
			// the full query.
			PurchaseCreditMemoCollection purchasecreditmemoCollection
				= PurchaseCreditMemoDB.GetList(purchasecreditmemoCriteria);

			// Sorting runs before paging, so a page is a consecutive run of the sorted order.
			if (!string.IsNullOrEmpty(sortExpression)) 
			{
				purchasecreditmemoCollection.Sort(
					new PurchaseCreditMemoComparer(sortExpression)
				);
			}

			// Paging needs a non-negative start and a positive maximum. For example, start 0 with
			// maximum 25 returns the first 25 rows, while -1 returns everything.
			if (startRowIndex >= 0 && maximumRows > 0) 
			{	
				var rtn = purchasecreditmemoCollection.Skip(startRowIndex).
						  Take(maximumRows).ToList();

				return new PurchaseCreditMemoCollection(rtn);
			}
			else
				return purchasecreditmemoCollection;
		}

		/// <summary>
		/// Counts in the database with the same criteria, so sorting and paging have no effect on
		/// the count.
		/// </summary>
		public static int SelectCountForGetList(
		  PurchaseCreditMemoCriteria purchasecreditmemoCriteria)
		{
			return PurchaseCreditMemoDB.SelectCountForGetList(
			  purchasecreditmemoCriteria
			);
		}

		#region IComparer

		/// <summary>
		/// Parses a sort expression of the form "Column" or "Column desc" once; Compare then reuses
		/// the parsed result.
		/// </summary>
		private class PurchaseCreditMemoComparer
		  : System.Collections.Generic.IComparer<PurchaseCreditMemo>
		{
			string _sortColumn;
			bool _reverse;

			public PurchaseCreditMemoComparer(string sortExpression)
			{
				if (string.IsNullOrEmpty(sortExpression)) 
				{
					sortExpression = "field_name desc";
				}
				// The test ignores case, so " DESC" also marks a descending sort.
				_reverse = sortExpression.ToUpperInvariant().EndsWith(
                  " desc", StringComparison.OrdinalIgnoreCase);

                // Removes the five characters of " desc"; for example, "Date desc" becomes "Date".
                _sortColumn = _reverse
                    ? sortExpression.Substring(
							0, sortExpression.Length - 5
					)
					: sortExpression;

			}
		
			public int Compare(PurchaseCreditMemo x, PurchaseCreditMemo y)
			{
				int result = 0;

				// The switch has no cases, so no column name is matched and Compare returns 0 for
				// every pair whatever the direction.
				switch (_sortColumn.ToLowerInvariant()) 
				{
				}				

				int multiplier = _reverse ? -1 : 1;

 				return result * multiplier;
			}
		}
		#endregion

		#endregion
	
		#region GetItem
		
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static PurchaseCreditMemo GetItem(int id)
		{
            PurchaseCreditMemo purchasecreditmemo=PurchaseCreditMemoDB.GetItem(id);
		
				return purchasecreditmemo;
		}

		#endregion
	
		#region Insert & Update

		[DataObjectMethod(DataObjectMethodType.Update, true)]
		public static int Save(PurchaseCreditMemo myPurchaseCreditMemo)
		{
			// Validation failure throws before any notification, audit or write.
			if (!myPurchaseCreditMemo.Validate()) 
			{
				throw new InvalidSaveOperationException(
				  "Can't save an invalid purchasecreditmemo. Please make sure " + 
				  "Validate() returns true before you call Save.");
			}

			// Suppress takes the body out of any ambient transaction, so the memo, file, audit and
			// notification writes are not rolled back together if one of them throws.
			using (TransactionScope ts = new TransactionScope(
				TransactionScopeOption.Suppress)) 
			{
				// For an existing memo, the change message and the field-level audit both run
				// before the save; the audit must read the stored row while it still holds the old
				// values.
				if (myPurchaseCreditMemo.mId != 0)
                {
                    MessageUtil.TransactChanged(myPurchaseCreditMemo.mNumber);
					AuditUpdate(myPurchaseCreditMemo);
                }

                // The returned id is used below both for linking attached files and for the
                // new-memo steps.
                int ID = PurchaseCreditMemoDB.Save(myPurchaseCreditMemo);

                if (myPurchaseCreditMemo.mAttachedFilesCollection != null)
                {
                    // Each attached file is pointed at the saved memo's id before it is saved, so
                    // files added to a new memo link to the row that was just created.
                    foreach (AttachedFiles attachedfiles in myPurchaseCreditMemo.mAttachedFilesCollection)
                    {
                        attachedfiles.mRowId = ID;
                        AttachedFilesManager.Save(attachedfiles);
                    }
                }

                if (myPurchaseCreditMemo.mDeletedAttachedFilesCollection != null)
                {
                    // Files the caller marked as removed are deleted only after the memo itself
                    // has saved.
                    foreach (AttachedFiles attachedfiles in myPurchaseCreditMemo.mDeletedAttachedFilesCollection)
                    {
                        AttachedFilesManager.Delete(attachedfiles);
                    }
                }

                // A non-empty canceller name triggers a cancellation notification keyed by the
                // memo's current mId, which has not yet been replaced by ID.
                if (!string.IsNullOrEmpty(myPurchaseCreditMemo.mCancelledBy))
                {
                    NotificationLogsDB.SaveNotif(
                        myPurchaseCreditMemo.mUserId,
                        myPurchaseCreditMemo.mId,
                        string.Format("{0} {1}", myPurchaseCreditMemo.mNumber, NotificationLogsMessages.transaction_cancelled),
                        (int)ReferenceManager.PAGE_ID_PURCHASECREDITMEMO_VIEW,
                        NotificationLogsMessages.transaction
                    );
                }

                // mId is still the caller's value, so 0 still marks a new memo and the posted
                // steps run only once, on the first save.
                if (myPurchaseCreditMemo.mId == 0)
                {
                    AuditInsert(myPurchaseCreditMemo, ID);

                    // The memo is reloaded so its number is read from the stored row rather than
                    // from the object passed in.
                    PurchaseCreditMemo objmemo = GetItem(ID);

                    MessageUtil.TransactSaved(objmemo.mNumber);

                    // The notification text is the memo number followed by the posted message, and
                    // it points at the credit memo view page.
                    NotificationLogsDB.SaveNotif(
						myPurchaseCreditMemo.mUserId,
						ID,
                        string.Format("{0} {1}", objmemo.mNumber, NotificationLogsMessages.transaction_posted),
                        (int)ReferenceManager.PAGE_ID_PURCHASECREDITMEMO_VIEW,
                        NotificationLogsMessages.transaction
                    );
                }

                // The id is written back only after the new-memo check, which depends on mId still
                // being 0.
                myPurchaseCreditMemo.mId = ID;

				ts.Complete();

				return ID;
            }
		}

        #endregion

        #region Delete
		
		[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(PurchaseCreditMemo myPurchaseCreditMemo)
		{
            // The audit is written only if the database reports a delete. The method returns the
            // id, or 0 when nothing was removed.
            if (PurchaseCreditMemoDB.Delete(myPurchaseCreditMemo.mId))
			{
				AuditDelete(myPurchaseCreditMemo);

                return myPurchaseCreditMemo.mId;
			}
			else

				return 0;
		}

		#endregion

		#region AuditTrail

		/// <summary>
		/// Records a single insert audit row holding the user, the credit memo table, the new row
		/// id and the insert action.
		/// </summary>
		private static void AuditInsert(
                PurchaseCreditMemo myPurchaseCreditMemo, int id)
		{
			Audit auditCollection = new Audit();
            auditCollection.mUserId = myPurchaseCreditMemo.mUserId;
			auditCollection.mTableId = (short)TableManager.PurchaseCreditMemo;
			auditCollection.mRowId = id;
			auditCollection.mActionId = (Byte)ActionManager.INSERT;

			AuditDB.Save(auditCollection);
		}

		/// <summary>
		/// Same shape as AuditInsert, but it uses the memo's own id and the delete action.
		/// </summary>
		private static void AuditDelete(PurchaseCreditMemo myPurchaseCreditMemo)
		{
			Audit auditCollection = new Audit();
            auditCollection.mUserId = myPurchaseCreditMemo.mUserId;
			auditCollection.mTableId = (short)TableManager.PurchaseCreditMemo;
            auditCollection.mRowId = myPurchaseCreditMemo.mId;
			auditCollection.mActionId = (Byte)ActionManager.DELETE;

			AuditDB.Save(auditCollection);
		}

		private static void AuditUpdate(
                PurchaseCreditMemo myPurchaseCreditMemo)
		{
            // Fetches the stored memo so the audit can compare old and new values field by field.
            PurchaseCreditMemo originalPurchaseCreditMemoObj = GetItem(
                myPurchaseCreditMemo.mId
            );

            AuditCollection auditCollection = PurchaseCreditMemoAudit.Audit(
                myPurchaseCreditMemo,
                originalPurchaseCreditMemoObj);

			// A null result means there are no differences to record; otherwise each entry goes
			// through AuditManager.Save.
			if (auditCollection != null)
			{
				// Save in database the audit values
				foreach (Audit a in auditCollection)
					AuditManager.Save(a);
			}
		}

		#endregion

		#endregion
	}
}
