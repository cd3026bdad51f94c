using System;

namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// A request line; quantity and the current stock level are decimals.
    /// </summary>
    public class MaterialRequestDetail : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public int mMaterialRequestId { get; set; }
        public int mProductId { get; set; }
        public decimal mQuantity { get; set; }
        public int mUnitId { get; set; }
        public decimal mCurrentStockLvl { get; set; }
        /// <summary>
        /// Expiry date is not nullable, so lines without expiry still hold a default date.
        /// </summary>
        public DateTime mExpiryDate { get; set; }
        public int mReceivingId { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }

    } //end of Material Request Detail
}
