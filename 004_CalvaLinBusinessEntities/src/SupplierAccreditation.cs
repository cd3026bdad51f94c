/*
 * Supplier accreditation record holding a date, material text, supplier and supplier category ids,
 * and a status string. It also records the prepared, checked and approved signatories as ids with
 * matching names.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class SupplierAccreditation:BusinessBase
    {
        public override int mId { get; set; }
        public DateTime mDate { get; set; }
        public string mMaterial { get; set; }
        public int mSupplierId { get; set; }
        public int mSupplierCategoryId { get; set; }
        public string mStatus { get; set; }
        public int mPreparedById { get; set; }
        /// <summary>
        /// Each signatory id has a matching name field below. The ids default to 0 and the names to
        /// null until set.
        /// </summary>
        public int mCheckedById { get; set; }
        public int mApprovedById { get; set; }

        public string mPreparedByName { get; set; }
        public string mCheckedByName { get; set; }
        public string mApprovedByName { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mUserFullName { get; set; }

    }
    
}
