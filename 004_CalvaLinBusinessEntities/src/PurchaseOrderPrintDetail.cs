using System;
using Qtech.Qasa.BusinessEntities;
using System.ComponentModel.DataAnnotations;
using CalvaLin.Validation;

namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Counts how many times a purchase order has been printed.
    /// </summary>
    public class PurchaseOrderPrintDetail : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public int mPurchaseOrderId { get; set; }
        /// <summary>
        /// The print count for the purchase order.
        /// </summary>
        public int mPrintedCount { get; set; }
        public string mStatus { get; set; }
        public DateTime mDatetimePrinted { get; set; }
        public string mPrintedBy { get; set; }
        public string mRemarks { get; set; }

    } //end of Purchase Order Print Detail
}
