/*
 * Extends ReplacementFromSupplier with a start date and an end date. Both are non-nullable, so
 * unset values equal DateTime.MinValue.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class ReplacementFromSupplierCriteria : ReplacementFromSupplier
    {
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public ReplacementFromSupplierCriteria() { }
    }
}
