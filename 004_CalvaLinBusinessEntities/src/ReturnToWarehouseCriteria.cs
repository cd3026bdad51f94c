/*
 * Extends ReturnToWarehouse with a start date and an end date, both DateTime.MinValue when left
 * unset.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class ReturnToWarehouseCriteria : ReturnToWarehouse
    {
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public ReturnToWarehouseCriteria() { }
    }
}
