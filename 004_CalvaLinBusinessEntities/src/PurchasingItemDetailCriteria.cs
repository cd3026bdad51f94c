/*
 * Extends PurchasingItemDetail with a string mStoreProcedureFilter, null unless set, and with a
 * start and end date that default to DateTime.MinValue.
 */
using System;
namespace CalvaLin.BusinessEntities
{
    public class PurchasingItemDetailCriteria : PurchasingItemDetail
    {
        public string mStoreProcedureFilter { get; set; }
        public DateTime mEndDate { get; set; }
        public DateTime mStartDate { get; set; }
        public PurchasingItemDetailCriteria() { }
    }
}
