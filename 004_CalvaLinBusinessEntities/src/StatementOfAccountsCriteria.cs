namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the StatementOfAccounts fields as match values.
    /// </summary>
    public class StatementOfAccountsCriteria : StatementOfAccounts
    {
        public StatementOfAccountsCriteria() { }
    }
}
