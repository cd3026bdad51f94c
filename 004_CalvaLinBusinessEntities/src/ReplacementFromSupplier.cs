/*
 * Header for a replacement from a supplier, tied to an earlier return-to-supplier record, with
 * preparer, checker, approver and two detail collections.
 */
using Qtech.Qasa.BusinessEntities;
using System;

namespace CalvaLin.BusinessEntities
{
    public class ReplacementFromSupplier : BusinessBase
    {
        #region Forms Property

        public override int mId { get; set; }

        public DateTime mDate { get; set; }
        public string mNumber { get; set; }
        public int mPreparedById { get; set; }
        public string mPreparedByName { get; set; }
        public int mCheckedById { get; set; }
        public string mCheckedByName { get; set; }
        public int mApprovedById { get; set; }
        public string mApprovedByName { get; set; }
        public string mRemarks { get; set; }
        public bool mPost { get; set; }
        public int mSupplierId { get; set; }
        public string mSupplierName { get; set; }
        public int mReturnToSupplierId { get; set; }
        /// <summary>
        /// mReturnToSupplierDate is non-nullable and reads DateTime.MinValue while unset.
        /// </summary>
        public DateTime mReturnToSupplierDate { get; set; }
        public string mReturnToSupplierNo { get; set; }


        #endregion

        #region Collection Property

        /// <summary>
        /// Current and deleted detail lines are kept in separate collections. Neither has an
        /// initializer, so both are null until assigned and must be set before they are enumerated.
        /// </summary>
        public ReplacementFromSupplierDetailCollection mReplacementFromSupplierDetailCollection { get; set; }
        public ReplacementFromSupplierDetailCollection mDeletedReplacementFromSupplierDetailCollection { get; set; }
        public bool mDisable { get; set; }


        #endregion

    }
}
