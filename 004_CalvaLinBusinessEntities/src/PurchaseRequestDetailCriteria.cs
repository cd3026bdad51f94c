/*
 * Adds start and end dates and redeclares mCanvassDetailId.
 */
using System;
namespace CalvaLin.BusinessEntities
{
    public class PurchaseRequestDetailCriteria : PurchaseRequestDetail
    {
        /// <summary>
        /// Hides the inherited mCanvassDetailId; code holding this object as a
        /// PurchaseRequestDetail reads the base property, so the two values can differ.
        /// </summary>
        public int mCanvassDetailId { get; set; }
        public DateTime mEndDate { get; set; }
        public DateTime mStartDate { get; set; }
    }
}
