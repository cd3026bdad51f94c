/*
 * Extends CustomerPO with the flag mForDr and with a start and end date, each DateTime.MinValue
 * until set.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class CustomerPOCriteria : CustomerPO
    {
        public bool mForDr { get; set; }
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public CustomerPOCriteria() { }
    }
}
