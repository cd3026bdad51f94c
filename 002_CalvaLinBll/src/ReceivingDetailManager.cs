/*
 * Exposes receiving detail reads, saves and deletes to data-bound controls as a data-object class,
 * delegating storage to ReceivingDetailDB and adding in-memory sorting, paging and audit rows. All
 * GetList overloads end in the four-argument one, which loads every match for the criteria, sorts,
 * then pages. Save validates, audits an update against the stored row before writing, and audits
 * an insert after writing, using the new id. Delete writes a delete audit row only when the
 * database reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
    [System.ComponentModel.DataObject]
    public static class ReceivingDetailManager
    {
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static ReceivingDetailCollection GetList()
        {
            ReceivingDetailCriteria receivingdetailCriteria = new ReceivingDetailCriteria();
            // An empty sort and -1 paging arguments make the main overload return the full list as
            // ReceivingDetailDB produced it.
            return GetList(receivingdetailCriteria, string.Empty, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ReceivingDetailCollection GetList(string sortExpression)
        {
            ReceivingDetailCriteria receivingdetailCriteria = new ReceivingDetailCriteria();
            return GetList(receivingdetailCriteria, sortExpression, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ReceivingDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            ReceivingDetailCriteria receivingdetailCriteria = new ReceivingDetailCriteria();
            return GetList(receivingdetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ReceivingDetailCollection GetList(ReceivingDetailCriteria receivingdetailCriteria)
        {
            return GetList(receivingdetailCriteria, string.Empty, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ReceivingDetailCollection GetList(ReceivingDetailCriteria receivingdetailCriteria, string sortExpression,
                                                 int startRowIndex, int maximumRows)
        {
            // Every row matching the criteria is loaded, and the sorting and paging below work on
            // that in-memory list.
            var list = ReceivingDetailDB.GetList(receivingdetailCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                // The nested comparer handles no column names, so every pair compares equal and
                // this sort imposes no order.
                list.Sort(new ReceivingDetailComparer(sortExpression));
            }

            // Paging needs a non-negative start and a positive size. Start 0 with size 25 returns
            // the first 25 items, while -1 for either argument returns the whole list.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new ReceivingDetailCollection(
                    list.Skip(
                        startRowIndex).Take(
                        maximumRows).ToList());
            }
            else
            {
                return list;
            }
        }

        // This method would be used in conjunction with the two overloads
        // of GetList that support paging.
        public static int SelectCountForGetList(ReceivingDetailCriteria receivingdetailCriteria)
        {
            return ReceivingDetailDB.SelectCountForGetList(
                receivingdetailCriteria);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static ReceivingDetail GetItem(int id)
        {
            // AuditUpdate loads the stored row through this method, not through
            // GetItemReceivingDetail.
            ReceivingDetail entry = ReceivingDetailDB.GetItem(id);
            return entry;
        }

        public static ReceivingDetail GetItemReceivingDetail(int id)
        {
            // Reads through ReceivingDetailDB.GetItemReceivingDetail, a separate data-layer call
            // from the one GetItem uses.
            ReceivingDetail entry = ReceivingDetailDB.GetItemReceivingDetail(id);
            return entry;
        }


        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static int Save(ReceivingDetail myReceivingDetail)
        {
            // ensure that the object is valid before 
            // trying to save to the database
            if (!myReceivingDetail.Validate())
            {
                // An invalid detail throws before any audit or database write.
                throw new InvalidSaveOperationException(
                    "Can't save an invalid receiving detail. Please make " +
                    "sure Validate() returns true before you call Save.");
            }
            // Suppress runs the enclosed calls with no ambient transaction, even when the caller
            // has one open.
            using (var scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The update audit runs before the save, since it compares the incoming values
                // with the row still stored in the database.
                if (myReceivingDetail.mId != 0)
                    AuditUpdate(myReceivingDetail);
                int id = ReceivingDetailDB.Save(myReceivingDetail);
                // mId is only overwritten after this test, so 0 here still marks an insert, which
                // is audited with the id the save returned.
                if (myReceivingDetail.mId == 0)
                    AuditInsert(myReceivingDetail,id);
                myReceivingDetail.mId = id;
                scope.Complete();
                return id;
            }
        }


        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static int Delete(ReceivingDetail myReceivingDetail)
        {
            // No dependency check precedes this delete. The audit row is written and the id
            // returned only on success, otherwise 0.
            if (ReceivingDetailDB.Delete(myReceivingDetail.mId))
            {
                AuditDelete(myReceivingDetail);
                return myReceivingDetail.mId;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Records one insert audit row for the receiving detail table, with the new id and the
        /// detail's user.
        /// </summary>
        static void AuditInsert(ReceivingDetail myReceivingDetail,int id)
        {
            var audit = new BusinessEntities.Audit();
            audit.mUserId = myReceivingDetail.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ReceivingDetail;
            audit.mRowId = id;
            audit.mActionId = (byte)Audit.enumAuditAction.Insert;
            AuditDB.Save(audit);
        }
        /// <summary>
        /// Records one delete audit row using the deleted id and the detail's user.
        /// </summary>
        static void AuditDelete(ReceivingDetail myReceivingDetail)
        {
            var audit = new BusinessEntities.Audit();
            audit.mUserId = myReceivingDetail.mUserId;
            audit.mTableId = (short)Audit.enumAuditableTable.ReceivingDetail;
            audit.mRowId = myReceivingDetail.mId;
            audit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(audit);
        }
        /// <summary>
        /// Compares the incoming detail with the stored one through
        /// Audit.ReceivingDetailAudit.Audit, and saves each returned entry through
        /// AuditManager.Save. A null result writes nothing.
        /// </summary>
        static void AuditUpdate(ReceivingDetail myReceivingDetail)
        {
            ReceivingDetail myOldReceivingDetail = GetItem(myReceivingDetail.mId);
            AuditCollection myCollection = Audit.ReceivingDetailAudit.Audit(myReceivingDetail, myOldReceivingDetail);

            if (myCollection != null)
            {
                foreach (var myAudit in myCollection)
                {
                    AuditManager.Save(myAudit);
                }

            }
        }

        /// <summary>
        /// Parses a column name with an optional " desc" suffix, as the customer comparer does, so
        /// "Qty desc" gives the column "Qty" with reversed order.
        /// </summary>
        private class ReceivingDetailComparer : IComparer<ReceivingDetail>
        {
            private string _sortColumn;
            private bool _reverse;
            public ReceivingDetailComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                _reverse =
                    sortExpression.ToUpperInvariant().EndsWith(
                        " desc",
                        StringComparison.OrdinalIgnoreCase);

                if (_reverse)
                {
                    _sortColumn =
                        sortExpression.Substring(
                            0,
                            sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(ReceivingDetail x, ReceivingDetail y)
            {
                int retVal;
                // With only a default branch, every column name gives 0, so the sort leaves no
                // defined order in either direction.
                switch (_sortColumn.ToUpperInvariant())
                {
                    default:
                        retVal = 0;
                        break;
                }

                // if this is a descending sort, invert the return value.
                int reverseModifier = 1;
                if (_reverse)
                {
                    reverseModifier = -1;
                }

                return retVal * reverseModifier;
            }
        }
    }

}
