/*
 * Extends Canvass with two nullable date ranges, one for prepared dates and one for needed dates,
 * plus the flags mForPr and mForPo. Any date left unset stays null.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class CanvassCriteria : Canvass
    {
        public DateTime? mStartDatePrepared { get; set; }
        public DateTime? mEndDatePrepared { get; set; }
        public DateTime? mStartDateNeeded { get; set; }
        public DateTime? mEndDateNeeded { get; set; }
        public bool mForPr { get; set; }
        public bool mForPo { get; set; }
        public CanvassCriteria() { }
    }
}
