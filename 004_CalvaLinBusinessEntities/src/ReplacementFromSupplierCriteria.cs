namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the ReplacementFromSupplier fields as match values.
    /// </summary>
    public class ReplacementFromSupplierCriteria : ReplacementFromSupplier
    {
        public ReplacementFromSupplierCriteria() { }
    }
}
