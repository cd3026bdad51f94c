/*
 * Manages canvass headers together with their detail and supplier child rows, with reads going
 * straight to CanvassDB. Save validates the header, then for an existing canvass flags and audits
 * the change before updating. It writes the header to get its id, saves and deletes the detail and
 * supplier children through their own managers, and logs notifications for cancelled or posted
 * canvasses. New headers also get an insert audit. PrintUpdate calls CanvassDB.PrintUpdate and
 * audits the difference between the stored rows read before and after that call.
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
    public static class CanvassManager
    {
        #region Readers
        /// <summary>
        /// This is the default select method for data-source controls; it takes no criteria and
        /// returns CanvassDB's signatory list.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static CanvassCollection GetListCanvassSignatories()
        {
            return CanvassDB.GetListCanvassSignatories();
        }

        public static CanvassCollection GetList()
        {
            CanvassCriteria canvassCriteria = new CanvassCriteria();
            return GetList(canvassCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanvassCollection GetList
            (CanvassCriteria canvassCriteria)
        {
            return CanvassDB.GetList(canvassCriteria);

        }

 
        /// <summary>
        /// Returns the database's row count for the same criteria as GetList, so paging can be
        /// sized without loading rows.
        /// </summary>
        public static int SelectCountForGetList
            (CanvassCriteria canvassCriteria)
        {
            return CanvassDB.SelectCountForGetList
                (canvassCriteria); 
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Canvass GetItem(int id)
        {
            Canvass myCanvass =
                CanvassDB.GetItem(id);
            return myCanvass;
        }


        #endregion

        /// <summary>
        /// Returns the canvass id when CanvassDB.PrintUpdate reports success and 0 otherwise, with
        /// no audit on failure. The before-row must be read first because the DB call changes the
        /// stored row.
        /// </summary>
        public static int PrintUpdate(Canvass myCanvass)
        { 
            Canvass itemBeforePrint = GetItem(myCanvass.mId);
            if (CanvassDB.PrintUpdate(myCanvass.mId))
            {
                // The stored row is read before and after the DB call, so the audit compares the
                // row as it was with the row that reflects the print update.
                Canvass itemAfterPrint = GetItem(myCanvass.mId);
                // The row read back from the database is given the caller's mUserId, since only
                // the two rows are passed to CanvassAudit.Audit.
                itemAfterPrint.mUserId = myCanvass.mUserId;
                // The argument order matches AuditUpdate: the new state first, the prior state
                // second.
                AuditCollection myAuditCollection = CanvassAudit.Audit(itemAfterPrint, itemBeforePrint);
                if (myAuditCollection != null)
                {
                    foreach (BusinessEntities.Audit itemAudit in myAuditCollection)
                    {
                        AuditManager.Save(itemAudit);
                    }
                }
                return myCanvass.mId;
            }
            return 0;
        }

        #region Savers & Deleters

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Canvass myCanvass)
        {
            if (!myCanvass.Validate())
            {
                throw new InvalidSaveOperationException
                    ("Can't save an invalid canvassdetail. Please make sure " +
                    "Validate() returns true before you call Save.");
            }
            // Suppress runs the enclosed calls outside any ambient transaction, so header, child,
            // notification and audit writes do not join a transaction opened by the caller.
            using (TransactionScope ts = new TransactionScope
                 (TransactionScopeOption.Suppress))
            {
                // For an existing canvass, TransactChanged is called with its number and the field
                // changes are audited against the stored row; both must happen before
                // CanvassDB.Save overwrites that row.
                if (myCanvass.mId != 0)
                {
                    MessageUtil.TransactChanged(myCanvass.mNumber);

                    AuditUpdate(myCanvass);
                }

                int id = CanvassDB.Save(myCanvass);
                // Detail rows are linked to the header id returned by the save, which for a new
                // canvass exists only from this point. They also take the header's user, so their
                // audits name the same user.
                if (myCanvass.mCanvassDetailCollection != null)
                {
                    foreach (CanvassDetail myCanvassDetail in myCanvass.mCanvassDetailCollection)
                    {
                        myCanvassDetail.mCanvassId = id;
                        myCanvassDetail.mUserId = myCanvass.mUserId;
                        CanvassDetailManager.Save(myCanvassDetail);
                    }
                } if (myCanvass.mDeletedCanvassDetailCollection != null)
                {
                    // Removed details get the header's user before each delete, so their delete
                    // audits carry that user.
                    foreach (CanvassDetail myCanvassDetail in myCanvass.mDeletedCanvassDetailCollection)
                    {
                        myCanvassDetail.mUserId = myCanvass.mUserId;
                        CanvassDetailManager.Delete(myCanvassDetail);
                    }
                }

                // A cancellation notification is logged on every save where mCancelledBy is
                // non-empty. Its text is the canvass number followed by the cancelled message,
                // filed under the Canvass table code.
                if (!string.IsNullOrEmpty(myCanvass.mCancelledBy))
                {
                    NotificationLogsDB.SaveNotif(myCanvass.mUserId, id, string.Format("{0} {1}", myCanvass.mNumber, NotificationLogsMessages.transaction_cancelled), (short)enumAuditableTable.Canvass,
                        NotificationLogsMessages.transaction);
                }

                if (myCanvass.mCanvassDetailSupplierCollection != null)
                {
                    // Each supplier row takes the header's user and goes through
                    // CanvassDetailSupplierManager.Save. That method throws
                    // InvalidSaveOperationException on an invalid row, after the header and
                    // details have already been written.
                    foreach (CanvassDetailSupplier myCanvassDetailSupplier in myCanvass.mCanvassDetailSupplierCollection)
                    {

                        myCanvassDetailSupplier.mUserId = myCanvass.mUserId;
                        CanvassDetailSupplierManager.Save(myCanvassDetailSupplier);
                    }
                } if (myCanvass.mDeletedCanvassDetailSupplierCollection != null)
                {
                    foreach (CanvassDetailSupplier myCanvassDetailSupplier in myCanvass.mDeletedCanvassDetailSupplierCollection)
                    {
                        myCanvassDetailSupplier.mUserId = myCanvass.mUserId;
                        CanvassDetailSupplierManager.Delete(myCanvassDetailSupplier);
                    }
                }


                // myCanvass.mId is still 0 for a new canvass because it is only set after this
                // block. Only new canvasses get the insert audit and, when mPost is set, the
                // posted message and notification.
                if (myCanvass.mId == 0)
                {
                    AuditInsert(myCanvass, id);


                    if (myCanvass.mPost)
                    {
                        // The saved row is read back, and its mNumber is used for the message and
                        // the notification rather than the number held in myCanvass.
                        Canvass returns = GetItem(id);

                        MessageUtil.TransactSaved(returns.mNumber);
                        NotificationLogsDB.SaveNotif(myCanvass.mUserId, id, string.Format("{0} {1}", returns.mNumber, NotificationLogsMessages.transaction_posted), (short)enumAuditableTable.Canvass,
                        NotificationLogsMessages.transaction);
                    }
                }
                myCanvass.mId = id;
                ts.Complete();
                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Canvass myCanvass)
        {
            // Returns the deleted id on success and 0 otherwise; the delete audit is written only
            // on success.
            if (CanvassDB.Delete(myCanvass.mId))
            {
                AuditDelete(myCanvass);
                return myCanvass.mId;
            }
            return 0;
        }

        #endregion


        #region Audits

        #region AuditInsert
        /// <summary>
        /// Builds one insert audit row from the canvass user, the Canvass table code, the new id
        /// and the insert action, and writes it through AuditDB directly.
        /// </summary>
        private static void AuditInsert(Canvass myCanvass, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myCanvass.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Canvass;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }
        #endregion

        #region AuditDelete

        private static void AuditDelete(Canvass myCanvass)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myCanvass.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Canvass;
            myAudit.mRowId = myCanvass.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }
        #endregion

        #region AuditUpdate
        /// <summary>
        /// If got data changed, audit new record.
        /// </summary>
        private static void AuditUpdate(Canvass myCanvass)
        {
            Canvass itemInDatabase = CanvassManager.GetItem(myCanvass.mId);

            AuditCollection myAuditCollection = CanvassAudit.Audit(myCanvass, itemInDatabase);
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
