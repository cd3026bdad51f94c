/*
 * Carries product data as plain auto-properties over BusinessBase, with no validation attributes
 * and no logic. Most members fall into groups: int ids such as mUnitId or mSupplierId, display
 * names beside some of them such as mUnitName, decimals and ints for quantities and prices, and a
 * block of strings ending in ByString that mirror many of those fields as text. Nothing ties the
 * typed members to their ByString twins, so any code that fills one must fill the other itself.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class Product : BusinessBase
    {
        /// <summary>
        /// Overrides the base mId; BusinessBase must declare it virtual or abstract.
        /// </summary>
        public override int mId { get; set; }
        public string mCode { get; set; }
        public string mName { get; set; }
        public int mUnitId { get; set; }
        public string mUnitName { get; set; }
        public int mProductTypeId { get; set; }
        public int mProductCategoryId { get; set; }
        public bool mPost { get; set; }
        public bool mIsFromCanvassReg { get; set; }
        public int mFromCanvassDetailIdItem { get; set; }
        public bool mIsemv { get; set; }
        public int mTrackingId { get; set; }
        public int mLocationId { get; set; }
        public int mGroupingId { get; set; }
        public int mCurrencyId { get; set; }
        public int mPurchaseId { get; set; }
        public int mInventoryId { get; set; }
        public int mInventoryTypeId { get; set; }
        public decimal mDiscrepancyRate { get; set; }
        public decimal mReorderLevel { get; set; }
        public decimal mCardEquivalent { get; set; }
        /// <summary>
        /// mIsconversion, mConversionValue and mOperatorId are separate fields with no enforced
        /// link, so mConversionValue can be nonzero while mIsconversion is false.
        /// </summary>
        public bool mIsconversion { get; set; }
        public int mApprovedById { get; set; }
        /// <summary>
        /// mUnitPrice and mUnitCost are independent decimals; nothing here derives one from the
        /// other or from mPercentageValue.
        /// </summary>
        public decimal mUnitPrice { get; set; }
        public decimal mUnitCost { get; set; }
        public decimal mBeginningQty { get; set; }
        /// <summary>
        /// mBufferQty and mGitQty are int while mBeginningQty is decimal, so copying a quantity of
        /// 2.5 into them needs an explicit cast, which truncates it to 2.
        /// </summary>
        public int mBufferQty { get; set; }
        public int mGitQty { get; set; }
        public decimal mConversionValue { get; set; }
        public decimal mPercentageValue { get; set; }
        public int mOperatorId { get; set; }
        public int mDisapprovedById { get; set; }
        public int mDepartmentId { get; set; }
        public int mSupplierId { get; set; }
        public string mItemType { get; set; }
        public string mShortName { get; set; }
        /// <summary>
        /// mOnhandQty and mMinimumQty are also ints, so the same truncation applies when filling
        /// them from decimal quantities.
        /// </summary>
        public int mOnhandQty { get; set; }
        public int mMinimumQty { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads DateTime.MinValue and cannot be told apart from
        /// that value; the same holds for mDate below.
        /// </summary>
        public DateTime mOnhandDateQtyDate { get; set; }
        public string mApprovedByName { get; set; }
        public string mProductCategoryName { get; set; }
        public string mProductTypeName { get; set; }
        public string mInventoryTypeName { get; set; }
        public DateTime mDate { get; set; }
        public string mDisapprovedByName { get; set; }
        public string mStatus { get; set; }
        public string mApprovedDisapprovedByName { get; set; }
        public int mAtcCodeId { get; set; }
        public string mCurrency { get; set; }

        /// <summary>
        /// Each ByString property is a separate string with no conversion to or from its typed
        /// counterpart; for example setting mConversionValueByString to "1.5" leaves
        /// mConversionValue at 0 until it is assigned.
        /// </summary>
        public string mItemTypeByString { get; set; }
        public string mItemCategoryByString { get; set; }
        public string mProjectByString { get; set; }
        public string mProjectPhaseByString { get; set; }
        public string mProjectDescriptionByString { get; set; }
        public string mItemCodeByString { get; set; }
        public string mDescriptionByString { get; set; }
        public string mInventoryCategoryByString { get; set; }
        public string mItemGroupingByString { get; set; }
        public string mTrackingByString { get; set; }
        public string mLocationByString { get; set; }
        public string mDepartmentByString { get; set; }
        public string mSupplierByString { get; set; }
        public string mCurrencyByString { get; set; }
        public string mPurchaseUnitByString { get; set; }
        public string mInventoryUnitByString { get; set; }
        public string mConversionOperatorByString { get; set; }
        public string mConversionValueByString { get; set; }
        public string mDiscrepancyRateByString { get; set; }
        public string mReorderLevelByString { get; set; }
        public string mBeginningQtyByString { get; set; }
        public string mBufferQtyByString { get; set; }
        public string mGitQtyByString { get; set; }
        public string mUnitCostByString { get; set; }
        public string mUnitPriceByString { get; set; }
        public string mAtcCodeByString { get; set; }
        public string mRemarksByString { get; set; }
        /// <summary>
        /// The two chart-of-account ids, the two cash ids and mAtcCodeId above are plain ints that
        /// default to 0 when not set.
        /// </summary>
        public int mChartOfAccountIdPayable { get; set; }
        public int mChartOfAccountIdSales { get; set; }
        public int mCashDisbursementId { get; set; }
        public int mCashReceiptsId { get; set; }
        /// <summary>
        /// mRemarks is distinct from mRemarksByString above; the two are set independently.
        /// </summary>
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
    }
}
