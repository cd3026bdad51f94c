/*
 * Extends PurchaseRequest with nullable prepared and needed date ranges that stay null when unset,
 * and flags mForPo and mForCanvass that default to false.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class PurchaseRequestCriteria : PurchaseRequest
    {
        public DateTime? mStartDatePrepared { get; set; }
        public DateTime? mEndDatePrepared { get; set; }
        public DateTime? mStartDateNeeded { get; set; }
        public DateTime? mEndDateNeeded { get; set; }
        public bool mForPo { get; set; }
        public bool mForCanvass { get; set; }
    }
}
