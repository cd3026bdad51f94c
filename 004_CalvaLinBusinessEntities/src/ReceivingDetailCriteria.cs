/*
 * Extends ReceivingDetail with a mForLc flag, a transaction type string, and start and end dates
 * defaulting to DateTime.MinValue.
 */
using System;
namespace CalvaLin.BusinessEntities
{
    public class ReceivingDetailCriteria : ReceivingDetail
    {
        public bool mForLc { get; set; }
        public string mTransactionType { get; set; }
        public DateTime mEndDate { get; set; }
        public DateTime mStartDate { get; set; }
    }
}
