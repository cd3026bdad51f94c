/*
 * Derives from DeliveryReceiptsDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class DeliveryReceiptsDetailCriteria : DeliveryReceiptsDetail
    {
        public DeliveryReceiptsDetailCriteria() { }
    }
}
