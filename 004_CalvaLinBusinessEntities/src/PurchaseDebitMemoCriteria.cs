namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the PurchaseDebitMemo fields as match values.
    /// </summary>
    public class PurchaseDebitMemoCriteria: PurchaseDebitMemo
    {
        public PurchaseDebitMemoCriteria() { }
    }
}
