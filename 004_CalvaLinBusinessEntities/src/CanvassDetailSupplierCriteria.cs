/*
 * Extends CanvassDetailSupplier with an int mCanvassId, which is 0 unless assigned.
 */
namespace CalvaLin.BusinessEntities
{
    public class CanvassDetailSupplierCriteria : CanvassDetailSupplier
    {
        public int mCanvassId { get; set; }
        public CanvassDetailSupplierCriteria() { }
    }
}
