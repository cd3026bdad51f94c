/*
 * Header for returning goods to a supplier. It records disposition, settlement method and pull-out
 * date, the ids and names of the people involved, and owns detail lines, shipping labels and two
 * pairs of attachment collections. Each detail or attachment pair keeps current entries apart from
 * deleted ones. Cancellation fields and int status counters sit alongside the collections.
 */
using Qtech.Qasa.BusinessEntities;
using System;

namespace CalvaLin.BusinessEntities
{
    public class ReturnToSupplier : BusinessBase
    {
        #region Forms Property

        public override int mId { get; set; }

        public DateTime mDate { get; set; }
        public string mNumber { get; set; }
        /// <summary>
        /// mNcmId is a string here, while detail lines hold an int mNcmIds, so the id is not the
        /// same type on the header and on its lines.
        /// </summary>
        public string mNcmId { get; set; }
        public string mPurchaseOrderNo { get; set; }
        public int mSupplierId { get; set; }
        public string mDisposition { get; set; }
        public string mSettlementMethod { get; set; }
        public DateTime mPullOutDate { get; set; }
        public int mPreparedById { get; set; }
        public int mNotedById { get; set; }
        public int mIssuedById { get; set; }
        public int mReceivedById { get; set; }
        public bool mPost { get; set; }

        #endregion

        #region Other Properties

        public string mNcmNo { get; set; }
        public string mSupplierName { get; set; }
        public string mPreparedByName { get; set; }
        public string mNotedByName { get; set; }
        public string mIssuedByName { get; set; }
        
        public string mProductCode { get; set; }
        public string mProductName { get; set; }

        #endregion
        #region Collection Property

        /// <summary>
        /// None of the collections has an initializer, so each is null until assigned and must be
        /// set or checked before use.
        /// </summary>
        public ReturnToSupplierDetailCollection mReturnToSupplierDetailCollection { get; set; }
        public ReturnToSupplierDetailCollection mDeletedReturnToSupplierDetailCollection { get; set; }
        public ReturnToSupplierShippingLabelCollection mReturnToSupplierShippingLabelCollection { get; set; }
        public AttachedFilesCollection mAttachedFilesCollection { get; set; }
        public AttachedFilesCollection mDeletedAttachedFilesCollection { get; set; }
        /// <summary>
        /// The pair with the suffix 1 is a second, independent attachment set. Files added to one
        /// list do not appear in the other.
        /// </summary>
        public AttachedFilesCollection mAttachedFilesCollection1 { get; set; }
        public AttachedFilesCollection mDeletedAttachedFilesCollection1 { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        public int mApproved { get; set; }
        public int mCancelled { get; set; }
        public int mDisapproved { get; set; }
        public int mForApproval { get; set; }
        public int mForNotation { get; set; }
        public int mTotal { get; set; }
        #endregion

    }
}
