/*
 * One accreditation line linking a supplier category detail to a supplier, along with category,
 * status and criteria text. Its ints mRate and mCriteriaPercent hold whole numbers only.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class SupplierAccreditationDetail:BusinessBase 
    {
        public override int mId { get; set; }
        public int mSupplierCategoryDetailId { get; set; }
        public int mRate { get; set; }
        public int mSupplierId { get; set; }
        public DateTime mDate { get; set; }
        public string mCategory { get; set; }
        public string mStatus { get; set; }
        public string mCriteriaName { get; set; }
        public int mCriteriaPercent { get; set; }
        public int mMyId { get; set; }
        public bool mDisable { get; set; }
        public string mUserFullName { get; set; }
        public string mRemarks { get; set; }
        
    }
}
