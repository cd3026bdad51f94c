/*
 * One issued line of an Issuance, linked by mIssuanceId, carrying product and receiving-detail ids
 * with display text kept alongside.
 */
namespace CalvaLin.BusinessEntities
{
    public class IssuanceDetail : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public int mIssuanceId { get; set; }
        public int mProductId { get; set; }
        public int mReceivingDetailId { get; set; }
        public string mProductCode { get; set; }
        public string mProductName { get; set; }
        public string mUnitName { get; set; }
        public string mJoMachine { get; set; }
        /// <summary>
        /// The issued quantity is decimal while mReservedQty is int, so fractional issues fit here
        /// but a reserved amount cannot hold fractions.
        /// </summary>
        public decimal mQuantity { get; set; }
        public int mReservedQty { get; set; }
        public bool mDisable { get; set; }
        public string mRrNumber { get; set; }
        public int mSearchBarcodeId { get; set; }
        public string mUserFullName { get; set; }
        public string mRemarks { get; set; }

    } //end of Issuance Detail
}
