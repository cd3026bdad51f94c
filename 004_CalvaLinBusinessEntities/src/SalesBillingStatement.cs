/*
 * Header for a sales billing statement linked to a delivery receipt id. It holds tax and discount
 * settings, payment, shipping and currency ids, signer names, customer display fields, detail
 * collections and status counters.
 */
using Qtech.Qasa.BusinessEntities;
using System;

namespace CalvaLin.BusinessEntities
{
    public class SalesBillingStatement : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public DateTime mDate { get; set; }
        public string mNumber { get; set; }
        public string mPaymentTerms { get; set; }
        public int mDeliveryReceiptsId { get; set; }
        public int mPreparedById { get; set; }
        public int mApprovedById { get; set; }
        public int mCheckedById { get; set; }
        /// <summary>
        /// Tax settings come in flag-and-value pairs: mIsCwt with mCwtValue and mIsVat with
        /// mVatValue. Both values are ints, so fractional values cannot be stored, and nothing here
        /// applies them.
        /// </summary>
        public bool mVatInclusive { get; set; }
        public bool mIsCwt { get; set; }
        public int mCwtValue { get; set; }
        public bool mIsVat { get; set; }
        public int mVatValue { get; set; }
        public bool mIsExempt { get; set; }
        /// <summary>
        /// The discount type is free text and the value a decimal, and this class interprets
        /// neither.
        /// </summary>
        public string mDiscountType { get; set; }
        public decimal mDiscountValue { get; set; }
        public bool mPost { get; set; }
        public int mModeOfPaymentId { get; set; }
        public int mShippingMethodId { get; set; }
        public int mCurrencyId { get; set; }
        public string mPreparedByName { get; set; }
        public string mCheckedByName { get; set; }
        public string mApprovedByName { get; set; }
        public string mDRNo { get; set; }
        public string mCustomerName { get; set; }
        public string mCustomerAddress { get; set; }
        public string mCustomerTin { get; set; }
        public string mCustomerTelNo { get; set; }
        public string mShippingMethodName { get; set; }
        /// <summary>
        /// The signature bytes have no initializer and stay null until assigned.
        /// </summary>
        public byte[] mApprovedSignature { get; set; }

        #endregion

        #region Collection Property

        /// <summary>
        /// Current and deleted detail lines are kept apart, and both collections start null.
        /// </summary>
        public SalesBillingStatementDetailCollection mSalesBillingStatementDetailCollection { get; set; }
        public SalesBillingStatementDetailCollection mDeletedSalesBillingStatementDetailCollection { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        /// <summary>
        /// The status counters are ints, and nothing here enforces any link between them.
        /// </summary>
        public int mApproved { get; set; }
        public int mCancelled { get; set; }
        public int mForApproval { get; set; }
        public int mForChecking { get; set; }
        public int mInvoiced { get; set; }
        public int mTotal { get; set; }
        #endregion
    }
}
