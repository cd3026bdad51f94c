namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Filter over CollectionReceiptsDetail, with the mForAR flag added.
    /// </summary>
    public class CollectionReceiptsDetailCriteria : CollectionReceiptsDetail
    {
        public bool mForAR { get; set; }
        public CollectionReceiptsDetailCriteria() { }
    }
}
