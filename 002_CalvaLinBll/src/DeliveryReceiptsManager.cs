/*
 * Business-layer access to delivery receipts for data-bound pages. List queries fetch rows through
 * DeliveryReceiptsDB, then sort and page them in memory. Save and Delete wrap the database calls
 * with audit records and notification log entries. Save writes the receipt header before its
 * detail lines, because each detail needs the header id that only the header save returns. The
 * receipt's mId is read both before and after that save to tell an insert from an update, so it is
 * overwritten only once that branching is done.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.ComponentModel;
using System.Transactions;

using CalvaLin.BusinessEntities;
using CalvaLin.CriteriaBase;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.ExceptionHandling;

using CalvaLin.BusinessEntities.SearchCriteria;
using Vellaza.Qasa.Utilities;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
	/// <summary>
	/// DataObject and DataObjectMethod let data source controls find these static methods; the flag
	/// true marks the default method for each kind of operation.
	/// </summary>
	[DataObject]
	public static class DeliveryReceiptsManager
	{
		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static DeliveryReceiptsCollection GetList()
		{
			DeliveryReceiptsCriteria deliveryreceiptsCriteria = new DeliveryReceiptsCriteria();
			// Passing -1 for both paging arguments turns paging off in the full overload, so the
			// whole filtered list comes back.
			return GetList(deliveryreceiptsCriteria, String.Empty, -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static DeliveryReceiptsCollection GetList(string sortExpression)
		{
			DeliveryReceiptsCriteria deliveryreceiptsCriteria = new DeliveryReceiptsCriteria();
			return GetList(deliveryreceiptsCriteria, sortExpression, -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static DeliveryReceiptsCollection GetList(int startRowIndex, int maximumRows)
		{
			DeliveryReceiptsCriteria deliveryreceiptsCriteria = new DeliveryReceiptsCriteria();
			return GetList(deliveryreceiptsCriteria, String.Empty, startRowIndex, maximumRows);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static DeliveryReceiptsCollection GetList(DeliveryReceiptsCriteria deliveryreceiptsCriteria)
        {
            return GetList(deliveryreceiptsCriteria, String.Empty, -1, -1);
        }

 		[DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DeliveryReceiptsCollection GetList(DeliveryReceiptsCriteria deliveryreceiptsCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The full filtered list is always loaded here; sorting and paging below work in
            // memory on that list, not in the query.
            DeliveryReceiptsCollection DeliveryReceiptsCollection = DeliveryReceiptsDB.GetList(deliveryreceiptsCriteria);

            //Sort
            if (!string.IsNullOrEmpty(sortExpression))
            {
                DeliveryReceiptsCollection.Sort(new DeliveryReceiptsComparer(sortExpression));
            }
            // Paging needs both a non-negative start and a positive page size. With start 20 and
            // size 10 the result holds the items at positions 20 to 29, and a start past the end
            // gives an empty collection. In any other case the possibly sorted full list is
            // returned.
            if (startRowIndex >= 0 && maximumRows > 0)
                return new DeliveryReceiptsCollection(DeliveryReceiptsCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            return DeliveryReceiptsCollection;
        }

        /// <summary>
        /// Row total for the same criteria, taken straight from the data layer with no sorting or
        /// paging.
        /// </summary>
        public static int SelectCountForGetList(DeliveryReceiptsCriteria deliveryreceiptsCriteria)
        {
            return DeliveryReceiptsDB.SelectCountForGetList(deliveryreceiptsCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DeliveryReceipts GetItem(int id)
        {
			DeliveryReceipts resultDeliveryReceipts = DeliveryReceiptsDB.GetItem(id);
            return resultDeliveryReceipts;
        }


 		[DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(DeliveryReceipts myDeliveryReceipts)
        {
            // An invalid receipt stops here with an exception, before any audit, message or
            // database call.
            if (!myDeliveryReceipts.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid deliveryreceipts. Please make sure Validate() returns true before you call Save.");
            }

			// Suppress runs the body outside any ambient transaction, so the calls inside are not
			// enlisted in a caller's transaction.
			using(TransactionScope transaction = new TransactionScope(TransactionScopeOption.Suppress))
			{
                // A non-zero mId marks an existing receipt. The update audit runs before the save
                // because it reloads the stored row to compare with the new values, and after the
                // save that row would already match.
                if (myDeliveryReceipts.mId != 0)
                {
                    MessageUtil.TransactChanged(myDeliveryReceipts.mNumber);
                    AuditUpdate(myDeliveryReceipts);
                }

				// The id returned here is used for the detail lines, the notifications and the
				// final mId, for new and existing receipts alike.
				int newObjectId = DeliveryReceiptsDB.Save(myDeliveryReceipts);

                if (myDeliveryReceipts.mDeliveryReceiptsDetailCollection != null)
                {
                    foreach (DeliveryReceiptsDetail deliveryReceiptsDetail in myDeliveryReceipts.mDeliveryReceiptsDetailCollection)
                    {
                        // Each line takes the header's id and user before saving, so a new
                        // receipt's lines link to the id just created.
                        deliveryReceiptsDetail.mDeliveryreceiptsId = newObjectId;
                        deliveryReceiptsDetail.mUserId = myDeliveryReceipts.mUserId;
                        DeliveryReceiptsDetailManager.Save(deliveryReceiptsDetail);
                    }
                }

                if (myDeliveryReceipts.mDeletedDeliveryReceiptsDetailCollection != null)
                {
                    //Delete the deleted delivery receipts detail
                    foreach (DeliveryReceiptsDetail deletedDeliveryReceiptsDetail in myDeliveryReceipts.mDeletedDeliveryReceiptsDetailCollection)
                    {
                        // Removed lines carry the saving user into their delete.
                        deletedDeliveryReceiptsDetail.mUserId = myDeliveryReceipts.mUserId;
                        DeliveryReceiptsDetailManager.Delete(deletedDeliveryReceiptsDetail);
                    }
                }

                // Every save with a non-empty mCancelledBy writes a cancelled notice keyed to this
                // receipt's id and number.
                if (!string.IsNullOrEmpty(myDeliveryReceipts.mCancelledBy))
                {
                    NotificationLogsDB.SaveNotif(
                        myDeliveryReceipts.mUserId
                        , newObjectId
                        , String.Format("{0} {1}", myDeliveryReceipts.mNumber, NotificationLogsMessages.transaction_cancelled)
                        , Convert.ToInt16(enumAuditableTable.DeliveryReceipts)
                        , NotificationLogsMessages.transaction
                        );
                }

                // mId still holds its pre-save value here, so zero means this call inserted the
                // receipt.
                if (myDeliveryReceipts.mId == 0)
                {
                    AuditInsert(myDeliveryReceipts, newObjectId);
                    // The number in the saved message and notice comes from the receipt read back
                    // after saving, not from the in-memory object.
                    DeliveryReceipts newDeliveryReceipts = GetItem(newObjectId);
                    MessageUtil.TransactSaved(newDeliveryReceipts.mNumber);
                    NotificationLogsDB.SaveNotif(
                        myDeliveryReceipts.mUserId
                        , newObjectId
                        , String.Format("{0} {1}", newDeliveryReceipts.mNumber, NotificationLogsMessages.transaction_posted)
                        , Convert.ToInt16(enumAuditableTable.DeliveryReceipts)
                        , NotificationLogsMessages.transaction
                        );
                }

				// Set only after both mId checks above, which depend on the old value; the
				// caller's object then carries the saved id.
				myDeliveryReceipts.mId = newObjectId;

				transaction.Complete();
				return newObjectId;
			}
        }

		[DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(DeliveryReceipts myDeliveryReceipts)
        {
			// The audit is written and the id returned only when the data layer reports a delete;
			// otherwise the result is 0 and nothing is audited.
			if (DeliveryReceiptsDB.Delete(myDeliveryReceipts.mId))
			{
				AuditDelete(myDeliveryReceipts);
				return myDeliveryReceipts.mId;
			}
			return 0;
        }

 		
		#region Private Methods

        /// <summary>
        /// Takes the new id as a parameter because myDeliveryReceipts.mId is still zero when this
        /// runs.
        /// </summary>
        private static void AuditInsert(DeliveryReceipts myDeliveryReceipts, int id)
        {
            BusinessEntities.Audit newAudit = new BusinessEntities.Audit();
            newAudit.mUserId = myDeliveryReceipts.mUserId;
            newAudit.mTableId = (Int16)(enumAuditableTable.DeliveryReceipts);
            newAudit.mRowId = id;
            newAudit.mActionId = (Byte)(enumAuditAction.Insert);
            AuditDB.Save(newAudit);
        }

        private static void AuditDelete(DeliveryReceipts myDeliveryReceipts)
		{
			BusinessEntities.Audit newAudit = new BusinessEntities.Audit();
            newAudit.mUserId = myDeliveryReceipts.mUserId;
            newAudit.mTableId = (Int16)(enumAuditableTable.DeliveryReceipts);
            newAudit.mRowId = myDeliveryReceipts.mId;
            newAudit.mActionId = (Byte)(enumAuditAction.Delete);
            AuditDB.Save(newAudit);
		}

		private static void AuditUpdate(DeliveryReceipts myDeliveryReceipts)
		{
            // Reads the stored version before it is overwritten, so DeliveryReceiptsAudit can
            // compare the stored and the new values.
            DeliveryReceipts original = GetItem(myDeliveryReceipts.mId);
            AuditCollection newAuditCol = DeliveryReceiptsAudit.Audit(myDeliveryReceipts, original);

            if (newAuditCol != null)
			{
                foreach (BusinessEntities.Audit audit in newAuditCol)
				{
                    AuditManager.AuditSave(false, audit);
				}
			}

		}

        #endregion

        #region DeliveryReceiptsComparer

        /// <summary>
        /// Orders receipts for GetList's sort step from a text expression such as "Field desc".
        /// </summary>
        private class DeliveryReceiptsComparer : IComparer<DeliveryReceipts>
        {
            private string _sortColumn = null;
            private bool _reverse;

            public DeliveryReceiptsComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // The " desc" suffix is matched without regard to case, so "field DESC" and "Field
                // desc" both sort in reverse.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                if (_reverse)
                {
                    // Drops the five characters of " desc": "Field desc" leaves "Field".
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(DeliveryReceipts x, DeliveryReceipts y)
            {
                int returnVal = 0;

                // Column names match without regard to case. "FIELD" compares mRemarks ordinally,
                // ignoring case, and any other name leaves returnVal at 0 for every pair.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        returnVal = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                }

                int returnValueMultiplier = 1;
                if (_reverse)
                {
                    returnValueMultiplier = -1;
                }

                // With "Field desc", remarks "b" against "a" give 1 before this line and -1 after
                // it, so "b" sorts first.
                return returnVal * returnValueMultiplier;
            }
        }
        #endregion
	}
}
