/*
 * Derives from CustomerPODetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class CustomerPODetailCriteria : CustomerPODetail
    {
        public CustomerPODetailCriteria() { }
    }
}
