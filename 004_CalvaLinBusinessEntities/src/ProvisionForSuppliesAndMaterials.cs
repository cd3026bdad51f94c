/*
 * Provision for supplies and materials header. It holds a number, prepared and needed dates,
 * department, preparer and reviewer ids, and confirmation and post flags. It also carries display
 * names, linked request, order and receiving numbers, a detail collection pair, cancellation data
 * and int counters.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class ProvisionForSuppliesAndMaterials : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public string mNumber { get; set; }
        public DateTime mDate { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so unset values read as DateTime.MinValue.
        /// </summary>
        public DateTime mDateNeeded { get; set; }
        public int mDepartmentId { get; set; }
        public bool mIsConfirmation { get; set; }
        public int mPreparedById { get; set; }
        public int mReviewedById { get; set; }
        public bool mPost { get; set; }

        //extra field for viewing and printing
        public string mDepartmentName { get; set; }
        public string mPreparedByName { get; set; }
        public string mReviewedByName { get; set; }
        public string mPurchaseRequestNo { get; set; }
        public string mPurchaseOrderNo { get; set; }
        /// <summary>
        /// These reference numbers are plain strings kept for viewing and printing; no id links
        /// them here.
        /// </summary>
        public string mReceivingNo { get; set; }

        public ProvisionForSuppliesAndMaterialsDetailCollection mProvisionForSuppliesAndMaterialsDetailCollection { get; set; }
        public ProvisionForSuppliesAndMaterialsDetailCollection mDeletedProvisionForSuppliesAndMaterialsDetailCollection { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public bool mIsReprinted { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        /// <summary>
        /// mApproved through mTotal are independent ints; mTotal is not derived from the others
        /// here.
        /// </summary>
        public int mApproved { get; set; }
        public int mCancelled { get; set; }
        public int mChecked { get; set; }
        public int mForChecking { get; set; }
        public int mOrdered { get; set; }
        public int mRequested { get; set; }
        public int mTotal { get; set; }

    } //end of Provision for Supplies and Materials class
}
