/*
 * Extends Quotation with start and end dates, DateTime.MinValue when unset, and a mForPr flag.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class QuotationCriteria : Quotation
    {
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public bool mForPr { get; set; }
    }
}
