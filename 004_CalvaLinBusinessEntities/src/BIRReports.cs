/*
 * Serializable row type for BIR report output whose fields cover several report layouts at once:
 * inventory movement, sales and purchase lines with VAT and withholding tax, and account entries.
 * It has no validation attributes, so the Validate it inherits from BusinessBase returns true for
 * it.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity BIRReports 
    /// </summary>
    [Serializable()]
    public class BIRReports : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// Overrides the abstract id declared by BusinessBase.
        /// </summary>
        public override int mId { get; set; }
        /// <summary>
        /// Each report fills only its own subset of these fields; the rest keep their defaults.
        /// </summary>
        public DateTime mDate { get; set; }
        /// <summary>
        /// Inventory movement fields: quantities are int while amounts and costs are decimal.
        /// </summary>
        public string mCode { get; set; }
        public string mName { get; set; }
        public int mBeginningQty { get; set; }
        public decimal mBeginningAmount { get; set; }
        public int mReceivedQty { get; set; }
        public decimal mReceivedAmount { get; set; }
        public int mIssuedQty { get; set; }
        public decimal mIssuedPrice { get; set; }
        public int mEndingUnitQty { get; set; }
        public decimal mEndingUnitCost { get; set; }
        public decimal mEndingTotalCost { get; set; }

        /// <summary>
        /// Customer and supplier identity fields and the amounts for sales and purchase lines.
        /// </summary>
        public string mCustomerTin { get; set; }
        public string mCustomerName { get; set; }
        public string mSuppliersTin { get; set; }
        public string mSuppliersName { get; set; }
        public string mAddress { get; set; }
        public string mDescription { get; set; }
        public string mRefNo { get; set; }
        public decimal mAmount { get; set; }
        public decimal mDiscount { get; set; }
        public decimal mVat { get; set; }
        public decimal mNetSales { get; set; }
        public decimal mNetPurchase { get; set; }
        public decimal mWithholdingTax { get; set; }
        public decimal mOutputVat { get; set; }
        public decimal mInputVat { get; set; }

        public string mAccountCode { get; set; }
        public string mChartOfAccountIdName { get; set; }
        public string mTrxNo { get; set; }
        public string mRemarks { get; set; }
        public DateTime mPreparedByDate { get; set; }
        /// <summary>
        /// Debit and credit are double, unlike the decimal amounts above, so an expression that
        /// mixes them needs an explicit cast.
        /// </summary>
        public double mDebitAmount { get; set; }
        public double mCreditAmount { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
