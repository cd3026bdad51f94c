/*
 * NonConfirmingMaterials header that tracks who prepared, checked, approved, disapproved and
 * disposed of it, with dates and remarks. It also holds supplier, receiving and purchase-order
 * references, a detail collection pair and cancellation data. Display names sit beside the ids and
 * are filled separately. The int counters at the end live on the same object as the document
 * fields.
 */
using System;
using Qtech.Qasa.BusinessEntities;

namespace CalvaLin.BusinessEntities
{
    public class NonConfirmingMaterials : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public string mNumber { get; set; }
        public DateTime mDate { get; set; }
        public int mPreparedById { get; set; }
        public int mCheckedById { get; set; }
        public int mApprovedById { get; set; }
        public int mDisapprovedById { get; set; }
        public DateTime mDisapprovedDate { get; set; }
        /// <summary>
        /// mBrowseFrom is plain text; no set of values is defined here.
        /// </summary>
        public string mBrowseFrom { get; set; }
        public int mSupplierId { get; set; }
        public string mReceivingNo { get; set; }
        public string mPurchaseOrderNo { get; set; }
        public bool mPost { get; set; }
        public int mDisposedById { get; set; }
        public DateTime mDisposedDate { get; set; }
        public string mDisposedRemarks { get; set; }

        //extra fields for display
        public string mPreparedByName { get; set; }
        public string mApprovedByName { get; set; }
        public string mDisapprovedByName { get; set; }
        public string mCheckedByName { get; set; }
        public string mSupplierName { get; set; }

        public NonConfirmingMaterialsDetailCollection mNonConfirmingMaterialsDetailCollection { get; set; }
        /// <summary>
        /// This has the same type as mNonConfirmingMaterialsDetailCollection; both are null until
        /// assigned.
        /// </summary>
        public NonConfirmingMaterialsDetailCollection mDeletedNonConfirmingMaterialsDetailCollection { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        /// <summary>
        /// The counters from mForChecking to mTotal are independent ints; mTotal is not derived
        /// from the others here, so it must be assigned along with them.
        /// </summary>
        public int mForChecking { get; set; }
        public int mForApproval { get; set; }
        public int mApproved { get; set; }
        public int mDisapproved { get; set; }
        public int mCancelled { get; set; }
        public int mReceived { get; set; }
        public int mTotal { get; set; }

    } //end of Non Confirming Materials
}
