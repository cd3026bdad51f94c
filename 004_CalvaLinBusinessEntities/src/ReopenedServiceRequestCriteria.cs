/*
 * Extends ReopenedServiceRequest with a start date and an end date. Both are non-nullable, so
 * unset values equal DateTime.MinValue.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class ReopenedServiceRequestCriteria : ReopenedServiceRequest
    {
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public ReopenedServiceRequestCriteria() { }
    }
}
