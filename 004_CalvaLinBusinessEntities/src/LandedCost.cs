/*
 * Landed cost header for one receiving. It keeps freight, insurance, brokerage, foreign cost and a
 * landed total as decimals, along with posting state, print-only fields and a pair of detail
 * collections.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class LandedCost : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public DateTime mDate { get; set; }
        public string mNumber { get; set; }
        public int mReceivingId { get; set; }
        public decimal mFreight { get; set; }
        public decimal mInsurance { get; set; }
        public decimal mBrokerage { get; set; }
        /// <summary>
        /// mLandedCost is a stored value, not a sum of the charges above; the class does not add
        /// them, so it holds whatever was assigned.
        /// </summary>
        public decimal mLandedCost { get; set; }
        public decimal mForeignCost { get; set; }
        public bool mPost { get; set; }
        /// <summary>
        /// This date is non-nullable, so when never set it reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime mDatePosted { get; set; }

        //extra field for viewing and printing
        public string mPurchaseOrderNo { get; set; }
        public string mReceivingNumber { get; set; }
        public string mSupplierName { get; set; }
        public string mItemCode { get; set; }
        public decimal mQuantity { get; set; }
        public string mUnitName { get; set; }
        public string mTinNo { get; set; }
        public string mInvoiceNo { get; set; }

        public LandedCostDetailCollection mLandedCostDetailCollection { get; set; }
        public LandedCostDetailCollection mDeletedLandedCostDetailCollection { get; set; }
        public string mRemarks { get; set; }

    } // end Landed Cost
}
