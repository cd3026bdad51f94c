/*
 * Manages receiving records as a header plus detail lines, with audit rows and user notifications
 * around each change. The list pipeline fetches by criteria, then sorts and pages in memory, while
 * SelectCountForGetList asks the database for the total. Save writes the header first, then saves
 * each listed detail under the returned id and deletes the details marked for removal. For an
 * existing record with mCancelledBy set, it also removes every stored detail and logs a
 * cancellation notice. PrintUpdate and SaveInspectionTimeLimit change a stored row without
 * validation, and PrintUpdate audits by reading the row before and after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Transactions;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using Vellaza.Qasa.Utilities;
using CalvaLin.Validation;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
    [DataObjectAttribute()]
    public static class ReceivingManager
    {
        [DataObjectMethodAttribute(DataObjectMethodType.Select, true)]
        public static ReceivingCollection GetList()
        {
            ReceivingCriteria receivingCriteria = new ReceivingCriteria();
            // An empty sort and -1 paging values make the full overload return the fetched
            // collection unsorted and unpaged.
            return GetList(receivingCriteria, String.Empty, -1, -1);
        }



        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static ReceivingCollection GetList(string sortExpression)
        {
            ReceivingCriteria receivingCriteria = new ReceivingCriteria();
            return GetList(receivingCriteria, sortExpression, -1, -1);
        }



        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static ReceivingCollection GetList(int startRowIndex, int maximumRows)
        {
            ReceivingCriteria receivingCriteria = new ReceivingCriteria();
            return GetList(receivingCriteria, String.Empty, startRowIndex, maximumRows);
        }



        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static ReceivingCollection GetList(ReceivingCriteria receivingCriteria)
        {
            return GetList(receivingCriteria, String.Empty, -1, -1);
        }



        /// <summary>
        /// Fetches all matching receivings, sorts them if a sort expression is given, then slices
        /// them. For example, 30 rows with start 10 and max 10 return rows 10 to 19 in a new
        /// collection.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static ReceivingCollection GetList(ReceivingCriteria receivingCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            ReceivingCollection receivingCollection = ReceivingDB.GetList(receivingCriteria);

            if (!String.IsNullOrEmpty(sortExpression))
            {
                receivingCollection.Sort(new ReceivingComparer(sortExpression));
            }

            // Paging needs a non-negative start and a positive maximum. Any other pair returns the
            // fetched collection itself.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new ReceivingCollection(receivingCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
            {
                return receivingCollection;
            }
        }



        /// <summary>
        /// Counts matching rows in the database so a pager can work alongside GetList's in-memory
        /// paging.
        /// </summary>
        public static int SelectCountForGetList(ReceivingCriteria receivingCriteria)
        {
            return ReceivingDB.SelectCountForGetList(receivingCriteria);
        }



        /// <summary>
        /// Parses a sort expression into a column name and a descending flag.
        /// </summary>
        private class ReceivingComparer : IComparer<Receiving>
        {
            private string _sortColumn;
            private bool _reverse;

            public ReceivingComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // The " desc" suffix is matched without regard to case and then stripped. "Date
                // DESC" gives column "Date" with _reverse true, while "Date" alone stays as it is.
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

            public int Compare(Receiving x, Receiving y)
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
        /// Serves as the before snapshot for audits and as the source of the stored number after a
        /// posted insert.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static Receiving GetItem(int id)
        {

            return ReceivingDB.GetItem(id);
        }

        /// <summary>
        /// Applies the print update in the data layer and audits what changed. It returns the id on
        /// success, or 0 when the data layer reports failure, in which case nothing is audited.
        /// </summary>
        public static int PrintUpdate(Receiving myReceiving)
        {
            Receiving itemBeforePrint = GetItem(myReceiving.mId);
            if (ReceivingDB.PrintUpdate(myReceiving.mId))
            {
                // The stored row is read before and after the DB call, so the audit compares the
                // row as it was with the row that reflects the print update.
                Receiving itemAfterPrint = GetItem(myReceiving.mId);
                // The re-read row supplies the stored values, but the acting user comes from the
                // caller so the audit entries carry that user's id.
                itemAfterPrint.mUserId = myReceiving.mUserId;
                AuditCollection myAuditCollection = CalvaLin.Audit.ReceivingAudit.Audit(itemAfterPrint, itemBeforePrint);
                if (myAuditCollection != null)
                {
                    foreach (BusinessEntities.Audit itemAudit in myAuditCollection)
                    {
                        AuditManager.Save(itemAudit);
                    }
                }
                return myReceiving.mId;
            }
            else
            {
                return 0;
            }
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Update, true)]
        public static int Save(Receiving myReceiving)
        {
            // An invalid receiving throws before the header, any detail, any audit row or any
            // notification is written.
            if (!myReceiving.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid purchaseOrder. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress keeps the enclosed calls out of any ambient transaction. The header,
            // detail, audit and notification writes each commit on their own, and Complete does
            // not join them.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // For an existing record, the change message is raised and the stored header is
                // audited before the save overwrites it.
                if (myReceiving.mId != 0)
                {
                    MessageUtil.TransactChanged(myReceiving.mNumber);
                    AuditUpdate(myReceiving);
                }

                // The header is saved first because the details need its id. For a new receiving,
                // this is the id the save assigns.
                int id = ReceivingDB.Save(myReceiving);

                //Save receiving detail

                if (myReceiving.mReceivingDetailCollection != null)
                {
                    foreach (ReceivingDetail rdetail in myReceiving.mReceivingDetailCollection)
                    {
                        rdetail.mReceivingId = id;
                        rdetail.mUserId = myReceiving.mUserId;

                        ReceivingDetailManager.Save(rdetail);
                    }
                }

                // Details the caller removed are deleted one by one, under the header's user.
                if (myReceiving.mDeletedReceivingDetailCollection != null)
                {
                    foreach (ReceivingDetail rdetail in myReceiving.mDeletedReceivingDetailCollection)
                    {
                        rdetail.mUserId = myReceiving.mUserId;

                        ReceivingDetailManager.Delete(rdetail);
                    }
                }

                // Cancellation applies only to a record that already existed. Every detail stored
                // for it is read back and deleted, including any just saved above, and a
                // cancellation notice is logged under the receiving's number.
                if (!String.IsNullOrEmpty(myReceiving.mCancelledBy))
                {
                    if (myReceiving.mId > 0)
                    {
                        ReceivingDetailCriteria rdCriteria = new ReceivingDetailCriteria();

                        rdCriteria.mReceivingId = myReceiving.mId;

                        ReceivingDetailCollection myData = ReceivingDetailManager.GetList(rdCriteria);

                        foreach (ReceivingDetail rdetail in myData)
                        {
                            rdetail.mUserId = myReceiving.mUserId;

                            ReceivingDetailManager.Delete(rdetail);
                        }

                        NotificationLogsDB.SaveNotif(myReceiving.mUserId, myReceiving.mId, string.Format("{0} {1}", myReceiving.mNumber, NotificationLogsMessages.transaction_cancelled), Convert.ToInt32(enumAuditableTable.Receiving), NotificationLogsMessages.transaction);
                    }
                }

                // Insert-only path: one audit row for the new id, plus a posted message and
                // notification when mPost is set. An existing record that is posted gets neither
                // from this branch.
                if (myReceiving.mId == 0)
                {
                    AuditInsert(myReceiving, id);

                    if (myReceiving.mPost)
                    {
                        // The number is read back from the stored row instead of from myReceiving.
                        Receiving myNumber = ReceivingManager.GetItem(id);

                        MessageUtil.TransactSaved(myNumber.mNumber);

                        NotificationLogsDB.SaveNotif(myReceiving.mUserId, id, string.Format("{0} {1}", myNumber.mNumber, NotificationLogsMessages.transaction_posted), Convert.ToInt32(enumAuditableTable.Receiving), NotificationLogsMessages.transaction);
                    }
                }

                // The new id is assigned last, because the update, cancellation and insert checks
                // above all read the original mId.
                myReceiving.mId = id;

                ts.Complete();

                return id;
            }
        }



        [DataObjectMethodAttribute(DataObjectMethodType.Delete, true)]
        public static int Delete(Receiving myReceiving)
        {
            // Audits and returns the id only when the data layer confirms the delete. Otherwise it
            // returns 0. Detail rows are not touched here.
            if (ReceivingDB.Delete(myReceiving.mId))
            {
                AuditDelete(myReceiving);
                return myReceiving.mId;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes only mInspectionTimeLimit for mId, with no validation, audit or notification, and
        /// returns whatever the data layer's Update returns.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Update, true)]
        public static int SaveInspectionTimeLimit(Receiving myReceiving)
        {

            int id = ReceivingDB.Update(myReceiving.mId, myReceiving.mInspectionTimeLimit);
            return id;
        }

        /// <summary>
        /// Records one insert action under the Receiving table id for the id returned by the save,
        /// attributed to the header's mUserId.
        /// </summary>
        private static void AuditInsert(Receiving myReceiving, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myReceiving.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Receiving;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }



        /// <summary>
        /// Uses the receiving's own mId as the row id and is called only after a confirmed delete.
        /// </summary>
        private static void AuditDelete(Receiving myReceiving)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myReceiving.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Receiving;
            myAudit.mRowId = myReceiving.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }



        /// <summary>
        /// Compares the incoming header with the stored one through ReceivingAudit.Audit and saves
        /// each resulting entry through AuditManager. A null result records nothing.
        /// </summary>
        private static void AuditUpdate(Receiving myReceiving)
        {
            Receiving myOriginalData = ReceivingManager.GetItem(myReceiving.mId);

            AuditCollection myAuditCollection = CalvaLin.Audit.ReceivingAudit.Audit(myReceiving, myOriginalData);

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
