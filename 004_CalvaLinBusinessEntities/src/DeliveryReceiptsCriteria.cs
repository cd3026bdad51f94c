/*
 * Extends DeliveryReceipts with the flags mForSi and mForBs and with a start and end date. Dates
 * left unset equal DateTime.MinValue.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class DeliveryReceiptsCriteria : DeliveryReceipts
    {
        public bool mForSi { get; set; }
        public bool mForBs { get; set; }
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        
        public DeliveryReceiptsCriteria() { }
    }
}
