/*
 * Purchase debit memo header shaped almost like the credit memo. It has supplier and purchase
 * order ids, an amount and particulars, and a single attached file. It also carries an
 * attached-files collection pair, cancellation data and int counters.
 */
using System;
using Qtech.Qasa.BusinessEntities;

namespace CalvaLin.BusinessEntities
{
    public class PurchaseDebitMemo : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public DateTime mDate { get; set; }
        public string mNumber { get; set; }
        public int mSupplierId { get; set; }
        public int mPurchaseOrderId { get; set; }
        public decimal mAmount { get; set; }
        public string mParticulars { get; set; }
        public int mPreparedById { get; set; }
        public bool mPost { get; set; }
        public string mTin { get; set; }
        public string mReceivingNo { get; set; }
        public bool mConfirm { get; set; }
        /// <summary>
        /// This is non-null only when assigned; it is a single file held alongside
        /// mAttachedFilesCollection, not inside it.
        /// </summary>
        public byte[] mFileAttached { get; set; }
        public string mFileName { get; set; }
        public string mFileType { get; set; }
        public string mAccomplishmentPeriod { get; set; }

        //extra fields for display
        public string mCheckedByName { get; set; }
        public string mPreparedByName { get; set; }
        public string mSupplierIdName { get; set; }
        /// <summary>
        /// This is named mPurchaseOrderIdNumber here, unlike mPurchaseOrderNumber on
        /// PurchaseCreditMemo, so shared code cannot read both memos through one property name.
        /// </summary>
        public string mPurchaseOrderIdNumber { get; set; }

        public AttachedFilesCollection mAttachedFilesCollection { get; set; }
        public AttachedFilesCollection mDeletedAttachedFilesCollection { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        public int mApproved { get; set; }
        public int mCancelled { get; set; }
        public int mForChecking { get; set; }
        /// <summary>
        /// mTotal is an independent int; nothing here adds mApproved, mCancelled and mForChecking
        /// into it.
        /// </summary>
        public int mTotal { get; set; }

    } //end of Purchase Debit Memo class
}
