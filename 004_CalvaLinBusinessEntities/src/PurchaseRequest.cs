/*
 * Carries purchase request data as plain auto-properties over BusinessBase. It holds int ids for
 * people and organisational units, matching name strings, three designation strings, two detail
 * collections, signature byte arrays and ints ending with mTotal. There is no logic, so
 * collections and byte arrays start null and ints start at 0 until assigned.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class PurchaseRequest : BusinessBase
    {
        public override int mId { get; set; }
        /// <summary>
        /// mCanvassId is a string, unlike the int ids around it, so comparing it with an int id
        /// needs a conversion.
        /// </summary>
        public string mCanvassId { get; set; }
        public DateTime mDate { get; set; }
        public DateTime mDateRequired { get; set; }
        public string mNumber { get; set; }
        public int mRequestedById { get; set; }
        public int mDepartmentById { get; set; }
        public int mDivisionById { get; set; }
        public int mSectionById { get; set; }
        public int mPreparedById { get; set; }
        public int mCheckedById { get; set; }
        public int mApprovedById { get; set; }
        public int mReceivedById { get; set; }
        public int mRsmRefId { get; set; }
        public string mPurpose { get; set; }
        public bool mPost { get; set; }
        public int mSupplierId { get; set; }
        public string mPaymentTerms { get; set; }
        public string mBrowseBtnFrom { get; set; }
        public string mRsmNumber { get; set; }
        public bool mSelectedItem { get; set; }
        public string mDepartmentByName { get; set; }
        public string mPurchaseOrderNo { get; set; }
        public string mCanvassNo { get; set; }
        public string mCheckedByName { get; set; }
        public string mPreparedByName { get; set; }
        public string mApprovedByName { get; set; }
        public string mRequestedByName { get; set; }

        /// <summary>
        /// Unlike the other members, these three have no m prefix; use the names exactly as written
        /// when binding or copying them.
        /// </summary>
        public string PreparedByDesignation { get; set; }
        public string CheckedByDesignation { get; set; }
        public string ApprovedByDesignation { get; set; }

		/// <summary>
		/// Both detail collections start null; assign them before adding or iterating.
		/// </summary>
		public PurchaseRequestDetailCollection mPurchaseRequestDetailCollection { get; set; }
		public PurchaseRequestDetailCollection mDeletedPurchaseRequestDetailCollection { get; set; }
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
		public int mOrdered { get; set; }
		public byte[] mPreparedBySignature { get; set; }
		public int mTotal { get; set; }
	}
}
