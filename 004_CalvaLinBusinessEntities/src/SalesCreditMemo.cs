/*
 * Header for a sales credit memo against one sales invoice and customer, with amount, particulars,
 * attention target, preparer, approver, attachments and status counters.
 */
using Qtech.Qasa.BusinessEntities;
using System;

namespace CalvaLin.BusinessEntities
{
    public class SalesCreditMemo : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public DateTime mDate { get; set; }
        public string mNumber { get; set; }
        public int mCustomerId { get; set; }
        public string mTin { get; set; }
        public int mSalesInvoiceId { get; set; }
        /// <summary>
        /// mCurrencyById is an int id, and the currency name is not kept on this class.
        /// </summary>
        public int mCurrencyById { get; set; }
        public decimal mAmount { get; set; }
        public int mAttentionId { get; set; }
        /// <summary>
        /// mAttentionType is a free string beside mAttentionId, so the kind of id is given as text
        /// and not checked.
        /// </summary>
        public string mAttentionType { get; set; }
        public int mPreparedById { get; set; }
        public int mApprovedById { get; set; }
        /// <summary>
        /// mApprovedDate is non-nullable and reads DateTime.MinValue until it is set.
        /// </summary>
        public DateTime mApprovedDate { get; set; }
        public bool mPost { get; set; }
        public string mParticulars { get; set; }

        #endregion

        #region Other Properties

        public string mCustomerIdName { get; set; }
        public string mPreparedByName { get; set; }
        public string mApprovedByName { get; set; }
        public string mSalesInvoiceNo { get; set; }
        #endregion

        #region Collection Property

        /// <summary>
        /// The attachment lists keep current files apart from deleted ones, and both start null.
        /// </summary>
        public AttachedFilesCollection mAttachedFilesCollection { get; set; }
        public AttachedFilesCollection mDeletedAttachedFilesCollection { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        public int mApproved { get; set; }
        public int mCancelled { get; set; }
        public int mForApproval { get; set; }
        public int mInvoiced { get; set; }
        public int mTotal { get; set; }

        #endregion
    }
}
