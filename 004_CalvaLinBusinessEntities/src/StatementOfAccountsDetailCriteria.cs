/*
 * Extends StatementOfAccountsDetail with one boolean, is_filter, which is false unless set.
 */
namespace CalvaLin.BusinessEntities
{
    public class StatementOfAccountsDetailCriteria : StatementOfAccountsDetail
    {
        public bool is_filter { get; set; }
        public StatementOfAccountsDetailCriteria() { }
    }
}
