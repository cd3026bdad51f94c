/*
 * Derives from InventoryCategory and adds no members beyond a parameterless constructor.
 */
namespace CalvaLin.BusinessEntities
{
    public class InventoryCategoryCriteria : InventoryCategory
    {
        public InventoryCategoryCriteria() { }
    }
}
