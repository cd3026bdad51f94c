/*
 * Extends SalesInvoice with a start and end date, which default to DateTime.MinValue, and with the
 * flags mForSic, mForDm and mForCm.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class SalesInvoiceCriteria : SalesInvoice
    {
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public bool mForSic { get; set; }
        public bool mForDm { get; set; }
        public bool mForCm { get; set; }
        public SalesInvoiceCriteria() { }
    }
}
