/*
 * Extends Audit with one string property, mRowIds, and adds nothing else.
 */
namespace CalvaLin.BusinessEntities
{
    public class AuditCriteria : Audit
    {
        public string mRowIds { get; set; }
    }
}
