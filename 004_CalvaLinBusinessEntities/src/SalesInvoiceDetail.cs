/*
 * One sales invoice line. It ties to its header through mSalesinvoiceId and to a delivery receipt
 * line through mDeliveryreceiptsDetailId. Quantity, price, tax and amount figures are decimals.
 */
namespace CalvaLin.BusinessEntities
{
    public class SalesInvoiceDetail:BusinessBase 
    {
        public override int mId { get; set; }
        public int mSalesinvoiceId { get; set; }
        public int mDeliveryreceiptsDetailId { get; set; }
        public int mProductId { get; set; }
        public string mProductCode { get; set; }
        public string mProductName { get; set; }
        public decimal mQuantity { get; set; }
        public string mUnitName { get; set; }
        public decimal mUnitPrice { get; set; }
        /// <summary>
        /// Decimal here, whereas SalesInvoice declares a bool with the same name, so the two values
        /// cannot be assigned across directly.
        /// </summary>
        public decimal mVatOnPrices { get; set; }
        public decimal mVat { get; set; }
        public int mAtcCodeId { get; set; }
        public string mCurrency { get; set; }
        public int mCurrencyId { get; set; }
        public decimal mAmount { get; set; }
        public decimal mDiscountAmount { get; set; }
        public decimal mNetAmountVat { get; set; }
        public decimal mWithholdingTax { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
    }
   
    
}
