/*
 * Holds a reopened service request: its number and dates, the service completion it points back
 * to, preparer and noter ids with names, cancellation details and status counters.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class ReopenedServiceRequest : BusinessBase
    {
        #region Properties
        public override int mId { get; set; }

        public DateTime mDate { get; set; }
        public string mNumber { get; set; }
        /// <summary>
        /// mServiceCompletionId and mServiceCompletionNo are both kept, and nothing here keeps the
        /// number in step with the id.
        /// </summary>
        public int mServiceCompletionId { get; set; }
        public DateTime mDateStarted { get; set; }
        public DateTime mDateFinished { get; set; }
        public int mPreparedById { get; set; }
        public int mNotedById { get; set; }
        public bool mPost { get; set; }
        public string mProblemDescription { get; set; }
        public string mJobCompletionDetails { get; set; }
        public string mSupplierByName { get; set; }
        public string mPurchaseOrderNo { get; set; }
        public string mPreparedByName { get; set; }
        public string mNotedByName { get; set; }
        public string mServiceCompletionNo { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mCancelledBy { get; set; }
        /// <summary>
        /// mCancelledDate is non-nullable, so a request that was never cancelled still reads
        /// DateTime.MinValue.
        /// </summary>
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        public int mApproved { get; set; }
        public int mCancelled { get; set; }
        public int mForNotation { get; set; }
        public int mTotal { get; set; }
        #endregion
    }
}
