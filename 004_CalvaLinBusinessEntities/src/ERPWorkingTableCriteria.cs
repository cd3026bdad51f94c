/*
 * Extends ERPWorkingTable with a string mTableIndicator, which is null unless set, and with a
 * non-nullable start and end date.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class ERPWorkingTableCriteria : ERPWorkingTable
    {
        public string mTableIndicator { get; set; }
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public ERPWorkingTableCriteria() { }
    }
}
