/*
 * Extends Issuance with the flag mForIs and with a start and end date that default to
 * DateTime.MinValue.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class IssuanceCriteria : Issuance
    {
        public bool mForIs { get; set; }
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public IssuanceCriteria() { }
    }
}
