/*
 * Models a delivery receipt header: its dates and number, the customer, customer PO and address
 * links by id, staff ids with matching display names, its detail lines, and a set of integer
 * counters. It has no behavior of its own. Each display name sits beside its id and is assigned
 * separately from it.
 */
using System;
using Vellaza.Qasa.BusinessEntities;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.Common.Images;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity DeliveryReceipts 
    /// </summary>
    [Serializable()]
    public class DeliveryReceipts : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        /// <summary>
        /// mDate and mDateReceived are non-nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public DateTime mDate { get; set; }
        public DateTime mDateReceived { get; set; }
        public string mNumber { get; set; }

        /// <summary>
        /// mCustomerPoId holds the PO's id, while mCustomerPONo holds its number as text; nothing
        /// here keeps the two in step.
        /// </summary>
        public int mCustomerPoId { get; set; }
        public int mCustomerId { get; set; }
        public int mSONo { get; set; }
        public int mDeliveredById { get; set; }
        public int mPreparedById { get; set; }

        public int mApprovedById { get; set; }
        public int mCheckedById { get; set; }
        public int mCustomerAddressesId { get; set; }
        public bool mPost { get; set; }
        public string mCategoryType { get; set; }
        public string mCustomerPONo { get; set; }

        public int mTerms { get; set; }
        public string mCheckedByName { get; set; }
        public string mPreparedByName { get; set; }
        public string mDeliveredByName { get; set; }
        public string mTinNo { get; set; }
        public bool mVAT { get; set; }
        public string mCustomerName { get; set; }
        public string mAddress { get; set; }

        public string mApprovedByName { get; set; }
        #endregion //Properties
        /// <summary>
        /// These members sit after the region marker but compile as ordinary properties of the
        /// class. Removed detail lines are held apart from current ones.
        /// </summary>
        public DeliveryReceiptsDetailCollection mDeliveryReceiptsDetailCollection { get; set; }
        public DeliveryReceiptsDetailCollection mDeletedDeliveryReceiptsDetailCollection { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        /// <summary>
        /// The status counters and mTotal are stored as set; nothing here derives them from the
        /// detail lines.
        /// </summary>
        public int mForChecking { get; set; }
        public int mForApproval { get; set; }
        public int mApproved { get; set; }
        public int mCancelled { get; set; }
        public int mInvoiced { get; set; }
        public int mOrdered { get; set; }
        public int mTotal { get; set; }
    }
    #endregion //BusinessEntity
}
