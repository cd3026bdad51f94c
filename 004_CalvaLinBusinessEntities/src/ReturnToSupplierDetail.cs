/*
 * One return line that ties a return header to an Ncm detail and a product, with used and unused
 * quantities and display copies of supplier and product data.
 */
namespace CalvaLin.BusinessEntities
{
    public class ReturnToSupplierDetail : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public int mReturnToSupplierId { get; set; }
        public int mNcmDetailId { get; set; }
        public int mProductId { get; set; }
        /// <summary>
        /// Used and unused quantities are separate decimals, and nothing here checks their sum
        /// against mReceiptsQuantity.
        /// </summary>
        public decimal mUsedQuantity { get; set; }
        public decimal mUnusedQuantity { get; set; }
        public string mPurchaseUnit { get; set; }

        public int mNcmIds { get; set; }
        public string mNcmNo { get; set; }
        public string mPurchaseOrderNo { get; set; }
        public int mSupplierId { get; set; }
        public string mSupplierName { get; set; }
        public string mProductCode { get; set; }
        public string mProductName { get; set; }
        /// <summary>
        /// mProductNameAndCode is its own stored string, not built from mProductName and
        /// mProductCode.
        /// </summary>
        public string mProductNameAndCode { get; set; }
        public decimal mReceiptsQuantity { get; set; }        
        public string mInventoryUnit { get; set; }
        public bool mConfirm { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        
        #endregion
    }
}
