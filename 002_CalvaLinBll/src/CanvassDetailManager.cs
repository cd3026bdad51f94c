/*
 * Manages CanvassDetail records over CanvassDetailDB and saves each record's CanvassDetailSupplier
 * children along with it. Lists come straight from the database with no in-memory sorting or
 * paging. Save validates the entity and audits changes before an update. It then writes the detail
 * and saves every supplier child under the returned id before logging an insert. Delete logs an
 * audit entry only when the database delete succeeds.
 */
using CalvaLin.Dal;
using System.Data;
using System.Linq;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using System.Transactions;
using CalvaLin.Audit;
using System.ComponentModel;
using Vellaza.Qasa.BusinessEntities;

namespace CalvaLin.Bll
{
    [DataObject]
    public static class CanvassDetailManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static CanvassDetailCollection GetList()
        {
            CanvassDetailCriteria canvassdetailCriteria = new CanvassDetailCriteria();
            return GetList(canvassdetailCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanvassDetailCollection GetList(CanvassDetailCriteria canvassdetailCriteria)
        {
            // Returns the database result unchanged, with no sorting or paging at this layer.
            return CanvassDetailDB.GetList(canvassdetailCriteria);
        }
        public static int SelectCountForGetList(CanvassDetailCriteria canvassdetailCriteria)
        {
            return CanvassDetailDB.SelectCountForGetList(canvassdetailCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CanvassDetail GetItem(int id)
        {
            CanvassDetail myCanvassDetail = CanvassDetailDB.GetItem(id);

            return myCanvassDetail;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(CanvassDetail myCanvassDetail)
        {
            if (myCanvassDetail.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save an invalid canvassdetail. Please make sure Validate() returns true before you call Save.");
            }
            else
            {
                // Suppress keeps the detail, supplier and audit writes outside any transaction the
                // caller has open.
                using (TransactionScope myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))
                {
                    // The update diff must be taken before the save because it reloads the stored
                    // row for comparison.
                    if (myCanvassDetail.mId != 0)
                        AuditUpdate(myCanvassDetail);

                    int id = CanvassDetailDB.Save(myCanvassDetail);

                    // Children are saved after the parent so that a newly inserted detail's id is
                    // available; a null collection skips this step.
                    if (myCanvassDetail.mCanvassDetailSupplierCollection != null)
                    {
                        foreach (CanvassDetailSupplier myCanvassDetailSupplier in myCanvassDetail.mCanvassDetailSupplierCollection)
                        {
                            // Each supplier is pointed at the saved detail's id and given the
                            // parent's user id before its own save, which also covers new details
                            // whose id was 0.
                            myCanvassDetailSupplier.mCanvassDetailId = id;
                            myCanvassDetailSupplier.mUserId = myCanvassDetail.mUserId;
                            CanvassDetailSupplierManager.Save(myCanvassDetailSupplier);
                        }
                    }

                    // mId is still the value passed in because it is updated only below, so zero
                    // marks an insert to be logged with the new id.
                    if (myCanvassDetail.mId == 0)
                        AuditInsert(myCanvassDetail, id);

                    myCanvassDetail.mId = id;
                    myTransactionScope.Complete();

                    return id;
                }
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(CanvassDetail myCanvassDetail)
        {
            // Only a delete that the database reports as successful is audited and returns the id;
            // otherwise the result is 0.
            if (CanvassDetailDB.Delete(myCanvassDetail.mId))
            {
                AuditDelete(myCanvassDetail);
                return myCanvassDetail.mId;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes one insert audit row for the new id through AuditDB, credited to the detail's
        /// mUserId.
        /// </summary>
        private static void AuditInsert(CanvassDetail myCanvassDetail, int id)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
            myAudit.mUserId = myCanvassDetail.mUserId;
            myAudit.mTableId = (byte)enumAuditableTable.CanvassDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(CanvassDetail myCanvassDetail)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();
            myAudit.mUserId = myCanvassDetail.mUserId;
            myAudit.mTableId = (byte)enumAuditableTable.CanvassDetail;
            myAudit.mRowId = myCanvassDetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(CanvassDetail myCanvassDetail)
        {
            // Fetches the stored row so CanvassDetailAudit can compare old and new values; each
            // resulting entry is saved via AuditManager, and a null collection writes nothing.
            CanvassDetail oldCanvassDetail = CanvassDetailManager.GetItem(myCanvassDetail.mId);
            CalvaLin.BusinessEntities.AuditCollection myAuditCollection = CalvaLin.Audit.CanvassDetailAudit.Audit(myCanvassDetail, oldCanvassDetail);

            if (myAuditCollection != null)
            {
                foreach (CalvaLin.BusinessEntities.Audit myAudit in myAuditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }
    }
}
