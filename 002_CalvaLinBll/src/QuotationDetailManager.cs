/*
 * Exposes quotation detail rows to data-bound pages as static list, fetch, save and delete
 * operations over QuotationDetailDB, with in-memory sorting and paging and an audit record for
 * each change. Save checks Validate first, audits an update against the stored row before writing,
 * and audits an insert with the id the write returns. Delete audits only when the database reports
 * that a row was removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.Audit;
using System.Transactions;

namespace CalvaLin.Bll
{
    using Audit = CalvaLin.BusinessEntities.Audit;

    [DataObject]
    public static class QuotationDetailManager
    {

        #region GetList
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static QuotationDetailCollection GetList()
        {
            // The parameterless and partial overloads forward to the four-argument GetList with an
            // empty criteria object, an empty sort and -1 paging values.
            QuotationDetailCriteria quotationdetailCriteria = new QuotationDetailCriteria();
            return GetList(quotationdetailCriteria, string.Empty, -1, -1);
        }
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static QuotationDetailCollection GetList(string sortExpression)
        {
            QuotationDetailCriteria quotationdetailCriteria = new QuotationDetailCriteria();
            return GetList(quotationdetailCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static QuotationDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            QuotationDetailCriteria quotationdetailCriteria = new QuotationDetailCriteria();
            return GetList(quotationdetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static QuotationDetailCollection GetList(QuotationDetailCriteria quotationdetailCriteria)
        {
            return GetList(quotationdetailCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static QuotationDetailCollection GetList(QuotationDetailCriteria quotationdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The full matching set is loaded from the database, and sorting and paging then run
            // on it in memory.
            QuotationDetailCollection quotationdetailCollection = QuotationDetailDB.GetList(quotationdetailCriteria);
            //sort it
            if (!string.IsNullOrEmpty(sortExpression))
                quotationdetailCollection.Sort(new QuotationDetailComparer(sortExpression));

            //truncate it.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                // For example, start 0 with size 25 keeps the first 25 rows, while a negative
                // start or a size of 0 returns the whole list.
                return new QuotationDetailCollection(quotationdetailCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }

            return quotationdetailCollection;
        }

        public static int SelectCountForGetList(QuotationDetailCriteria quotationdetailCriteria)
        {
            return QuotationDetailDB.SelectCountForGetList(quotationdetailCriteria);
        }

        #endregion

        #region GetItem
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static QuotationDetail GetItem(int id)
        {
            QuotationDetail quotationdetail = QuotationDetailDB.GetItem(id);
            return quotationdetail;
        }

        #endregion

        #region Save
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(QuotationDetail myQuotationDetail)
        {
            //if not valid, throw.
            if (!myQuotationDetail.Validate())
            {
                // A validation failure throws before any write or audit happens.
                throw new InvalidSaveOperationException("Can't save an invalid quotationdetail. Please make sure Validate() returns true before you call Save.");
            }
            // Suppress keeps these writes out of any ambient transaction, so Complete does not
            // roll back the audit or the save if the other one throws.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The update audit comes before the write because it compares against the row
                // still stored under mId.
                if (myQuotationDetail.mId != 0) AuditUpdate(myQuotationDetail);

                int id = QuotationDetailDB.Save(myQuotationDetail);
                // mId is still the incoming value here, so zero marks a new row, and the insert
                // audit uses the id just returned.
                if (myQuotationDetail.mId == 0) AuditInsert(myQuotationDetail, id);
                // Storing the id lets the caller see the key and makes a later Save of the same
                // object an update.
                myQuotationDetail.mId = id;
                transaction.Complete();
                return id;
            }
        }


        #endregion

        #region Delete
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(QuotationDetail myQuotationDetail)
        {
            // Returns the row id when the delete succeeds and 0 otherwise, and writes the audit
            // only on success.
            if (QuotationDetailDB.Delete(myQuotationDetail.mId))
            {
                AuditDelete(myQuotationDetail);
                return myQuotationDetail.mId;
            }
            else
            return 0;
        }

        #endregion

        #region Audit
        /// <summary>
        /// Insert and delete audits write one row naming the user, table, row and action.
        /// </summary>
        private static void AuditInsert(QuotationDetail myQuotationDetail, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myQuotationDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.QuotationDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }
        private static void AuditDelete(QuotationDetail myQuotationDetail)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myQuotationDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.QuotationDetail;
            myAudit.mRowId = myQuotationDetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }
        /// <summary>
        /// Entries come from comparing the incoming detail with the stored one, and a null
        /// collection means nothing is saved.
        /// </summary>
        private static void AuditUpdate(QuotationDetail myQuotationDetail)
        {
            QuotationDetail oldData = QuotationDetailManager.GetItem(myQuotationDetail.mId);
            AuditCollection myAuditCollection = QuotationDetailAudit.Audit(myQuotationDetail, oldData);
            if (myAuditCollection != null)
            {
                foreach (Audit myAudit in myAuditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }
        #endregion

        class QuotationDetailComparer : System.Collections.Generic.IComparer<QuotationDetail>
        {
            string _sortColumn;
            bool _reverse;
            public QuotationDetailComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // A trailing " desc" in any case sets descending order and is cut off to leave the
                // column name; for example, "Price desc" gives column "Price" with _reverse true.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                else
                    _sortColumn = sortExpression;
            }
            public int Compare(QuotationDetail x, QuotationDetail y)
            {
                int comparisonResult = 0;

               

                // Descending order is obtained by negating the comparison result.
                var reverseMultiplier = 1;
                if (_reverse)
                {
                    reverseMultiplier = -1;
                }

                return comparisonResult * reverseMultiplier;
            }
        }

    }
}
