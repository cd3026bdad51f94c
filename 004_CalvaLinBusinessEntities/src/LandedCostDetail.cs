namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// A landed cost line tied to its header and to one receiving detail line.
    /// </summary>
    public class LandedCostDetail : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public int mLandedCostId { get; set; }
        public int mReceivingDetailId { get; set; }
        public int mProductId { get; set; }
        public decimal mQuantity { get; set; }
        public string mDescription { get; set; }

        //extra field for viewing and printing
        public string mProductName { get; set; }
        public string mUnitName { get; set; }
        public string mRemarks { get; set; }
    }
}
