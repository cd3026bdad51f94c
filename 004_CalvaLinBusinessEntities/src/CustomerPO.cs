/*
 * Carries a customer purchase order header together with its line items. Every member is a plain
 * auto-property with no logic, so totals and status counts are whatever the caller assigns.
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
    /// Business Entity CustomerPO 
    /// </summary>
    [Serializable()]
    public class CustomerPO : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        public string mNumber { get; set; }
        /// <summary>
        /// An unset DateTime reads as DateTime.MinValue rather than null; this applies to both
        /// mDate and mCancelledDate.
        /// </summary>
        public DateTime mDate { get; set; }
        public int mReceivedById { get; set; }
        public int mCheckedById { get; set; }
        public bool mVAT { get; set; }
        public bool mPost { get; set; }
        /// <summary>
        /// Current line items live here, and lines removed from the order are held in the separate
        /// deleted collection. Both are null until assigned.
        /// </summary>
        public CustomerPODetailCollection mCustomerPODetailCollection { get; set; }
        public CustomerPODetailCollection mDeletedCustomerPODetailCollection { get; set; }
        public string mCategoryType { get; set; }
        public int mCustomerId { get; set; }
        public int mPreparedById { get; set; }
        public string mReceivedByName { get; set; }
        public string mCustomerName { get; set; }
        public string mCheckedByName { get; set; }
        public string mAddress { get; set; }
        public int mTerms { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        /// <summary>
        /// These int counters and mTotal are stored as given; nothing in this class derives them
        /// from the detail collections.
        /// </summary>
        public int mForChecking { get; set; }
        public int mChecked { get; set; }
        public int mCancelled { get; set; }
        public int mOrdered { get; set; }
        public int mTotal { get; set; }
        #endregion //Properties
    }
    #endregion //BusinessEntity
}
