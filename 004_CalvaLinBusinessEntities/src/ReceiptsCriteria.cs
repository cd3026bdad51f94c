/*
 * Extends Receipts with inventory type, item code and inventory module type strings, the flag
 * mIsInsertToBeginning, and a start and end date. The dates default to DateTime.MinValue.
 */
using System;
namespace CalvaLin.BusinessEntities
{
    public class ReceiptsCriteria : Receipts
    {
        public string mInventoryType { get; set; }
        public string mItemCode { get; set; }
        public bool mIsInsertToBeginning { get; set; }
        public DateTime mEndDate { get; set; }
        public string mInventoryModuleType { get; set; }
        public DateTime mStartDate { get; set; }
        public ReceiptsCriteria() { }
    }
}
