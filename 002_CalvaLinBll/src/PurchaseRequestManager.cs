/*
 * Exposes purchase requests to data-bound UI through static list, count, fetch, print, save and
 * delete operations that hand storage to PurchaseRequestDB and record changes in the audit trail.
 * Every GetList overload funnels into one method that loads all matching rows, optionally sorts
 * them with the nested comparer and then pages them in memory. Save validates first, audits an
 * update against the stored row before overwriting it, writes the header, then saves and deletes
 * detail rows under the returned id and sends cancel or post notifications. PrintUpdate and Delete
 * return the request id on success and 0 when the DB call reports failure.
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
	/// Business Logic Layer Class for PurchaseRequest
	/// </summary>
	[DataObject]
	public static class PurchaseRequestManager
	{

        /// <summary>
        /// Marked as the default select method for design-time data sources; the DB layer's
        /// signatory list is returned as is, with no sorting or paging applied here.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static PurchaseRequestCollection GetListPurchaseRequestSignatories()
        {
            return PurchaseRequestDB.GetListPurchaseRequestSignatories();
        }
		/// <summary>
		/// Uses an empty criteria object; the empty sort string and the -1 row values tell the main
		/// overload to skip both sorting and paging.
		/// </summary>
		public static PurchaseRequestCollection GetList()
		{
			PurchaseRequestCriteria purchaseRequestCriteria = new PurchaseRequestCriteria();
			return GetList(purchaseRequestCriteria, string.Empty, -1, -1);
		}
		
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static PurchaseRequestCollection GetList(string sortExpression)
		{
			PurchaseRequestCriteria purchaseRequestCriteria = new PurchaseRequestCriteria();
			return GetList(purchaseRequestCriteria, sortExpression, -1, -1);
		}

		/// <summary>
		/// Paging happens only when startRowIndex is 0 or more and maximumRows is above 0;
		/// otherwise the whole unfiltered list comes back.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static PurchaseRequestCollection GetList(int startRowIndex, int maximumRows)
		{
			PurchaseRequestCriteria purchaseRequestCriteria = new PurchaseRequestCriteria();
			return GetList(purchaseRequestCriteria, string.Empty, startRowIndex, maximumRows);
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static PurchaseRequestCollection GetList(PurchaseRequestCriteria purchaseRequestCriteria)
		{
			return GetList(purchaseRequestCriteria, string.Empty, -1, -1);
		}

		/// <summary>
		/// Every row matching the criteria is fetched from the database first, so each call pays
		/// for a full load whatever page is requested.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static PurchaseRequestCollection GetList(PurchaseRequestCriteria purchaseRequestCriteria, string sortExpression, int startRowIndex, int maximumRows)
		{
			PurchaseRequestCollection purchaseRequestCollection = PurchaseRequestDB.GetList(purchaseRequestCriteria);
			if (!string.IsNullOrEmpty(sortExpression))
			{
				purchaseRequestCollection.Sort(new PurchaseRequestComparer(sortExpression));
			}
			
			// With startRowIndex 20 and maximumRows 10 the result holds the items at positions 20
			// to 29, fewer if the list is shorter, and an empty collection if the start lies past
			// the end.
			if (startRowIndex >= 0 && maximumRows > 0)
			{
				return new PurchaseRequestCollection(purchaseRequestCollection.Skip(startRowIndex).Take(maximumRows).ToList());
			}
			else return purchaseRequestCollection;
		}


		/// <summary>
		/// The count comes from the database for the same criteria and ignores any sort or page
		/// window that GetList applies.
		/// </summary>
		public static int SelectCountForGetList(PurchaseRequestCriteria purchaseRequestCriteria)
		{
			return PurchaseRequestDB.SelectCountForGetList(purchaseRequestCriteria);
		}


		[DataObjectMethod(DataObjectMethodType.Select)]
		public static PurchaseRequest GetItem(int id)
		{
            PurchaseRequest purchaseRequest = PurchaseRequestDB.GetItem(id);
			return purchaseRequest;
		}
		
		/// <summary>
		/// Marks the request printed through the DB layer and audits the resulting field changes;
		/// when PrintUpdate reports failure nothing is audited and 0 is returned.
		/// </summary>
		public static int PrintUpdate(PurchaseRequest myPurchaseRequest)
		{
            // The old image has to be read before the DB call, because afterwards the stored row
            // already carries the print changes.
            PurchaseRequest itemBeforePrint = GetItem(myPurchaseRequest.mId);
            if (PurchaseRequestDB.PrintUpdate(myPurchaseRequest.mId))
            {
                // The stored row is read before and after the DB call, so the audit compares the
                // row as it was with the row that reflects the print update.
                PurchaseRequest itemAfterPrint = GetItem(myPurchaseRequest.mId);
                // The re-read row's user id is replaced with the caller's, so the compared item
                // carries the user passed in rather than whatever the stored row holds.
                itemAfterPrint.mUserId = myPurchaseRequest.mUserId;
                // The new image goes first and the old one second, the same order AuditUpdate
                // uses; a null result saves no entries.
                AuditCollection myAuditCollection = PurchaseRequestAudit.Audit(itemAfterPrint, itemBeforePrint);
                if (myAuditCollection != null)
                {
                    foreach (Audit itemAudit in myAuditCollection)
                    {
                        AuditManager.Save(itemAudit);
                    }
                }
                return myPurchaseRequest.mId;
            }
            else return 0;
		}

		/// <summary>
		/// Returns the header id produced by PurchaseRequestDB.Save and writes it back into mId, so
		/// a new request leaves with its assigned id.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Update, true)]
		public static int Save(PurchaseRequest myPurchaseRequest)
		{
			// Passing Validate is a precondition; an invalid entity raises
			// InvalidSaveOperationException before any database or audit work.
			if (!myPurchaseRequest.Validate())
			{
				throw new InvalidSaveOperationException("Can't save an invalid purchaseRequest. Please make sure Validate() returns true before you call Save.");
			}

			// TransactionScopeOption.Suppress runs the enclosed calls outside any ambient
			// transaction, so each DB and audit write here commits on its own rather than as one
			// unit.
			using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
			{
                // A non-zero mId marks an existing request. AuditUpdate must run before
                // PurchaseRequestDB.Save because it reads the stored row as the old image; after
                // the save it would compare the new values with themselves.
                if (myPurchaseRequest.mId != 0)
                {
                    Vellaza.Qasa.Utilities.MessageUtil.TransactChanged(myPurchaseRequest.mNumber);
                    AuditUpdate(myPurchaseRequest);
                }
				int result = PurchaseRequestDB.Save(myPurchaseRequest);
                
                // Each detail row is linked to the header through result, the only place a freshly
                // inserted header's id is available; the header's user id is copied onto every
                // row.
                if (myPurchaseRequest.mPurchaseRequestDetailCollection != null)
                {
                    foreach (PurchaseRequestDetail myPurchaseRequestDetail in myPurchaseRequest.mPurchaseRequestDetailCollection)
                    {
                        myPurchaseRequestDetail.mPurchaseRequestId = result;
                        myPurchaseRequestDetail.mUserId = myPurchaseRequest.mUserId;
                        PurchaseRequestDetailManager.Save(myPurchaseRequestDetail);
                    }
                }

                // Rows removed by the user are deleted one at a time under the header's user id; a
                // null collection is skipped.
                if (myPurchaseRequest.mDeletedPurchaseRequestDetailCollection != null)
                {
                    foreach (PurchaseRequestDetail myPurchaseRequestDetail in myPurchaseRequest.mDeletedPurchaseRequestDetailCollection)
                    {
                        myPurchaseRequestDetail.mUserId = myPurchaseRequest.mUserId;
                        PurchaseRequestDetailManager.Delete(myPurchaseRequestDetail);
                    }
                }
                
                // Any non-empty mCancelledBy sends a cancellation notification built from the
                // request number, for new and existing requests alike.
                if (!string.IsNullOrEmpty(myPurchaseRequest.mCancelledBy))
                {
                    NotificationLogsDB.SaveNotif(myPurchaseRequest.mUserId, myPurchaseRequest.mId, myPurchaseRequest.mNumber + " " + NotificationLogsMessages.transaction_cancelled, (int)enumAuditableTable.PurchaseRequest, NotificationLogsMessages.transaction);
                }

                // mId still holds the incoming value here, so this branch runs only for inserts;
                // that is why mId is overwritten with result only at the very end.
                if (myPurchaseRequest.mId == 0)
                {
                    AuditInsert(myPurchaseRequest, result);

                    if (myPurchaseRequest.mPost)
                    {
                        // The stored row is read back by the new id, and its mNumber, not the
                        // in-memory one, feeds the saved message and the posted notification.
                        PurchaseRequest myResult = GetItem(result);
                        Vellaza.Qasa.Utilities.MessageUtil.TransactSaved(myResult.mNumber);
                        NotificationLogsDB.SaveNotif(myPurchaseRequest.mUserId, result, myResult.mNumber + " " + NotificationLogsMessages.transaction_posted, (int)enumAuditableTable.PurchaseRequest, NotificationLogsMessages.transaction);
                    }
                }

				myPurchaseRequest.mId = result;
                scope.Complete();
				return result;    
			}
		}

		[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(PurchaseRequest myPurchaseRequest)
		{
            if (PurchaseRequestDB.Delete(myPurchaseRequest.mId))
            {
                AuditDelete(myPurchaseRequest);
                return myPurchaseRequest.mId;
            }
            else return 0;
		}
        
        
        /// <summary>
        /// Turns a sort expression into a column name and a direction flag.
        /// </summary>
        private class PurchaseRequestComparer : IComparer<PurchaseRequest>
        {
            private string _sortColumn;
            private bool _reverse;
            public PurchaseRequestComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // The suffix check ignores case, so "Number DESC" and "Number desc" both set
                // _reverse, and cutting the five characters of " desc" leaves "Number" as the
                // column.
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

			public int Compare(PurchaseRequest x, PurchaseRequest y)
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
        /// Writes one Insert entry keyed by the id returned from the save, since the entity's own
        /// mId is still 0 when Save calls this; it goes straight to AuditDB rather than through
        /// AuditManager.
        /// </summary>
        private static void AuditInsert(PurchaseRequest myPurchaseRequest, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myPurchaseRequest.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.PurchaseRequest;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Records the deletion under the request's existing id and user; Delete calls this only
        /// after the DB reports success.
        /// </summary>
        private static void AuditDelete(PurchaseRequest myPurchaseRequest)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myPurchaseRequest.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.PurchaseRequest;
            myAudit.mRowId = myPurchaseRequest.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Loads the stored row as the old image and saves each difference entry that
        /// PurchaseRequestAudit produces; a null collection writes nothing.
        /// </summary>
        private static void AuditUpdate(PurchaseRequest myPurchaseRequest)
        {
            PurchaseRequest myPurchaseRequestOld = GetItem(myPurchaseRequest.mId);
            AuditCollection myAuditCollection = PurchaseRequestAudit.Audit(myPurchaseRequest, myPurchaseRequestOld);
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
