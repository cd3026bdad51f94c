/*
 * Extends Product with two start and end DateTime pairs and a string mFilterByItemType; unset
 * dates read DateTime.MinValue.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class ProductCriteria : Product
    {
        public DateTime mStartDatePrepared { get; set; }
        public DateTime mEndDatePrepared { get; set; }
        public DateTime mStartDateNeeded { get; set; }
        public DateTime mEndDateNeeded { get; set; }
        public string mFilterByItemType { get; set; }
    }
}
