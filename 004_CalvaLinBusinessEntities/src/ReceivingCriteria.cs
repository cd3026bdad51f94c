/*
 * Extends Receiving with a mForDm flag, and start and end dates that default to DateTime.MinValue.
 */
using System;
namespace CalvaLin.BusinessEntities
{
    public class ReceivingCriteria : Receiving
    {
        public bool mForDm { get; set; }
        public DateTime mEndDate { get; set; }
        public DateTime mStartDate { get; set; }
    }
}
