/*
 * Serves as a wide inventory and receiving row. It holds receipt references, a period selection, a
 * ledger of quantity, unit cost and total cost for each stage, stock-level figures, finished-goods
 * fields and status counters. Every data member is a plain auto-property, so the class never
 * derives one value from another. A separate region exposes fixed caption strings through get-only
 * properties, which have no setter and cannot be assigned.
 */
using Qtech.Qasa.BusinessEntities;
using System;

namespace CalvaLin.BusinessEntities
{
    public class Receipts : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        /// <summary>
        /// Three keys link the row to a product, a receiving header and one receiving detail. Each
        /// reads 0 when unset.
        /// </summary>
        public int mProductId { get; set; }
        public int mReceivingId { get; set; }
        public int mReceivingDetailId { get; set; }
        public DateTime mDate { get; set; }
        public string mRrNumber { get; set; }
        public string mPoNumber { get; set; }
        public string mSupplier { get; set; }
        public string mCode { get; set; }
        public string mName { get; set; }
        public decimal mQuantity { get; set; }
        public string mUnit { get; set; }
        /// <summary>
        /// mQuantity/mUnit and mInventoryQty/mInventoryUnit are separate pairs, so one receipt can
        /// carry a quantity in two units. No conversion between them happens here.
        /// </summary>
        public decimal mInventoryQty { get; set; }       
        public string mInventoryUnit { get; set; }
        /// <summary>
        /// mIsEmv and mInspectionTimeLimit are strings despite their names, so no bool or time
        /// parsing and no range check applies in this class.
        /// </summary>
        public string mIsEmv { get; set; }
        public string mInspectionTimeLimit { get; set; }
        public string mProjectByName { get; set; }
        public decimal mRemainingStocks { get; set; }

        /// <summary>
        /// The year is an int and the month a string, so any month text is accepted as given, with
        /// no validation.
        /// </summary>
        public int mSelectedYear { get; set; }
        public string mSelectedMonth { get; set; }

        public decimal mAverageCost { get; set; }

        public string mStatus { get; set; }
        public string mRecommendation { get; set; }
        public int mPreparedById { get; set; }
        public string mPreparedByName { get; set; }
        public int mRecommendedById { get; set; }
        public string mRecommendedByName { get; set; }

        public string mInspection { get; set; }

        /// <summary>
        /// Net purchase and available-for-issuance figures are stored next to their costs. Nothing
        /// here enforces that a total cost equals quantity times unit cost.
        /// </summary>
        public decimal mNetPurchaseQty { get; set; }
        public decimal mNetPurchaseTotalCost { get; set; }
        public decimal mAvailableIssuanceQty { get; set; }
        public decimal mAvailableIssuanceUnitCost { get; set; }
        public decimal mAvailableIssuanceTotalCost { get; set; }
        public decimal mReservedQty { get; set; }
       
        public string mDmNumber { get; set; }

        public string mReservationNumber { get; set; }
        public string mJobOrderNumber { get; set; }
        public string mIssuanceNumber { get; set; }
        public string mInventoryData { get; set; }           

        public decimal mQtyMaterialReq { get; set; }
        public decimal mQtyOngoingReq { get; set; }
        public decimal mIssuanceQty { get; set; }

        public decimal mIssuanceTotalCost { get; set; }
        
        /// <summary>
        /// Beginning, received, issued, return-to-warehouse, sales and ending stages each have Qty,
        /// UnitCost and TotalCost, while return and net issuance have only Qty and TotalCost. All
        /// are stored values, so an ending of 10 units at 5.00 is not checked against a total of
        /// 50.00.
        /// </summary>
        public decimal mBeginningQty { get; set; }
        public decimal mBeginningUnitCost { get; set; }
        public decimal mBeginningTotalCost { get; set; }
        public decimal mReceivedQty { get; set; }
        public decimal mReceivedUnitCost { get; set; }
        public decimal mReceivedTotalCost { get; set; }
        public decimal mReturnQty { get; set; }
        public decimal mReturnTotalCost { get; set; }
        public decimal mIssuedQty { get; set; }
        public decimal mIssuedUnitCost { get; set; }
        public decimal mIssuedTotalCost { get; set; }
        public decimal mReturnToWarehouseQty { get; set; }
        public decimal mReturnToWarehouseUnitCost { get; set; }
        public decimal mReturnToWarehouseTotalCost { get; set; }
        public decimal mNetIssuanceQty { get; set; }
        public decimal mNetIssuanceTotalCost { get; set; }
        public decimal mSalesQty { get; set; }
        public decimal mSalesUnitCost { get; set; }
        public decimal mSalesTotalCost { get; set; }
        public decimal mEndingQty { get; set; }
        public decimal mEndingUnitCost { get; set; }
        public decimal mEndingTotalCost { get; set; }
        /// <summary>
        /// Stock-level figures default to 0, so a zero reorder level or buffer cannot be told apart
        /// from one that was never filled.
        /// </summary>
        public decimal mReorderLevel { get; set; }
        public decimal mMinimumQty { get; set; }
        public decimal mOnhandQty { get; set; }
        public decimal mBufferQty { get; set; }
        public decimal mGitQty { get; set; }
        //fg
        public bool mConfirm { get; set; }
        /// <summary>
        /// mFgTotalCost is stored beside mFgQuantityProduced and mFgUnitCost rather than multiplied
        /// from them.
        /// </summary>
        public decimal mFgQuantityProduced { get; set; }
        public decimal mFgUnitCost { get; set; }
        public decimal mFgTotalCost { get; set; }
        public string mRemarks { get; set; }
        /// <summary>
        /// These int members are not flags. Each can hold any integer, and nothing ties mTotal to
        /// the others.
        /// </summary>
        public int mApproved { get; set; }
        public int mCancelled { get; set; }
        public int mForChecking { get; set; }
        public int mInventory { get; set; }
        public int mNonZeroInventory { get; set; }
        public int mTotal { get; set; }
        #endregion

        #region Labels

        /// <summary>
        /// Each caption returns the same literal on every read. The texts match the prefixes of the
        /// ledger groups above, such as "Beginning Balance" beside mBeginningQty.
        /// </summary>
        public string mBeginningBalance
        {
            get
            {
                return "Beginning Balance";
            }
        }
        public string mPurchases
        {
            get
            {
                return  "Purchases";
            }
        }
        public string mReturnSupplier
        {
            get
            {
                return "Return Supplier";
            }
        }
        public string mNetPurchase
        {
            get
            {
                return "Net Purchase";
            }
        }
        public string mAvailableForIssuance
        {
            get
            {
                return "Available For Issuance";
            }
        }
        public string mIssuanceHeader
        {
            get
            {
                return "Issuance";
            }
        }
        /// <summary>
        /// mIssuance and mIssuanceHeader both return "Issuance", so changing one caption leaves the
        /// other as it is.
        /// </summary>
        public string mIssuance
        {
            get
            {
                return "Issuance";
            }
        }
        public string mReturnToWarehouse
        {
            get
            {
                return "Return To Warehouse";
            }
        }
        public string mNetIssuanceHeader
        {
            get
            {
                return "Net Issuance";
            }
        }
        public string mEndingBalance
        {
            get
            {
                return "Ending Balance";
            }
        }
        /// <summary>
        /// Column captions for the three values that each full ledger stage carries.
        /// </summary>
        public string mQuantityHeader
        {
            get
            {
                return "Quantity";
            }
        }
        public string mUnitCostHeader
        {
            get
            {
                return "Unit Cost";
            }
        }
        public string mTotalCostHeader
        {
            get
            {
                return "Total Cost";
            }
        }
        public string mSalesHeader
        {
            get
            {
                return "Sales";
            }
        }
        public string mFgHeader
        {
            get
            {
                return "Finished Goods";
            }
        }
        #endregion

    }
}
