/*
 * Serializable canvass header. Besides its own fields it carries the names, designations and
 * signature images of the people on it, dashboard counters, and four child collections of detail
 * and supplier rows. Ids and their matching name fields sit side by side and nothing here keeps
 * them in step, so code that fills one must fill the other. No property carries a validation
 * attribute, so Validate from BusinessBase returns true for it.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity Canvass 
    /// </summary>
    [Serializable()]
    public class Canvass : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// Implements the abstract id of BusinessBase; it is zero until assigned.
        /// </summary>
        public override int mId { get; set; }
        public string mNumber { get; set; }
        public DateTime mDatePrepared { get; set; }
        public DateTime mDateNeeded { get; set; }
        public int mCanvassFromRSMId { get; set; }
        public string mRSMNumber { get; set; }
        public int mDepartmentId { get; set; }
        public string mDepartmentName { get; set; }
        public int mWarehouseId { get; set; }
        public int mRequestedById { get; set; }
        public string mRequestedByName { get; set; }
        public int mPreparedById { get; set; }
        public string mPreparedByName { get; set; }
        public int mApprovedById { get; set; }
        public string mApprovedByName { get; set; }
        public int mCheckedById { get; set; }
        public string mCheckedByName { get; set; }
        public int mDisapprovedById { get; set; }
        public string mDisapprovedByName { get; set; }
        /// <summary>
        /// DateTime.MinValue means not disapproved.
        /// </summary>
        public DateTime mDisapprovedDate { get; set; }
        /// <summary>
        /// mPost and mIsReprinted both default to false on a new instance.
        /// </summary>
        public bool mPost { get; set; }
        public bool mIsReprinted { get; set; }
        public string mStatus { get; set; }
        public string mPaymentTerms { get; set; }
        public int mPurchaseRequestId { get; set; }
        public string mPurchaseRequestNo { get; set; }
        public string mRemarks { get; set; }
        public string mBrowseBtnFrom { get; set; }
        public string mListOfItem { get; set; }

        public string mCancelledBy { get; set; }
        /// <summary>
        /// DateTime.MinValue means not cancelled.
        /// </summary>
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }

        /// <summary>
        /// These three lack the m prefix the other properties use, so any code that binds by
        /// property name must use them as written.
        /// </summary>
        public string PreparedByDesignation { get; set; }
        public string CheckedByDesignation { get; set; }
        public string ApprovedByDesignation { get; set; }

        /// <summary>
        /// Signature images as raw bytes; each is null until assigned, since nothing here sets
        /// them.
        /// </summary>
        public byte[] mPreparedBySignature { get; set; }
        public byte[] mApprovedBySignature { get; set; }
        public byte[] mCheckedBySignature { get; set; }

        /// <summary>
        /// Dashboard counts, filled only by the transaction count query.
        /// </summary>
        public int mForCanvassing { get; set; }
        public int mForChecking { get; set; }
        public int mForApproval { get; set; }
        public int mApproved { get; set; }
        public int mDisapproved { get; set; }
        public int mCancelled { get; set; }
        public int mRequested { get; set; }
        public int mTotal { get; set; }

        /// <summary>
        /// None of the four collections is created here, so each is null until assigned and must be
        /// checked or set before items are added.
        /// </summary>
        public CanvassDetailCollection mCanvassDetailCollection { get; set; }
        public CanvassDetailCollection mDeletedCanvassDetailCollection { get; set; }
        public CanvassDetailSupplierCollection mCanvassDetailSupplierCollection { get; set; }
        public CanvassDetailSupplierCollection mDeletedCanvassDetailSupplierCollection { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
