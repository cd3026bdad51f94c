namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the ExchangeRate fields as match values.
    /// </summary>
    public class ExchangeRateCriteria : ExchangeRate
    {
        public ExchangeRateCriteria() { }
    }
}
