/*
 * Extends CanvassDetail with one boolean, mForPr, which is false unless set.
 */
namespace CalvaLin.BusinessEntities
{
    public class CanvassDetailCriteria : CanvassDetail
    {
        public bool mForPr { get; set; }
        public CanvassDetailCriteria() { }
    }
}
