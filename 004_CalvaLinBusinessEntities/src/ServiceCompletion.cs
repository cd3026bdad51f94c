/*
 * Service completion record. It links a supplier and a purchase order by id and holds start and
 * finish dates, signatory ids and names, a certificate statement, and approval and cancellation
 * counters.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class ServiceCompletion:BusinessBase 
    {
        public override int mId { get; set; }
        public string mNumber { get; set; }
        public DateTime mDate { get; set; }
        public int mSupplierId { get; set; }
        public int mPurchaseOrderId { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so unfinished work still shows DateTime.MinValue in
        /// mDateFinished. The same applies to mCancelledDate below.
        /// </summary>
        public DateTime mDateStarted { get; set; }
        public DateTime mDateFinished { get; set; }
        public int mPreparedById { get; set; }
        public int mApprovedById { get; set; }
        public string mCertificateStatement { get; set; }
        public bool mPost { get; set; }

        public string mPreparedByName { get; set; }
        public string mApprovedByName { get; set; }
        public string mPurchaseOrderNo { get; set; }
        public string mSupplierByName { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public bool mIsReprinted { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        /// <summary>
        /// These status values are ints that start at 0 when not set, as do mOrdered and mTotal.
        /// </summary>
        public int mApproved { get; set; }
        public int mCancelled { get; set; }
        public int mForApproval { get; set; }
        public int mOrdered { get; set; }
        public int mTotal { get; set; }

    }
}
