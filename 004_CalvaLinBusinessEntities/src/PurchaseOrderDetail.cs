/*
 * Carries one purchase order line as plain auto-properties: foreign ids, decimal quantity and
 * money fields, display strings and close-out fields. Nothing is computed here. mAmount,
 * mNetAmountVat, mNetOfDiscount and mTotalAmount keep whatever the caller stored even after
 * mQuantity or mPrice change.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class PurchaseOrderDetail : BusinessBase
    {
        /// <summary>
        /// Overrides the base mId; BusinessBase must declare it virtual or abstract.
        /// </summary>
        public override int mId { get; set; }
        public int mPurchaseOrderId { get; set; }
        public int mPurchaseRequestDetailId { get; set; }
        public int mPurchaseRequestId { get; set; }
        public int mProductId { get; set; }
        public decimal mQuantity { get; set; }
        public decimal mPrice { get; set; }
        public decimal mAmount { get; set; }
        public decimal mAllowance { get; set; }
        public decimal mNetAmountVat { get; set; }
        public decimal mNetOfDiscount { get; set; }
        public int mPurchaseChargeId { get; set; }
        public int mAtcCodeId { get; set; }
        public decimal mVat { get; set; }
        public decimal mDiscount { get; set; }
        public decimal mPurchaseCharge { get; set; }
        /// <summary>
        /// mRrQuantity is a separate decimal from mQuantity; nothing here subtracts one from the
        /// other.
        /// </summary>
        public decimal mRrQuantity { get; set; }
        public int mCanvassDetailId { get; set; }
        public int mCanvassDetailSupplierId { get; set; }
        public string mUnitName { get; set; }
        public string mCurrencyName { get; set; }
        public string mProductName { get; set; }
        public decimal mTotalAmount { get; set; }
        public string mPurchaseChargeName { get; set; }
        public decimal mPurchaseChargeNetAmount { get; set; }
        public bool mConfirm { get; set; }
        public DateTime mDate { get; set; }
        public string mPurchaseOrderNo { get; set; }
        public string mReceivingNo { get; set; }
        public string mProductCode { get; set; }
        public string mSupplierName { get; set; }
        public string mTinNo { get; set; }
        public string mInvoiceNo { get; set; }
        public string mPrNo { get; set; }
        public string mRemarks { get; set; }
        public bool mIsClose { get; set; }
        public string mClosedBy { get; set; }
        /// <summary>
        /// Nullable, so an open line can hold null here, unlike PurchaseRequestDetail's
        /// non-nullable mClosedDate.
        /// </summary>
        public DateTime? mClosedDate { get; set; }
        public string mClosedRemarks { get; set; }
    }
}
