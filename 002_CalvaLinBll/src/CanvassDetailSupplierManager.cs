/*
 * Reads, saves and deletes canvass detail supplier rows. Reads go straight to
 * CanvassDetailSupplierDB, and writes are wrapped with audit records. Save checks Validate first,
 * records field-level changes against the stored row before an update, and writes an insert entry
 * once a new row has its id. Delete writes its audit entry only when the database reports the row
 * removed. The class keeps no state, and the DataObject attributes let designer data-source
 * controls find its select, update and delete methods.
 */
using System.ComponentModel;
using System.Data;
using System.Transactions;
using Vellaza.Qasa.BusinessEntities;
using Vellaza.Qasa.Utilities;
using Vellaza.Qasa.Bll;
using CalvaLin.Dal;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using CalvaLin;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
    [DataObject]
    public static class CanvassDetailSupplierManager
    {
        #region Readers

        /// <summary>
        /// Default select method: it passes an empty criteria object to the criteria overload, so
        /// what it returns depends on how CanvassDetailSupplierDB treats unset criteria.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static CanvassDetailSupplierCollection GetList()
        {
            CanvassDetailSupplierCriteria canvassdetailsupplierCriteria = new CanvassDetailSupplierCriteria();
            return GetList(canvassdetailsupplierCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanvassDetailSupplierCollection GetList
            (CanvassDetailSupplierCriteria canvassdetailsupplierCriteria)
        {
            return CanvassDetailSupplierDB.GetList(canvassdetailsupplierCriteria);
        }

        
        /// <summary>
        /// Returns the database's row count for the same criteria as GetList, so a caller can size
        /// paging without loading the rows.
        /// </summary>
        public static int SelectCountForGetList
            (CanvassDetailSupplierCriteria canvassdetailsupplierCriteria)
        {
            return CanvassDetailSupplierDB.SelectCountForGetList
                (canvassdetailsupplierCriteria); 
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanvassDetailSupplier GetItem(int id)
        {
            CanvassDetailSupplier myCanvassDetailSupplier =
                CanvassDetailSupplierDB.GetItem(id);
            return myCanvassDetailSupplier;
        }
        #endregion

        #region Savers & Deleters

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(CanvassDetailSupplier myCanvassDetailSupplier)
        {
            // An invalid item throws before anything is written or audited, so callers must run
            // Validate and act on its result first.
            if (!myCanvassDetailSupplier.Validate())
            {
                throw new InvalidSaveOperationException
                    ("Can't save an invalid canvassdetailsupplier. Please make sure " +
                    "Validate() returns true before you call Save.");
            }
            // Suppress runs the enclosed calls outside any ambient transaction, so the audit
            // writes and the save do not join a transaction opened by the caller.
            using (TransactionScope ts = new TransactionScope
                 (TransactionScopeOption.Suppress))
            {
                // The update audit must run before the save, because it reads the stored row and
                // compares it with the incoming one; after the save the two would match.
                if (myCanvassDetailSupplier.mId != 0)
                    AuditUpdate(myCanvassDetailSupplier);

                int id = CanvassDetailSupplierDB.Save(myCanvassDetailSupplier);
                // mId is still 0 here for a new row because it is only overwritten below, so this
                // check picks out inserts; the insert audit needs the id that the save returned.
                if (myCanvassDetailSupplier.mId == 0)
                    AuditInsert(myCanvassDetailSupplier, id);
                myCanvassDetailSupplier.mId = id;

                ts.Complete();
                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(CanvassDetailSupplier myCanvassDetailSupplier)
        {
            // Returns the deleted id on success and 0 when the DB reports nothing deleted, in
            // which case no audit entry is written.
            if (CanvassDetailSupplierDB.Delete(myCanvassDetailSupplier.mId))
            {
                AuditDelete(myCanvassDetailSupplier);
                return myCanvassDetailSupplier.mId;
            }
            return 0;
        }

        #endregion

        #region Audits

        #region AuditInsert
        /// <summary>
        /// Builds one audit row for an insert from the item's user, the CanvassDetailSupplier table
        /// code, the new id and the insert action, and writes it through AuditDB directly.
        /// </summary>
        private static void AuditInsert(CanvassDetailSupplier myCanvassDetailSupplier, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myCanvassDetailSupplier.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.CanvassDetailSupplier;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }
        #endregion

        #region AuditDelete

        private static void AuditDelete(CanvassDetailSupplier myCanvassDetailSupplier)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myCanvassDetailSupplier.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.CanvassDetailSupplier;
            myAudit.mRowId = myCanvassDetailSupplier.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }
        #endregion

        #region AuditUpdate
        /// <summary>
        /// If got data changed, audit new record.
        /// </summary>
        private static void AuditUpdate(CanvassDetailSupplier myCanvassDetailSupplier)
        {
            // The stored copy is the baseline for the comparison; each entry in the collection
            // CanvassDetailSupplierAudit.Audit returns is saved one by one, and a null result
            // saves nothing.
            CanvassDetailSupplier itemInDatabase = CanvassDetailSupplierManager.GetItem(myCanvassDetailSupplier.mId);

            AuditCollection myAuditCollection = CanvassDetailSupplierAudit.Audit(myCanvassDetailSupplier, itemInDatabase);
            if (myAuditCollection != null)
            {
                foreach (BusinessEntities.Audit itemAudit in myAuditCollection)
                {
                    AuditManager.Save(itemAudit);
                }
            }

        }
        #endregion Audit

        #endregion

    }
}
