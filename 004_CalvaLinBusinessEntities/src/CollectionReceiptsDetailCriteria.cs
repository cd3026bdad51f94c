/*
 * Extends CollectionReceiptsDetail with start and end dates, which default to DateTime.MinValue,
 * and with the boolean flag mForAR.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class CollectionReceiptsDetailCriteria : CollectionReceiptsDetail
    {
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public bool mForAR { get; set; }
        public CollectionReceiptsDetailCriteria() { }
    }
}
