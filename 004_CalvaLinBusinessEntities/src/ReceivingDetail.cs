/*
 * Carries one receiving line: ids for the receiving, purchase order line and product, decimal
 * quantity, price and amount, an inventory quantity and unit, and display strings. Nothing here
 * computes mAmount from mQuantity and mPrice, or mOngoingQty from mOrderedQty.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class ReceivingDetail : BusinessBase
    {
        public override int mId { get; set; }
        public int mReceivingId { get; set; }
        public int mPurchaseOrderDetailId { get; set; }
        public int mProductId { get; set; }
        public string mProductName { get; set; }
        public decimal mQuantity { get; set; }
        public decimal mPrice { get; set; }
        public string mUnitName { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads DateTime.MinValue.
        /// </summary>
        public DateTime mExpireDate { get; set; }
        public string mDescription { get; set; }
        public decimal mAmount { get; set; }
        public decimal mInventoryQty { get; set; }
        public string mInventoryUnit { get; set; }
        public bool mConfirm { get; set; }
        public DateTime mDate { get; set; }
        public string mPurchaseOrderNo { get; set; }
        public string mReceivingNo { get; set; }
        public string mProductCode { get; set; }
        public decimal mOrderedQty { get; set; }
        public decimal mOngoingQty { get; set; }
        public string mSupplierName { get; set; }
        public string mTinNo { get; set; }
        public string mInvoiceNo { get; set; }
    }
}
