/*
 * Sales invoice header holding identifiers, tax and discount settings, customer and signatory
 * names, approval and cancellation state, and two detail collections. It declares only
 * auto-properties, so each value type starts at its default (0, false, DateTime.MinValue). Each
 * string, byte array and collection starts null until assigned.
 */
using System;
using System.ComponentModel.DataAnnotations;

using CalvaLin.Validation;
namespace CalvaLin.BusinessEntities
{
    public class SalesInvoice : BusinessBase 
    {
        public override int mId { get; set; }
        public DateTime mDate { get; set; }
        public DateTime mDateReceived { get; set; }
        public string mNumber { get; set; }

        public int mDeliveryReceiptsId { get; set; }
        public int mPreparedById { get; set; }
        public int mApprovedById { get; set; }
        public int mNotedById { get; set; }
        public int mCreditmemoById { get; set; }
        public bool mPost { get; set; }
        public bool mVatOnPrices { get; set; }
        public bool mBrowseAR { get; set; }
        public bool mCWT { get; set; }
        /// <summary>
        /// Stored as an int, so only whole-number values fit here. The same holds for mVATValue
        /// below.
        /// </summary>
        public int mCWTValue { get; set; }

        public bool mVAT { get; set; }
        public int mVATValue { get; set; }
        public bool mIsExempt { get; set; }
        /// <summary>
        /// The discount appears twice: as text in mDiscount and as a decimal in mDiscountValue.
        /// </summary>
        public string mDiscount { get; set; }
        public decimal mDiscountValue { get; set; }
        public string mBrowseRefTable { get; set; }

        public int mCompanyNamesId { get; set; }
        public int mCustomerId { get; set; }

        public string mPONo { get; set; }
        public string mDRNo { get; set; }
        public string mCustomerName { get; set; }
        public string mCustomerAddress { get; set; }
       
        public string mCustomerTin { get; set; }
        public string mCustomerTelNo { get; set; }
        public string mPreparedByName { get; set; }
        public string mApprovedByName { get; set; }
        public string mNotedByName { get; set; }

        public string mCategoryType { get; set; }
        public string mBillingStatementNo { get; set; }
        public string mCrNo { get; set; }
        public string mArNo { get; set; }
        public decimal mTotalAmount { get; set; }

        /// <summary>
        /// Both collections share one type and start null. Code that enumerates either one before
        /// it is assigned gets a NullReferenceException.
        /// </summary>
        public SalesInvoiceDetailCollection mSalesInvoiceDetailCollection { get; set; }
        public SalesInvoiceDetailCollection mDeletedSalesInvoiceDetailCollection { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mCancelledBy { get; set; }
        /// <summary>
        /// Non-nullable, so an invoice that was never cancelled still reports DateTime.MinValue
        /// here.
        /// </summary>
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        /// <summary>
        /// These status values are ints rather than bools, so they can hold any integer, not just
        /// two states.
        /// </summary>
        public int mApproved { get; set; }
        /// <summary>
        /// Signature images held as raw bytes, which stay null unless loaded.
        /// </summary>
        public byte[] mApprovedBySignature { get; set; }
        public int mCancelled { get; set; }
        public int mForApproval { get; set; }
        public int mForNotation { get; set; }
        public byte[] mNotedBySignature { get; set; }
        public byte[] mPreparedBySignature { get; set; }
        public int mTotal { get; set; }
       

    }

}
