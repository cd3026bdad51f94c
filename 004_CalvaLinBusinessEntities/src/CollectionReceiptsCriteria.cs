/*
 * Extends CollectionReceipts with a start date and an end date. Both are non-nullable, so if left
 * unset they equal DateTime.MinValue.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class CollectionReceiptsCriteria : CollectionReceipts
    {
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public CollectionReceiptsCriteria() { }
    }
}
