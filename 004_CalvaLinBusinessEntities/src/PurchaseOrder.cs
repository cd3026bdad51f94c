/*
 * Carries purchase order data as plain auto-properties over BusinessBase. These are ids for linked
 * records with matching name strings, amounts and VAT flags, two detail collections, two
 * attachment collections from another namespace, signature byte arrays and a set of ints ending
 * with mTotal. There is no logic, so nothing keeps an id and its name in step. Every collection
 * and byte array is null until a caller assigns one. Non-nullable DateTime members such as
 * mDeliveryDate and mCancelledDate read DateTime.MinValue when unset.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class PurchaseOrder : BusinessBase
    {
        /// <summary>
        /// Overrides the base mId; BusinessBase must declare it virtual or abstract.
        /// </summary>
        public override int mId { get; set; }
        public DateTime mDate { get; set; }
        public DateTime mDeliveryDate { get; set; }
        public int mPurchaseRequestId { get; set; }
        public string mNumber { get; set; }
        public int mSupplierId { get; set; }
        public int mPreparedById { get; set; }
        public int mCheckedById { get; set; }
        public int mApprovedById { get; set; }
        public string mPaymentTerms { get; set; }
        public string mPurpose { get; set; }
        public bool mPost { get; set; }
        public int mCurrencyId { get; set; }
        public int mIncotermsId { get; set; }
        public DateTime mShipmentDate { get; set; }
        public int mModeOfPaymentById { get; set; }
        public int mTransactionBookById { get; set; }
        public string mTransactionType { get; set; }
        public string mCategoryType { get; set; }
        /// <summary>
        /// mIsVatInclusive, mIsAddVat and mIsExempt are independent bools that can all be true at
        /// once, and mAddVatValue keeps its value whatever mIsAddVat holds.
        /// </summary>
        public bool mIsVatInclusive { get; set; }
        public bool mIsAddVat { get; set; }
        public decimal mAddVatValue { get; set; }
        public bool mIsExempt { get; set; }
        public int mDepartmentId { get; set; }
        public int mNotedById { get; set; }
        public bool mWithQuote { get; set; }
        public string mSubjectForEmail { get; set; }
        public string mNotes { get; set; }
        public DateTime mGoodThruDate { get; set; }
        /// <summary>
        /// mPrNumber and mCanvassNo are strings held apart from mPurchaseRequestId; changing one
        /// does not update the others.
        /// </summary>
        public string mPrNumber { get; set; }
        public string mCanvassNo { get; set; }
        public int mDisapprovedById { get; set; }
        public string mDisapprovedRemarks { get; set; }
        /// <summary>
        /// Starts at 0 and is not added into any amount by this class.
        /// </summary>
        public decimal mAddtlCharges { get; set; }

        public string mModeOfPaymentByName { get; set; }
        public string mNotedByName { get; set; }
        public string mSupplierName { get; set; }
        public string mPreparedByName { get; set; }
        public string mCheckedByName { get; set; }
        public string mApprovedByName { get; set; }
        public string mTransactionBookByName { get; set; }
        public string mDisapprovedByName { get; set; }
        /// <summary>
        /// Non-nullable like the other dates here, so it reads DateTime.MinValue until set.
        /// </summary>
        public DateTime mApprovedByDate { get; set; }
        /// <summary>
        /// Both detail collections share a type and start null; assign them before adding or
        /// iterating.
        /// </summary>
        public PurchaseOrderDetailCollection mPurchaseOrderDetailCollection { get; set; }
        public PurchaseOrderDetailCollection mDeletedPurchaseOrderDetailCollection { get; set; }
        /// <summary>
        /// The attachment collections come from another namespace, referenced by full name, and
        /// also start null.
        /// </summary>
        public Vellaza.Qasa.BusinessEntities.AttachedFilesCollection mAttachedFilesCollection { get; set; }
        public Vellaza.Qasa.BusinessEntities.AttachedFilesCollection mDeletedAttachedFilesCollection { get; set; }
        public bool mIsReprinted { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        /// <summary>
        /// These ints and mTotal below hold no logic here; each starts at 0 and changes only when a
        /// caller assigns it.
        /// </summary>
        public int mApproved { get; set; }
        /// <summary>
        /// Signature byte arrays are null unless set, and a null array is distinct from an empty
        /// one.
        /// </summary>
        public byte[] mApprovedBySignature { get; set; }
        public int mCancelled { get; set; }
        public byte[] mCheckedBySignature { get; set; }
        public int mDisapproved { get; set; }
        public int mForApproval { get; set; }
        public int mForChecking { get; set; }
        public int mForNotation { get; set; }
        public byte[] mNotedBySignature { get; set; }
        public int mPartiallyReceived { get; set; }
        public byte[] mPreparedBySignature { get; set; }
        public int mReceived { get; set; }
        public int mTotal { get; set; }
}
}
