namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the ReturnToWarehouse fields as match values.
    /// </summary>
    public class ReturnToWarehouseCriteria : ReturnToWarehouse
    {
        public ReturnToWarehouseCriteria() { }
    }
}
