/*
 * Carries one purchase request line as plain auto-properties. It holds ids linking it to its
 * request, product, unit and canvass records, a decimal mQuantity beside a separate mPoQuantity,
 * display strings and close-out fields. Nothing here derives one field from another.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class PurchaseRequestDetail : BusinessBase
    {
        public override int mId { get; set; }
        public int mPurchaseRequestId { get; set; }
        public int mCanvassDetailSupplierId { get; set; }
        public int mRsmDetailRefId { get; set; }
        /// <summary>
        /// mPoQuantity and mQuantity are independent; for example 10 and 4 can be stored together
        /// and nothing computes a remainder.
        /// </summary>
        public decimal mPoQuantity { get; set; }
        public int mProductId { get; set; }
        public decimal mQuantity { get; set; }
        public int mUnitId { get; set; }
        public string mProductName { get; set; }
        public decimal mCanvassDetailSupplierPrice { get; set; }
        public int mCanvassDetailId { get; set; }
        public string mProductCode { get; set; }
        public bool mConfirm { get; set; }
        public string mUnitName { get; set; }
        public DateTime mDate { get; set; }
        public string mRSMNo { get; set; }
        public string mRequestedByName { get; set; }
        public string mDepartmentCode { get; set; }
        public string mWarehouseCode { get; set; }
        public string mDepartmentName { get; set; }
        public int mPurchaseRequestFromRSMId { get; set; }
        public int mPurchaseRequestDetailRSMId { get; set; }
        public int mCanvassDetailCurrencyId { get; set; }
        public string mRemarks { get; set; }
        public bool mIsClose { get; set; }
        public string mClosedBy { get; set; }
        /// <summary>
        /// Non-nullable, so an open line still reads DateTime.MinValue here rather than null.
        /// </summary>
        public DateTime mClosedDate { get; set; }
        public string mClosedRemarks { get; set; }
    }
}
