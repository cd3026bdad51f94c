/*
 * Serializable collection receipt header: customer and payment fields, check details, the people
 * who prepared, checked and approved it, cancellation fields, dashboard counters and two detail
 * collections, current and deleted. Only the preparer carries a signature image. No property has a
 * validation attribute, so Validate returns true for it.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity CollectionReceipts 
    /// </summary>
    [Serializable()]
    public class CollectionReceipts : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        public string mNumber { get; set; }
        public string mCrvNo { get; set; }
        public DateTime mDate { get; set; }
        public int mAccountsReceivableId { get; set; }
        public string mCustomerName { get; set; }
        public string mAddress { get; set; }
        public string mTinNo { get; set; }
        public int mPaymentTypeId { get; set; }
        public int mBankId { get; set; }
        /// <summary>
        /// Left unset it holds DateTime.MinValue, the default of the struct, so a missing check
        /// date shows only as that value.
        /// </summary>
        public DateTime mCheckDate { get; set; }
        public string mCheckNo { get; set; }
        public int mPreparedById { get; set; }
        public string mPreparedByName { get; set; }
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public byte[] mPreparedBySignature { get; set; }
        public int mCheckedById { get; set; }
        public string mCheckedByName { get; set; }
        public int mApprovedById { get; set; }
        public string mApprovedByName { get; set; }
        public string mPaymentFor { get; set; }
        public string mRemarks { get; set; }
        /// <summary>
        /// Both flags default to false on a new instance.
        /// </summary>
        public bool mPost { get; set; }
        public bool mDisable { get; set; }

        public string mCancelledBy { get; set; }
        /// <summary>
        /// DateTime.MinValue means not cancelled.
        /// </summary>
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }

        /// <summary>
        /// Dashboard counts, filled only by the transaction count query.
        /// </summary>
        public int mForChecking { get; set; }
        public int mCancelled { get; set; }
        public int mInvoiced { get; set; }
        public int mTotal { get; set; }

        /// <summary>
        /// Neither collection is created here; both stay null until assigned.
        /// </summary>
        public CollectionReceiptsDetailCollection mCollectionReceiptsDetailCollection { get; set; }
        public CollectionReceiptsDetailCollection mDeletedCollectionReceiptsDetailCollection { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
