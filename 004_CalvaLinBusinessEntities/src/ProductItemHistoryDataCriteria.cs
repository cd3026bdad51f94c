/*
 * Extends ProductItemHistoryData with ApprovedById, the flag isClose, a string ViewType, and a
 * start and end date that default to DateTime.MinValue.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class ProductItemHistoryDataCriteria : ProductItemHistoryData
    {
        public int ApprovedById { get; set; }
        public bool isClose { get; set; }
        public string ViewType { get; set; }
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public ProductItemHistoryDataCriteria() { }
    }
}
