/*
 * Extends ReceiptsMaterialBarcode with the flag is_assigned and with a start and end date that
 * default to DateTime.MinValue.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class ReceiptsMaterialBarcodeCriteria : ReceiptsMaterialBarcode
    {
        public bool is_assigned { get; set; }
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public ReceiptsMaterialBarcodeCriteria() { }
    }
}
