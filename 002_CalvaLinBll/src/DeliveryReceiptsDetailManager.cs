/*
 * Wraps DeliveryReceiptsDetailDB with list, fetch, save and delete calls for delivery receipt
 * detail rows, adding in-memory sorting, paging and audit writes. The GetList overloads all reach
 * the four-argument version, with defaults of an empty criteria, no sort and -1 paging. Save
 * validates first. For an existing row it writes the update audit before the database save so the
 * old row can still be read, and for a new row it writes the insert audit after the save using the
 * returned id. Delete audits only after a successful data-layer delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.Audit;





namespace CalvaLin.Bll
{
    /// <summary>
    /// The System.ComponentModel DataObject attributes let designer data-source tools offer these
    /// static methods as select, update and delete operations.
    /// </summary>
    [DataObject(true)]
    public static class DeliveryReceiptsDetailManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static DeliveryReceiptsDetailCollection GetList()
        {
            DeliveryReceiptsDetailCriteria deliveryreceiptsdetailCriteria = new DeliveryReceiptsDetailCriteria();
            return GetList(deliveryreceiptsdetailCriteria, String.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DeliveryReceiptsDetailCollection GetList(string sortExpression)
        {
            DeliveryReceiptsDetailCriteria deliveryreceiptsdetailCriteria = new DeliveryReceiptsDetailCriteria();
            return GetList(deliveryreceiptsdetailCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DeliveryReceiptsDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            DeliveryReceiptsDetailCriteria deliveryreceiptsdetailCriteria = new DeliveryReceiptsDetailCriteria();
            return GetList(deliveryreceiptsdetailCriteria, String.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DeliveryReceiptsDetailCollection GetList(DeliveryReceiptsDetailCriteria deliveryreceiptsdetailCriteria)
        {
            return GetList(deliveryreceiptsdetailCriteria, String.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DeliveryReceiptsDetailCollection GetList(DeliveryReceiptsDetailCriteria deliveryreceiptsdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // All rows matching the criteria are loaded here, and sorting and paging then happen
            // in memory on that full list.
            DeliveryReceiptsDetailCollection DeliveryReceiptsDetailCol = DeliveryReceiptsDetailDB.GetList(deliveryreceiptsdetailCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                DeliveryReceiptsDetailCol.Sort(new DeliveryReceiptsDetailComparer(sortExpression));
            }

            // Both start 0 or more and maximumRows above 0 are needed for paging. Start 10 with
            // maximumRows 5 returns sorted rows 10 through 14, and a start beyond the count gives
            // an empty collection. With -1 values the full loaded collection is returned.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new DeliveryReceiptsDetailCollection(
                    DeliveryReceiptsDetailCol.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return DeliveryReceiptsDetailCol;
        }

        /// <summary>
        /// The count is taken from the data layer for the same criteria, without sort or paging.
        /// </summary>
        public static int SelectCountForGetList(DeliveryReceiptsDetailCriteria deliveryreceiptsdetailCriteria)
        {
            return DeliveryReceiptsDetailDB.SelectCountForGetList(deliveryreceiptsdetailCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DeliveryReceiptsDetail GetItem(int id)
        {
            DeliveryReceiptsDetail deliveryreceiptsdetail = DeliveryReceiptsDetailDB.GetItem(id);
            return deliveryreceiptsdetail;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(DeliveryReceiptsDetail myDeliveryReceiptsDetail)
        {
            // Invalid input throws before any audit or database write takes place.
            if (!myDeliveryReceiptsDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid deliveryreceiptsdetail. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress keeps the audit writes and the row save out of any ambient transaction, so
            // each commits independently and an exception later in the body does not roll back
            // earlier ones.
            using (System.Transactions.TransactionScope txscope = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            {

                // The update audit must come before the save, because it reloads the stored row to
                // find what changed.
                if (myDeliveryReceiptsDetail.mId != 0) AuditUpdate(myDeliveryReceiptsDetail);

                int id = DeliveryReceiptsDetailDB.Save(myDeliveryReceiptsDetail);

                // mId has not yet been overwritten, so 0 here still means the row was new, and the
                // insert audit uses the id returned by the save.
                if (myDeliveryReceiptsDetail.mId == 0) AuditInsert(myDeliveryReceiptsDetail, id);

                // With the id written back, a repeat Save of this object is treated as an update.
                myDeliveryReceiptsDetail.mId = id;

                txscope.Complete();
                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(DeliveryReceiptsDetail myDeliveryReceiptsDetail)
        {
            // A successful delete is audited and returns the row id, while a failed one returns 0
            // without any audit.
            if (DeliveryReceiptsDetailDB.Delete(myDeliveryReceiptsDetail.mId))
            {
                AuditDelete(myDeliveryReceiptsDetail);
                return myDeliveryReceiptsDetail.mId;
            }

            return 0;
        }


        /// <summary>
        /// The insert audit row carries the entity's user, the table code, the new id and the
        /// Insert action, and is written straight through AuditDB.
        /// </summary>
        private static void AuditInsert(DeliveryReceiptsDetail myDeliveryReceiptsDetail, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myDeliveryReceiptsDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.DeliveryReceiptsDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(DeliveryReceiptsDetail myDeliveryReceiptsDetail)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myDeliveryReceiptsDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.DeliveryReceiptsDetail;
            myAudit.mRowId = myDeliveryReceiptsDetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(DeliveryReceiptsDetail myDeliveryReceiptsDetail)
        {
            // The row currently stored under the same id is the old side of the comparison. Each
            // resulting entry is saved through AuditManager, and a null collection skips the loop.
            DeliveryReceiptsDetail oldDeliveryReceiptsDetail = DeliveryReceiptsDetailManager.GetItem(myDeliveryReceiptsDetail.mId);
            AuditCollection myAuditCol = Audit.DeliveryReceiptsDetailAudit.Audit(myDeliveryReceiptsDetail, oldDeliveryReceiptsDetail);

            if (myAuditCol != null)
            {
                foreach (BusinessEntities.Audit myAudit in myAuditCol)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }



        class DeliveryReceiptsDetailComparer : IComparer<DeliveryReceiptsDetail>
        {
            private string _sortColumn;
            private bool _reverse;

            /// <summary>
            /// Reads a trailing " desc" in any case as descending and keeps the rest as the column
            /// name, so "Field desc" gives column "Field" with _reverse true.
            /// </summary>
            public DeliveryReceiptsDetailComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                if (_reverse)
                {
                    // Removing exactly five characters drops the " desc" suffix that the test
                    // above found.
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(DeliveryReceiptsDetail x, DeliveryReceiptsDetail y)
            {
                int CompareResult = 0;

                // Only FIELD, compared in any case, orders rows by mRemarks ordinally and ignoring
                // case. Any other column leaves all rows comparing equal.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        CompareResult = String.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                }

                int Position = 1;
                if (_reverse)
                {
                    Position = -1;
                }
                // The sign flip reverses the order: a -1 for "a" versus "b" becomes 1 when
                // descending.
                return CompareResult * Position;
            }
        }

    }
}
