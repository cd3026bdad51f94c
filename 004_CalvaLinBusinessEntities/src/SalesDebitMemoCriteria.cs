namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the SalesDebitMemo fields as match values.
    /// </summary>
    public class SalesDebitMemoCriteria : SalesDebitMemo 
    {
        public SalesDebitMemoCriteria() { }
    }
}
