/*
 * Lists, counts, fetches, saves and deletes sales invoices through SalesInvoiceDB, and sorts and
 * pages the lists in memory. Save is the core of the file. It validates the invoice and stores the
 * header. It then saves and deletes its detail rows through SalesInvoiceDetailManager using the
 * new header id. Along the way it writes audit records, user messages and notification log
 * entries. The header update audit reads the stored invoice before it is overwritten, while the
 * insert steps need the id that the save returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Transactions;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Audit;
using CalvaLin.Validation;
using Vellaza.Qasa.Utilities;

namespace CalvaLin.Bll
{
    [DataObject]
    public static class SalesInvoiceManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static SalesInvoiceCollection GetList()
        {
            SalesInvoiceCriteria mySalesInvoiceCriteria = new SalesInvoiceCriteria();
            return SalesInvoiceManager.GetList(mySalesInvoiceCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesInvoiceCollection GetList(string sortExpression)
        {
            SalesInvoiceCriteria mySalesInvoiceCriteria = new SalesInvoiceCriteria();
            return SalesInvoiceManager.GetList(mySalesInvoiceCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesInvoiceCollection GetList(int startRowIndex, int maximumRows)
        {
            SalesInvoiceCriteria mySalesInvoiceCriteria = new SalesInvoiceCriteria();
            return SalesInvoiceManager.GetList(mySalesInvoiceCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesInvoiceCollection GetList(SalesInvoiceCriteria salesinvoiceCriteria)
        {
            return SalesInvoiceManager.GetList(salesinvoiceCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Sorting and paging happen after the full fetch. Example: startRowIndex 0 with
        /// maximumRows 25 returns the first 25 sorted rows, and -1 for either value returns
        /// everything.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesInvoiceCollection GetList(SalesInvoiceCriteria salesinvoiceCriteria, string sortExpression,
            int startRowIndex, int maximumRows)
        {
            SalesInvoiceCollection salesinvoiceCollection = SalesInvoiceDB.GetList(salesinvoiceCriteria);

            // Sort if a sort expression has been assigned
            if (!string.IsNullOrEmpty(sortExpression))
            {
                salesinvoiceCollection.Sort(new SalesInvoiceComparer(sortExpression));
            }

            //perform row paging as appropriate
            if ((startRowIndex >= 0) && (maximumRows > 0))
            {
                return new SalesInvoiceCollection(salesinvoiceCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
            {
                return salesinvoiceCollection;
            }
        }

        /// <summary>
        /// Gives the total row count for the same criteria, so a paged GetList can be paired with a
        /// pager.
        /// </summary>
        public static int SelectCountForGetList(SalesInvoiceCriteria salesinvoiceCriteria)
        {
            return SalesInvoiceDB.SelectCountForGetList(salesinvoiceCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static SalesInvoice GetItem(int id)
        {
            SalesInvoice salesinvoice = SalesInvoiceDB.GetItem(id);
            return salesinvoice;
        }

        /// <summary>
        /// Returns the invoice id. For a new invoice the id is created by the header save and
        /// copied into mId only at the end, because the insert branch tests for an mId of 0.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SalesInvoice mySalesInvoice)
        {
            if (!mySalesInvoice.Validate())
            {
                throw new InvalidSaveOperationException(
                "Can't save an invalid salesinvoice. Please make sure Validate() returns true before you call Save.");
            }

            // With Suppress there is no ambient transaction. Each nested detail save opens its own
            // suppressed scope, so a throw partway through leaves the steps already done in place.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The message and the field audit run only for an existing invoice, and before the
                // save, so the audit can still read the old stored values.
                if (mySalesInvoice.mId != 0)
                {
                    MessageUtil.TransactChanged(mySalesInvoice.mNumber);
                    AuditUpdate(mySalesInvoice);
                }
                int id = SalesInvoiceDB.Save(mySalesInvoice);
                if (mySalesInvoice.mSalesInvoiceDetailCollection != null)
                {
                    // Each detail gets the header id as its foreign key, which is only known after
                    // the header save, and inherits the invoice's user for its audit rows. A
                    // detail that fails validation throws from SalesInvoiceDetailManager.Save
                    // after the header and any earlier details have been saved.
                    foreach (SalesInvoiceDetail item in mySalesInvoice.mSalesInvoiceDetailCollection)
                    {
                        item.mSalesinvoiceId = id;
                        item.mUserId = mySalesInvoice.mUserId;
                        SalesInvoiceDetailManager.Save(item);
                    }
                 }

                if (mySalesInvoice.mDeletedSalesInvoiceDetailCollection != null)
                {
                    // Removed details are deleted one by one and take on the invoice's user, so
                    // their delete audits name the same user as the header.
                    foreach (SalesInvoiceDetail item in mySalesInvoice.mDeletedSalesInvoiceDetailCollection)
                    {
                        item.mUserId = mySalesInvoice.mUserId;
                        SalesInvoiceDetailManager.Delete(item);
                    }
                }

                // A cancel notification is logged on every save where mCancelledBy is non-empty,
                // not only the first, and it uses the number held on the passed object.
                if (!string.IsNullOrEmpty(mySalesInvoice.mCancelledBy))
                    NotificationLogsDB.SaveNotif(mySalesInvoice.mUserId, id, mySalesInvoice.mNumber + " " + NotificationLogsMessages.transaction_cancelled, (int)enumAuditableTable.SalesInvoice, NotificationLogsMessages.transaction);

                if (mySalesInvoice.mId == 0)
                {
                    AuditInsert(mySalesInvoice, id);
                    // Re-reads the stored invoice and uses its mNumber for the saved message and
                    // the posted notification, rather than the value held on the passed object.
                    SalesInvoice salesInvoice = GetItem(id);
                    MessageUtil.TransactSaved(salesInvoice.mNumber);
                    NotificationLogsDB.SaveNotif(mySalesInvoice.mUserId, id, salesInvoice.mNumber + " " + NotificationLogsMessages.transaction_posted, (int)enumAuditableTable.SalesInvoice, NotificationLogsMessages.transaction);
                }

                mySalesInvoice.mId = id;
                ts.Complete();
                return id;
            }
        }

        /// <summary>
        /// The delete audit is written only when the database reports success; the method returns
        /// the id then and 0 otherwise.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SalesInvoice mySalesInvoice)
        {
            if (SalesInvoiceDB.Delete(mySalesInvoice.mId))
            {
                AuditDelete(mySalesInvoice);
                return mySalesInvoice.mId;
            }
            return 0;
        }

        #region Audit SECTION
        private static void AuditInsert(SalesInvoice mySalesInvoice, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = mySalesInvoice.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesInvoice;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }
        private static void AuditDelete(SalesInvoice mySalesInvoice)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = mySalesInvoice.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.SalesInvoice;
            myAudit.mRowId = mySalesInvoice.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Compares the incoming invoice with the stored one and saves each returned field-level
        /// audit entry; a null collection writes nothing.
        /// </summary>
        private static void AuditUpdate(SalesInvoice mySalesInvoice)
        {
            SalesInvoice salesinvoiceOld = SalesInvoiceManager.GetItem(mySalesInvoice.mId);
            AuditCollection myAuditCollection = SalesInvoiceAudit.Audit(mySalesInvoice, salesinvoiceOld);
            if (myAuditCollection != null)
            {
                foreach (BusinessEntities.Audit fieldAudit in myAuditCollection)
                {
                    AuditManager.AuditSave(false, fieldAudit);
                }
            }
        }
        #endregion

        #region Comparer Class
        private class SalesInvoiceComparer : IComparer<SalesInvoice>
        {
            private string _sortColumn;
            private bool _reverse;

            public SalesInvoiceComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // Any expression ending in " desc", in any case, is descending. Example: "field
                // desc" leaves _sortColumn "field".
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

            public int Compare(SalesInvoice x, SalesInvoice y)
            {
                int result = 0;
                // Only FIELD, matched case-insensitively, compares anything (mRemarks, ignoring
                // case); every other column gives 0 for all pairs.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        result = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;                                                                                    
                    default:
                        break;
                }

                int modifier = 1;
                if (_reverse)
                {
                    modifier = -1;
                }
                return result * modifier;
            }
        }
        #endregion
    }
}
