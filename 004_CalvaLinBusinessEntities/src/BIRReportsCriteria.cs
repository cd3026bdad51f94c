using System;

namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the BIRReports fields as match values.
    /// </summary>
    public class BIRReportsCriteria : BIRReports
    {
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public BIRReportsCriteria() { }
    }
}
