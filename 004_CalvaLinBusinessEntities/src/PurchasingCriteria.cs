namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the Purchasing fields as match values.
    /// </summary>
    public class PurchasingCriteria : Purchasing
    {
        public PurchasingCriteria() { }
    }
}
