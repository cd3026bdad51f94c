/*
 * Extends PurchaseOrder with nullable delivery-date bounds that stay null when unset, two bools,
 * and start and end dates that read DateTime.MinValue.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class PurchaseOrderCriteria : PurchaseOrder
    {
        public DateTime? mStartDeliveyDate { get; set; }
        public DateTime? mEndDeliveryDate { get; set; }
        public bool mForRr { get; set; }
        public bool mForCm { get; set; }
        public DateTime mEndDate { get; set; }
        public DateTime mStartDate { get; set; }
    }
}
