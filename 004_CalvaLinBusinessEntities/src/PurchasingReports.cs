/*
 * Flat report row that gathers header, line, supplier and PR, PO and RR fields in one object, with
 * no logic of its own.
 */
using Qtech.Qasa.BusinessEntities;
using System;

namespace CalvaLin.BusinessEntities
{
    public class PurchasingReports : BusinessBase
    {

        public override int mId { get; set; }
        
        public string mName { get; set; }
        public string mNumber { get; set; }
        public DateTime mDate { get; set; }
        public string mPaymentTerms { get; set; }
        public string mDescription { get; set; }
        public decimal mQty { get; set; }
        public decimal mPrice { get; set; }
        public string mCurrency { get; set; }
        /// <summary>
        /// mAmount is stored, not computed from mQty and mPrice, so whatever fills the row must
        /// keep the three consistent.
        /// </summary>
        public decimal mAmount { get; set; }
        public string mPRNumber { get; set; }
        public string mUnit { get; set; }
        public string mPONumber { get; set; }
        public string mSupplier { get; set; }
        public decimal mPOQty { get; set; }
        public string mRRNumber { get; set; }
        /// <summary>
        /// mRRDate is a string while mDate and mGoodThruDate are DateTime, so it is kept as text
        /// and never parsed here.
        /// </summary>
        public string mRRDate { get; set; }
        public decimal mRRQty { get; set; }
        public string mCode { get; set; }
        public string mTin { get; set; }
        public string mAddress { get; set; }
        public string mContactNo { get; set; }
        public string mEmailAddress { get; set; }
        public bool mIsVatRegister { get; set; }
        public string mAtcCode { get; set; }
        public string mStatus { get; set; }
        public string mInvoiceNo { get; set; }
        public string mReceivedByName { get; set; }
        /// <summary>
        /// mGoodThruDate is a non-nullable DateTime, so an unset value reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime mGoodThruDate { get; set; }
        public string mSupplierCode { get; set; }
    }
}
