/*
 * Carries receiving data as plain auto-properties over BusinessBase. It holds linked purchase
 * order and supplier ids with display strings, document number strings, person ids and names, and
 * single-product fields such as mProductCode and mQty. It also has two detail collections,
 * signature byte arrays and ints ending with mTotal. There is no logic: collections and byte
 * arrays start null, numbers start at 0, and the DateTime members read DateTime.MinValue until
 * set.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class Receiving : BusinessBase
    {
        /// <summary>
        /// Overrides the base mId; BusinessBase must declare it virtual or abstract.
        /// </summary>
        public override int mId { get; set; }
        /// <summary>
        /// mDateFiled and mDate are separate; nothing here keeps them equal.
        /// </summary>
        public DateTime mDateFiled { get; set; }
        public DateTime mDate { get; set; }
        public string mNumber { get; set; }
        public int mPurchaseOrderId { get; set; }
        public int mSupplierId { get; set; }
        public string mDrNo { get; set; }
        public string mInvoiceNo { get; set; }
        public string mIedNo { get; set; }
        public int mPreparedById { get; set; }
        public int mCheckedById { get; set; }
        public int mApprovedById { get; set; }
        public int mPostedById { get; set; }
        public bool mPost { get; set; }
        public int mCompanyNamesId { get; set; }
        public string mOtherStatus { get; set; }
        public string mSupplierName { get; set; }
        public string mApprovedByName { get; set; }
        public string mPostedByName { get; set; }
        public string mCheckedByName { get; set; }
        public string mPreparedByName { get; set; }
        public string mPurchaseOrderNo { get; set; }
        public string mInspectionTimeLimit { get; set; }
        /// <summary>
        /// Product fields sit on this record as well as on ReceivingDetail lines, and the two are
        /// not linked.
        /// </summary>
        public string mProductCode { get; set; }
        public string mProductName { get; set; }
        public string mUnit { get; set; }
        public decimal mQty { get; set; }
        public DateTime mDateRequired { get; set; }
        public string mPayments { get; set; }
        public string mTransactionType { get; set; }
        /// <summary>
        /// Both detail collections start null; assign them before adding or iterating.
        /// </summary>
        public ReceivingDetailCollection mReceivingDetailCollection { get; set; }
        public ReceivingDetailCollection mDeletedReceivingDetailCollection { get; set; }
        public string mRemarks { get; set; }
        public bool mIsReprinted { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        public int mApproved { get; set; }
        /// <summary>
        /// Signature byte arrays are null unless set.
        /// </summary>
        public byte[] mApprovedBySignature { get; set; }
        public int mCancelled { get; set; }
        public byte[] mCheckedBySignature { get; set; }
        public int mForApproval { get; set; }
        public int mForChecking { get; set; }
        public byte[] mPreparedBySignature { get; set; }
        public int mTotal { get; set; }
    }
}
