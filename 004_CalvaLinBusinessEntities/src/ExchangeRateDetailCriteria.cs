/*
 * Derives from ExchangeRateDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class ExchangeRateDetailCriteria : ExchangeRateDetail
    {
        public ExchangeRateDetailCriteria() { }
    }
}
