/*
 * Derives from Currency and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class CurrencyCriteria : Currency
    {
        public CurrencyCriteria() { }
    }
}
