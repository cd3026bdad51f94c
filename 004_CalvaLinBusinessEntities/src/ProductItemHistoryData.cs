/*
 * Flat row for a product's history across request, order and receiving stages. It holds dates, a
 * document number, quantities per stage, preformatted text fields, a status and close remarks.
 */
using System;
using Qtech.Qasa.BusinessEntities;

namespace CalvaLin.BusinessEntities
{
    public class ProductItemHistoryData : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public DateTime mDate { get; set; }
        public DateTime mDateRequired { get; set; }
        public string mName { get; set; }
        public string mNumber { get; set; }
        public decimal mQty { get; set; }
        public decimal mReceivedQty { get; set; }
        public string mUnit { get; set; }
        /// <summary>
        /// Unit price and currency come as one string, so the value is for display and cannot be
        /// used in arithmetic without parsing.
        /// </summary>
        public string mUnitPriceWithCurrency { get; set; }
        public string mDescription { get; set; }
        public string mProductCode { get; set; }
        public string mProductName { get; set; }
        public decimal mOnGoing { get; set; }
        /// <summary>
        /// mPRQty, mPOQty and mRRQty, like mRequested and mOrdered, are all stored decimals; none
        /// is computed here.
        /// </summary>
        public decimal mPRQty { get; set; }
        public decimal mPOQty { get; set; }
        public decimal mRRQty { get; set; }
        public string mPaymentTerms { get; set; }
        public decimal mRequested { get; set; }
        public decimal mOrdered { get; set; }
        public string mRSMNumber { get; set; }
        public string mRemarks { get; set; }
        public string mRequestedByName { get; set; }
        public int mApprovedById { get; set; }
        public string mStatus { get; set; }
        public bool mIsClose { get; set; }
        public string mClosedRemarks { get; set; }
    } //end of Product Item History Data class
}
