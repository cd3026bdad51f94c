/*
 * Extends PurchaseCreditMemo with a start and end date, which default to DateTime.MinValue, and
 * with the boolean flag mForRs.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class PurchaseCreditMemoCriteria: PurchaseCreditMemo
    {
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public bool mForRs { get; set; }
        public PurchaseCreditMemoCriteria() { }
    }
}
