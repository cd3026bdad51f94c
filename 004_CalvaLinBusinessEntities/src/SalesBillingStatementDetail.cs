/*
 * One billed line tied to a statement and a delivery-receipt detail, with price, discount, VAT and
 * sales-charge figures plus display names.
 */
namespace CalvaLin.BusinessEntities
{
    public class SalesBillingStatementDetail : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public int mSalesbillingStatementId { get; set; }
        public int mDeliveryreceiptsDetailId { get; set; }
        public int mProductId { get; set; }
        public decimal mQuantity { get; set; }
        public decimal mPrice { get; set; }
        /// <summary>
        /// Discount, net-of-discount, VAT and net-with-VAT amounts are stored separately. This
        /// class computes none of them from quantity and price.
        /// </summary>
        public decimal mDiscountAmount { get; set; }
        public decimal mNetOfDiscount { get; set; }
        public decimal mVat { get; set; }
        public decimal mNetAmountVat { get; set; }
        public decimal mSalesChargeAmount { get; set; }
        public int mSalesChargeId { get; set; }

        public string mProductName { get; set; }
        public string mProductCode { get; set; }
        /// <summary>
        /// mAmount and mTotalAmount are further stored figures with no formula here.
        /// </summary>
        public decimal mAmount { get; set; }
        public decimal mTotalAmount { get; set; }
        public string mUnitName { get; set; }
        public int mCurrencyId { get; set; }
        public string mCurrency { get; set; }
        public string mSalesChargeName { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        #endregion
    }
}
