/*
 * Serves purchase order detail rows to data-bound callers and writes changes back with audit
 * records. Every list overload fills in defaults and hands off to the full GetList, which fetches
 * matching rows from PurchaseOrderDetailDB and then sorts and pages them in memory. Save and
 * Delete call the data layer and add audit rows around each call. Inserts and deletes get one
 * audit entry each. Updates are compared against the stored row by PurchaseOrderDetailAudit.Audit
 * before it is overwritten. Whether the entity's mId is zero decides which audit path Save takes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Transactions;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
    /// <summary>
    /// DataObject exposes the class to ObjectDataSource-style designers, and the Select method
    /// flagged true in DataObjectMethod is offered as the default.
    /// </summary>
    [DataObjectAttribute()]
    public static class PurchaseOrderDetailManager
    {
        [DataObjectMethodAttribute(DataObjectMethodType.Select, true)]
        public static PurchaseOrderDetailCollection GetList()
        {
            PurchaseOrderDetailCriteria purchaseorderdetailCriteria = new PurchaseOrderDetailCriteria();
            // An empty sort and -1 for both paging values tell the full overload to skip sorting
            // and paging, so it returns everything the data layer gives for a default-constructed
            // criteria object.
            return GetList(purchaseorderdetailCriteria, String.Empty, -1, -1);
        }



        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static PurchaseOrderDetailCollection GetList(string sortExpression)
        {
            PurchaseOrderDetailCriteria purchaseorderdetailCriteria = new PurchaseOrderDetailCriteria();
            return GetList(purchaseorderdetailCriteria, sortExpression, -1, -1);
        }



        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static PurchaseOrderDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            PurchaseOrderDetailCriteria purchaseorderdetailCriteria = new PurchaseOrderDetailCriteria();
            return GetList(purchaseorderdetailCriteria, String.Empty, startRowIndex, maximumRows);
        }



        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static PurchaseOrderDetailCollection GetList(PurchaseOrderDetailCriteria purchaseorderdetailCriteria)
        {
            return GetList(purchaseorderdetailCriteria, String.Empty, -1, -1);
        }



        /// <summary>
        /// Fetches every row matching the criteria, then sorts and pages in memory. For example, 25
        /// rows with startRowIndex 20 and maximumRows 10 skip 20 and keep the last 5, in a new
        /// collection.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static PurchaseOrderDetailCollection GetList(PurchaseOrderDetailCriteria purchaseorderdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            PurchaseOrderDetailCollection purchaseorderdetailCollection = PurchaseOrderDetailDB.GetList(purchaseorderdetailCriteria);

            // Sorting runs before paging, so each page is cut from the sorted order.
            if (!String.IsNullOrEmpty(sortExpression))
            {
                purchaseorderdetailCollection.Sort(new PurchaseOrderDetailComparer(sortExpression));
            }

            // Paging applies only when both values are in range. Start 0 is a valid first page,
            // but maximumRows 0 or any negative start returns the fetched collection itself,
            // unpaged.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new PurchaseOrderDetailCollection(purchaseorderdetailCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
            {
                return purchaseorderdetailCollection;
            }
        }



        /// <summary>
        /// Asks the data layer for the count under the same criteria, so a pager can size itself
        /// without fetching and slicing the rows as GetList does.
        /// </summary>
        public static int SelectCountForGetList(PurchaseOrderDetailCriteria purchaseorderdetailCriteria)
        {
            return PurchaseOrderDetailDB.SelectCountForGetList(purchaseorderdetailCriteria);
        }



        /// <summary>
        /// Turns a sort expression of the form "column" or "column desc" into a column name and a
        /// direction flag.
        /// </summary>
        private class PurchaseOrderDetailComparer : IComparer<PurchaseOrderDetail>
        {
            private string _sortColumn;
            private bool _reverse;

            public PurchaseOrderDetailComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // The suffix test ignores case, so "Qty DESC" and "Qty desc" both set _reverse.
                // The last five characters, " desc", are then cut off, which leaves "Qty" as the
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

            public int Compare(PurchaseOrderDetail x, PurchaseOrderDetail y)
            {
                int returnValue = 0; //default is same
                int reverseMod = 1; //default is forward

                if (_reverse)
                {
                    reverseMod = -1;
                }

                return returnValue * reverseMod;
            }
        }



        /// <summary>
        /// Reads one row by id straight from the data layer. AuditUpdate also uses it to get the
        /// stored version before an update overwrites it.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static PurchaseOrderDetail GetItem(int id)
        {

            PurchaseOrderDetail purchaseorderdetail = PurchaseOrderDetailDB.GetItem(id);

            return purchaseorderdetail;
        }



        [DataObjectMethodAttribute(DataObjectMethodType.Update, true)]
        public static int Save(PurchaseOrderDetail myPurchaseOrderDetail)
        {
            // Validation comes before any write, so an invalid object throws without touching the
            // detail table or the audit table.
            if (!myPurchaseOrderDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid purchaseorderdetail. Please make sure Validate() returns true before you call Save.");
            }

            // With Suppress, the calls inside run outside any ambient transaction and each commits
            // on its own. Complete does not bundle them together.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // A null remark is stored as an empty string.
                myPurchaseOrderDetail.mRemarks = String.IsNullOrEmpty(myPurchaseOrderDetail.mRemarks) ? string.Empty : myPurchaseOrderDetail.mRemarks;

                // The update audit must run before the save, because it reads the stored row as
                // the original to compare against. After the save, that row would already hold the
                // new values.
                if (myPurchaseOrderDetail.mId != 0)
                AuditUpdate(myPurchaseOrderDetail);

                int id = PurchaseOrderDetailDB.Save(myPurchaseOrderDetail);

                // mId still holds the caller's original value here, so zero marks a new row. The
                // insert audit uses the id the save just returned.
                if (myPurchaseOrderDetail.mId == 0)
                AuditInsert(myPurchaseOrderDetail, id);

                // The returned id is written back only after both audit checks, since they depend
                // on the old mId.
                myPurchaseOrderDetail.mId = id;

                ts.Complete();

                return id;
            }
        }



        [DataObjectMethodAttribute(DataObjectMethodType.Delete, true)]
        public static int Delete(PurchaseOrderDetail myPurchaseOrderDetail)
        {
            // The audit entry is written only when the data layer reports the delete succeeded.
            // The method returns the deleted id, or 0 when nothing was deleted.
            if (PurchaseOrderDetailDB.Delete(myPurchaseOrderDetail.mId))
            {
                AuditDelete(myPurchaseOrderDetail);
                return myPurchaseOrderDetail.mId;
            }
            else
            {
                return 0;
            }
        }



        /// <summary>
        /// Writes one insert audit row for the new id, attributed to the entity's mUserId. It saves
        /// through AuditDB directly, while AuditUpdate goes through AuditManager.
        /// </summary>
        private static void AuditInsert(PurchaseOrderDetail myPurchaseOrderDetail, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myPurchaseOrderDetail.mUserId;
            myAudit.mTableId = (short)Audit.enumAuditableTable.PurchaseOrderDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)Audit.enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }



        /// <summary>
        /// Uses the entity's own mId as the row id, and is reached only after a confirmed delete.
        /// </summary>
        private static void AuditDelete(PurchaseOrderDetail myPurchaseOrderDetail)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myPurchaseOrderDetail.mUserId;
            myAudit.mTableId = (short)Audit.enumAuditableTable.PurchaseOrderDetail;
            myAudit.mRowId = myPurchaseOrderDetail.mId;
            myAudit.mActionId = (byte)Audit.enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }



        /// <summary>
        /// Builds audit entries by comparing the incoming object with the stored row. A null result
        /// means there is nothing to record; otherwise each entry is saved in turn.
        /// </summary>
        private static void AuditUpdate(PurchaseOrderDetail myPurchaseOrderDetail)
        {
            PurchaseOrderDetail myOriginalData = GetItem(myPurchaseOrderDetail.mId);

            AuditCollection myAuditCollection = Audit.PurchaseOrderDetailAudit.Audit(myPurchaseOrderDetail, myOriginalData);

            if (myAuditCollection != null)
            {
                foreach (BusinessEntities.Audit myAudit in myAuditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }
    }
}
