/*
 * Derives from CanceledNcm and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class CanceledNcmCriteria : CanceledNcm
    {
        public CanceledNcmCriteria() { }
    }
}
