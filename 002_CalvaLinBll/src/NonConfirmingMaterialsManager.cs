/*
 * Business layer for NonConfirmingMaterials records and their child detail rows, built on
 * NonConfirmingMaterialsDB. Listing, counting and single-item reads follow the usual pattern:
 * fetch everything matching the criteria, then sort and page in memory. Save does the most work.
 * It validates the record, audits and flags a change for existing records, and writes the parent.
 * It then saves or deletes the child details through NonConfirmingMaterialsDetailManager under the
 * new parent id. It also writes notification log entries for cancellation and first posting, and
 * records an insert audit. Delete removes only the parent row and audits it on success.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Transactions;
using CalvaLin.Audit;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using Vellaza.Qasa.Utilities;

#endregion

namespace CalvaLin.Bll
{
    using Audit = CalvaLin.BusinessEntities.Audit;

    [DataObject]
    public static class NonConfirmingMaterialsManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static NonConfirmingMaterialsCollection GetList()
        {
            NonConfirmingMaterialsCriteria nonconfirmingmaterialsCriteria =
                new NonConfirmingMaterialsCriteria();
            // With empty criteria, no sort and -1 paging arguments, every record comes back in
            // database order.
            return GetList(nonconfirmingmaterialsCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NonConfirmingMaterialsCollection GetList(string sortExpression)
        {
            NonConfirmingMaterialsCriteria nonconfirmingmaterialsCriteria =
                new NonConfirmingMaterialsCriteria();
            return GetList(nonconfirmingmaterialsCriteria, sortExpression, -1, -1);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NonConfirmingMaterialsCollection GetList(int startRowIndex, int maximumRows)
        {
            NonConfirmingMaterialsCriteria nonconfirmingmaterialsCriteria =
                new NonConfirmingMaterialsCriteria();
            return GetList(nonconfirmingmaterialsCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NonConfirmingMaterialsCollection GetList(
            NonConfirmingMaterialsCriteria
            nonconfirmingmaterialsCriteria)
        {
            return GetList(nonconfirmingmaterialsCriteria, string.Empty, -1, -1);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NonConfirmingMaterialsCollection GetList(
            NonConfirmingMaterialsCriteria
            nonconfirmingmaterialsCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            NonConfirmingMaterialsCollection
                nonconfirmingmaterialsCollection =
                    NonConfirmingMaterialsDB.GetList(nonconfirmingmaterialsCriteria);
            // Sorting happens only for a non-empty expression; otherwise the database order is
            // kept.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                nonconfirmingmaterialsCollection.Sort(new NonConfirmingMaterialsComparer(sortExpression));
            }
            // The page is cut in memory after the full fetch. For example, startRowIndex 0 with
            // maximumRows 25 yields the first 25 records. A negative start or a non-positive
            // maximum returns the whole collection.
            return startRowIndex >= 0 && maximumRows > 0 ? new NonConfirmingMaterialsCollection(nonconfirmingmaterialsCollection.Skip(startRowIndex).Take(
                    maximumRows).ToList()) : nonconfirmingmaterialsCollection;
        }

        /// <summary>
        /// Counts through the database layer so a paged caller can learn the total without loading
        /// a page.
        /// </summary>
        public static int SelectCountForGetList(NonConfirmingMaterialsCriteria nonconfirmingmaterialsCriteria)
        {
            return NonConfirmingMaterialsDB.SelectCountForGetList(nonconfirmingmaterialsCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NonConfirmingMaterials GetItem(int id)
        {
            NonConfirmingMaterials myNonConfirmingMaterials = NonConfirmingMaterialsDB.GetItem(id);
            
            return myNonConfirmingMaterials;
        }

        
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(NonConfirmingMaterials myNonConfirmingMaterials)
        {
            // An invalid record throws before any write, so neither the parent nor its details are
            // touched.
            if (!myNonConfirmingMaterials.Validate())
            {
                throw new InvalidSaveOperationException(
                    "Can't save an invalid nonconfirmingmaterials. Please make sure Validate() returns true before you call Save.");
            }

            // With Suppress, none of the parent, detail, audit and notification writes joins an
            // ambient transaction. A failure partway, such as an invalid detail throwing, leaves
            // the writes already made in place.
            using (
                TransactionScope myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))            {
                // For an existing record, a change message is raised with the record's number and
                // the update audit runs. Both happen before the save, while the old row is still
                // stored and can be compared.
                if (myNonConfirmingMaterials.mId != 0)
                {
                    MessageUtil.TransactChanged(myNonConfirmingMaterials.mNumber);
                    AuditUpdate(myNonConfirmingMaterials);
                }

                int saveMyNonConfirmingMaterials =
                    NonConfirmingMaterialsDB.Save(myNonConfirmingMaterials);

                #region Save NonConfirmingMaterialsDetail

                // Details can only be linked after the parent save, because that is when the
                // parent id is known. Each detail gets that id and the parent's user, so its own
                // audit entries carry the same user.
                if (myNonConfirmingMaterials.mNonConfirmingMaterialsDetailCollection != null)
                {
                    foreach (
                        NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail in
                            myNonConfirmingMaterials.mNonConfirmingMaterialsDetailCollection)
                    {
                        myNonConfirmingMaterialsDetail.mNcmId =saveMyNonConfirmingMaterials;
                        myNonConfirmingMaterialsDetail.mUserId = myNonConfirmingMaterials.mUserId;
                        // The detail manager validates each detail and throws on an invalid one.
                        // The parent is already saved by then, and any details ahead of it in the
                        // collection are saved too.
                        NonConfirmingMaterialsDetailManager.Save(myNonConfirmingMaterialsDetail);
                    }
                }

                // Details the caller removed are deleted one by one. Each gets the parent's user
                // first so its delete audit records that user.
                if (myNonConfirmingMaterials.mDeletedNonConfirmingMaterialsDetailCollection != null)
                {
                    foreach (
                        NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail in
                            myNonConfirmingMaterials.mDeletedNonConfirmingMaterialsDetailCollection)
                    {
                        myNonConfirmingMaterialsDetail.mUserId = myNonConfirmingMaterials.mUserId;
                        NonConfirmingMaterialsDetailManager.Delete(myNonConfirmingMaterialsDetail);
                    }
                }

                #endregion

                // Any non-empty mCancelledBy writes a cancellation notification built from the
                // in-memory mNumber. This happens on every save where the field is set, not just
                // the one that set it.
                if(!string.IsNullOrEmpty(myNonConfirmingMaterials.mCancelledBy))
                    NotificationLogsDB.SaveNotif(myNonConfirmingMaterials.mUserId, saveMyNonConfirmingMaterials,
                        string.Format("{0} {1}", myNonConfirmingMaterials.mNumber, NotificationLogsMessages.transaction_cancelled), 10081,NotificationLogsMessages.transaction);

                // mId is still the caller's value, so 0 means this save created the record.
                if (myNonConfirmingMaterials.mId == 0)
                {
                    AuditInsert(myNonConfirmingMaterials, saveMyNonConfirmingMaterials);
                    // The saved row is read back by its new id, and its mNumber is used for the
                    // saved message and the posted notification instead of the in-memory object's
                    // value.
                    var nonconfirmingmaterials = GetItem(saveMyNonConfirmingMaterials);
                    MessageUtil.TransactSaved(nonconfirmingmaterials.mNumber);
                    NotificationLogsDB.SaveNotif(myNonConfirmingMaterials.mUserId, saveMyNonConfirmingMaterials,
                        string.Format("{0} {1}", nonconfirmingmaterials.mNumber, NotificationLogsMessages.transaction_posted),
                        10081, NotificationLogsMessages.transaction);
                }

                // The new id is written back only after the insert branch, because that branch
                // relies on mId still being 0.
                myNonConfirmingMaterials.mId = saveMyNonConfirmingMaterials;

                myTransactionScope.Complete();

                return saveMyNonConfirmingMaterials;
            }
        }

        
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(NonConfirmingMaterials myNonConfirmingMaterials)
        {
            // Only the parent row is deleted here; this method does not touch the detail rows. The
            // audit is written only on success, and the return is the id, or 0 when nothing was
            // deleted.
            if (NonConfirmingMaterialsDB.Delete(myNonConfirmingMaterials.mId))
            {
                AuditDelete(myNonConfirmingMaterials);
                return myNonConfirmingMaterials.mId;
            }
            return 0;
        }

  
        private static void AuditInsert(NonConfirmingMaterials myNonConfirmingMaterials, int id)
        {
            // An insert audit holds the user, table, new row id and action, with no field values.
            Audit audit = new Audit
            {
                mUserId = myNonConfirmingMaterials.mUserId,
                mTableId = (short)enumAuditableTable.NonConfirmingMaterials,
                mRowId = id,
                mActionId = (byte) enumAuditAction.Insert
            };
            AuditDB.Save(audit);
        }

        private static void AuditDelete(NonConfirmingMaterials myNonConfirmingMaterials)
        {
            Audit audit = new Audit {mUserId = myNonConfirmingMaterials.mUserId, mTableId = (short)enumAuditableTable.NonConfirmingMaterials, mRowId = myNonConfirmingMaterials.mId, mActionId = (byte) enumAuditAction.Delete};
            AuditDB.Save(audit);
        }

        private static void AuditUpdate(NonConfirmingMaterials myNonConfirmingMaterials)
        {
            // The stored version is fetched by id and passed with the new one to
            // NonConfirmingMaterialsAudit.Audit, which may return null. Each entry it returns is
            // saved through AuditManager.
            NonConfirmingMaterials oldNonConfirmingMaterials = GetItem(myNonConfirmingMaterials.mId);
            AuditCollection auditCollection = NonConfirmingMaterialsAudit.Audit(myNonConfirmingMaterials, oldNonConfirmingMaterials);
            if (auditCollection != null)
            {
                foreach (Audit audit in auditCollection)
                {
                    AuditManager.Save(audit);
                }
            }
        }
        #region Nested type: NonConfirmingMaterialsComparer

        /// <summary>
        /// Parses a sort expression into a column name and a direction for in-memory sorting of
        /// records.
        /// </summary>
        private class NonConfirmingMaterialsComparer : IComparer<NonConfirmingMaterials>
        {
            private readonly string _sortColumn;
            private readonly bool _reverse;

            public NonConfirmingMaterialsComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // Case is ignored, so both "Number desc" and "Number DESC" set _reverse. Removing
                // the last five characters then leaves _sortColumn as "Number".
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            public int Compare(NonConfirmingMaterials x, NonConfirmingMaterials y)
            {
                int compareResult = 0;
                switch (_sortColumn.ToLowerInvariant())
                {

                }

                // A descending sort negates whatever the column comparison produced.
                return compareResult*(_reverse ? -1 : 1);
            }
        }

        #endregion
    }
}
