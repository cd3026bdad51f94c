namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the Inventory fields as match values.
    /// </summary>
    public class InventoryCriteria : Inventory
    {
        public InventoryCriteria() { }
    }
}
