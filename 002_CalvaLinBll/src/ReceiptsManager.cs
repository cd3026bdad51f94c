/*
 * Reads, saves and deletes receiving records, and writes audit rows around inspection saves and
 * successful deletes. ReceiptsDB does the reads and writes. This manager adds validation before
 * each save and decides which audits to write. An inspection save looks at two id fields: mId
 * decides whether a change audit is taken, and mReceivingDetailId decides whether an insert audit
 * is taken and receives the new id. A private comparer can order receipts by remarks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.ComponentModel;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using CalvaLin.Dal;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
    /// <summary>
    /// Summary description for receiptsManager
    /// </summary>
    [DataObject]
    public static class ReceiptsManager
    {
        #region GetItem

        /// <summary>
        /// Get Receipts business entity as per the passed mId
        /// </summary>        
        /// <param name="id">mId for the receipts</param>  
        /// <returns>Receipts business entity</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Receipts GetItem(int id)
        {
            // Returns whatever ReceiptsDB gives for the id. AuditUpdate uses this to fetch the
            // stored version before it is overwritten.
            Receipts myReceipts = ReceiptsDB.GetItem(id);
            return myReceipts;
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Receipts GetItemReceiptsInventory(int id)
        {
            // Takes the same id parameter as GetItem but uses a different data-layer read.
            Receipts myReceipts = ReceiptsDB.GetItemReceiptsInventory(id);
            return myReceipts;
        }        

        #endregion

        #region Save

        /// <summary>
        /// To Save Receipts
        /// </summary>        
        /// <param name="myReceipts">Instance of Receipts Business entity</param>
        /// <returns>Integer value of the system generated mId</returns>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int SaveMaterialInspection(Receipts myReceipts)
        {
            // An invalid entity never reaches the database or the audit, because the caller gets
            // an InvalidSaveOperationException first.
            if (!myReceipts.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid receiptsmaterialsinspection. Please make sure Validate() returns true before you call Save.");
            }
            // Suppress runs the body outside any ambient transaction. The audits and the save
            // therefore commit on their own, and an exception part-way does not undo earlier
            // writes.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The change audit must run before the save so that GetItem still returns the old
                // values to compare against.
                if (myReceipts.mId != 0)
                    AuditUpdate(myReceipts);
                int id = ReceiptsDB.SaveMaterialInspection(myReceipts);
                // This is checked before mReceivingDetailId is overwritten below. Zero marks a new
                // row, so an insert audit is logged with the returned id. For example, mId 5 with
                // mReceivingDetailId 0 writes both the change audit and the insert audit.
                if (myReceipts.mReceivingDetailId == 0)
                    AuditInsert(myReceipts, id);
                // The returned id is stored in mReceivingDetailId, not in mId.
                myReceipts.mReceivingDetailId = id;
                scope.Complete();
                return id;
            }
        }

        public static int SaveInventoryTrackingLogs(Receipts myReceipts)
        {
            if (!myReceipts.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid receiptsmaterialsinspection. Please make sure Validate() returns true before you call Save.");
            }
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // Tracking logs get no audit, and the returned id is stored in mId.
                int id = ReceiptsDB.SaveInventoryTrackingLogs(myReceipts);
                myReceipts.mId = id;
                scope.Complete();
                return id;
            }
        }

        #endregion

        #region Delete

        /// <summary>
        /// To Delete Receipts
        /// </summary>        
        /// <param name="myReceipts">receivingdetail_id for the receipts</param>
        /// <returns>receivingdetail_id of the deleted receipts if successful(otherwise 0)</returns>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Receipts myReceipts)
        {
            // The delete is keyed on mReceivingDetailId. The delete audit is written only when the
            // data layer reports success; otherwise 0 is returned.
            if (ReceiptsDB.Delete(myReceipts.mReceivingDetailId))
            {
                AuditDelete(myReceipts);
                return myReceipts.mReceivingDetailId;
            }
            return 0;
        }

        #endregion

        #region AUDIT

        /// <summary>
        /// Insert and delete audits go straight to AuditDB.Save, while change audits go through
        /// AuditManager.AuditSave.
        /// </summary>
        private static void AuditInsert(Receipts myReceipts, int id)
        {
            CalvaLin.BusinessEntities.Audit audit = new CalvaLin.BusinessEntities.Audit();
            audit.mUserId = myReceipts.mUserId;
            audit.mTableId = (System.Int16)(enumAuditableTable.Receipts);
            audit.mRowId = id;
            audit.mActionId = (System.Byte)(enumAuditAction.Insert);
            AuditDB.Save(audit);
        }

        private static void AuditDelete(Receipts myReceipts)
        {
            CalvaLin.BusinessEntities.Audit audit = new CalvaLin.BusinessEntities.Audit();
            audit.mUserId = myReceipts.mUserId;
            audit.mTableId = (System.Int16)(enumAuditableTable.Receipts);
            audit.mRowId = myReceipts.mId;
            audit.mActionId = (System.Byte)(enumAuditAction.Delete);
            AuditDB.Save(audit);
        }

        private static void AuditUpdate(Receipts myReceipts)
        {

            CalvaLin.BusinessEntities.Receipts oldMyReceipts = GetItem(myReceipts.mReceivingDetailId);

            AuditCollection audits = ReceiptsAudit.Audit(myReceipts, oldMyReceipts);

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

        private class ReceiptsComparer : IComparer<Receipts>
        {
            private string _sortColumn;
            private bool _reverse;

            /// <summary>
            /// An empty expression falls back to field_name desc. A trailing " desc" in any case
            /// sets reverse order, and its five characters are cut off, so "FIELD desc" gives
            /// column FIELD in reverse.
            /// </summary>
            public ReceiptsComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression)) 
                {
                    sortExpression = "field_name desc";//Default sorting for first time
                }

                _reverse=sortExpression.ToUpperInvariant().EndsWith(" desc",StringComparison.OrdinalIgnoreCase);
                
                if(_reverse)
                {
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length-5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(Receipts x, Receipts y)
            {
                int compare = 0;

                // Only FIELD, in any case, compares anything: it compares remarks ordinally and
                // without regard to case. Any other column, including the default field_name,
                // gives 0 for every pair.
                switch (_sortColumn.ToUpperInvariant())
                {                                        
                    case "FIELD":
                        compare = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                    default:
                        break;
                }

                // Reverse order multiplies the result by -1, so remarks "a" against "b" turns from
                // negative to positive.
                int ascending = 1;
                if(_reverse)
                {
                    ascending = -1;
                }

                return compare * ascending;
            }
        }
        #endregion Class Comparer
    }
}
