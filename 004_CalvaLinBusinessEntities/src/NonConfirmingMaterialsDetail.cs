/*
 * One line of a NonConfirmingMaterials document, linked by mNcmId, holding batch, used and unused
 * quantities against a receiving-detail row, plus display fields such as supplier and product
 * names.
 */
namespace CalvaLin.BusinessEntities
{
    public class NonConfirmingMaterialsDetail : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public int mNcmId { get; set; }
        public int mProductId { get; set; }
        /// <summary>
        /// The three quantities are stored independently; nothing here derives one from the others,
        /// so a row with 10, 4 and 5 is held as given.
        /// </summary>
        public decimal mBatchQuantity { get; set; }
        public decimal mUsedQuantity { get; set; }
        public decimal mUnusedQuantity { get; set; }
        public string mInventoryUnit { get; set; }
        public int mReceivingDetailId { get; set; }

        //extra field for viewing
        public string mReceivingNo { get; set; }
        public string mPurchaseOrderNo { get; set; }
        public int mSupplierId { get; set; }
        public string mSupplierName { get; set; }
        public string mProductCode { get; set; }
        public string mProductName { get; set; }
        public decimal mReceiptsQuantity { get; set; }
        public string mInspectionStatus { get; set; }
        public bool mConfirm { get; set; }
        public string mProductNameAndCode { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }

    } //end of Non Confirming Materials Detail
}
