/*
 * Extends LandedCost with a start date and an end date that default to DateTime.MinValue.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class LandedCostCriteria : LandedCost
    {
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public LandedCostCriteria() { }
    }
}
