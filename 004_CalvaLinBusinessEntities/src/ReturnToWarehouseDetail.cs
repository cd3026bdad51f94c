/*
 * One line returned to the warehouse, tied to its header and an issuance detail, with the returned
 * quantity, the issued quantity and reference numbers.
 */
namespace CalvaLin.BusinessEntities
{
    public class ReturnToWarehouseDetail : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public int mReturnToWarehouseId { get; set; }
        public int mIssuanceDetailId { get; set; }
        public int mProductId { get; set; }
        /// <summary>
        /// mQuantity and mQuantityIssued are separate, and nothing here keeps the returned amount
        /// at or below the issued one.
        /// </summary>
        public decimal mQuantity { get; set; }
        public string mProductName { get; set; }
        public string mUnitName { get; set; }
        public string mProductCode { get; set; }
        public decimal mQuantityIssued { get; set; }
        public string mIssuanceNo { get; set; }
        public string mPoNo { get; set; }
        public string mRrNo { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mUserFullName { get; set; }
        #endregion
    }
}
