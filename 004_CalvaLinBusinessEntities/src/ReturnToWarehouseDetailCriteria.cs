/*
 * Derives from ReturnToWarehouseDetail and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class ReturnToWarehouseDetailCriteria : ReturnToWarehouseDetail
    {
        public ReturnToWarehouseDetailCriteria() { }
    }
}
