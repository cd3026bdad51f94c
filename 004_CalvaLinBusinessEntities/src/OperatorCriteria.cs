/*
 * Derives from Operator and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class OperatorCriteria : Operator
    {
        public OperatorCriteria() { }
    }
}
