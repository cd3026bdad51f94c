/*
 * Serves as one wide row shape that mixes several kinds of data in a single entity. It holds
 * request data (dates, numbers, department, requester, item code and quantities), product and
 * stock figures, status fields, and summary counters. Every member is a plain auto-property with
 * no logic, so values are only as consistent as the code that fills them.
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
    /// Business Entity ERPWorkingTable 
    /// </summary>
    [Serializable()]
    public class ERPWorkingTable : BusinessBase
    { 
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }

        public int mParentId { get; set; }

        /// <summary>
        /// Both dates are non-nullable and read as DateTime.MinValue when unset. A string form of
        /// the needed date is held separately in mDateneededList.
        /// </summary>
        public DateTime mDateprepared { get; set; }

        public DateTime mDateneeded { get; set; }

        public string mRsmnumber { get; set; }

        public string mJonumber { get; set; }

        public string mDepartment { get; set; }

        public string mRequestedby { get; set; }

        public string mCode { get; set; }

        public string mDescription { get; set; }

        /// <summary>
        /// The requested and buffer quantities are separate decimals; nothing here adds or compares
        /// them.
        /// </summary>
        public decimal mRsmquantity { get; set; }

        public string mPurchasemeasure { get; set; }
        
        public decimal mBufferquantity { get; set; }

        public bool mIsSample { get; set; }

        public bool mForCanvass { get; set; }

        public bool mClose { get; set; }

        public bool mIsCancel { get; set; }

        public string mComputerName { get; set; }

        /// <summary>
        /// These hold a transaction id, a table name and a last-edit time as separate values, and
        /// the class does not check them against each other.
        /// </summary>
        public int mQasaTransacId { get; set; }
        public string mQasaTransacTable { get; set; }
        public DateTime mQasaTransacLastEditDate { get; set; }

        public int mTriggerStatusAction { get; set; }
        public string mDateneededList { get; set; }
        public bool mConfirm { get; set; }
        public int mRsmMonitoringCheckingId { get; set; }
        public int mProductId { get; set; }
        public string mProductCode { get; set; }
        public string mProductName { get; set; }
        public decimal mWarehouseStock { get; set; }
        public decimal mSecWrhsStock { get; set; }
        public decimal mInTransit { get; set; }
        public string mInTransitUnit { get; set; }

        public decimal mIssued { get; set; }
        public decimal mPendingIssuance { get; set; }
        public string mStatus { get; set; }
        public decimal mQuantity { get; set; }
        /// <summary>
        /// mIsProceed and mStatus are strings rather than flags, so their allowed values are set by
        /// the code that assigns them.
        /// </summary>
        public string mIsProceed { get; set; }
        public decimal mInventoryQuantity { get; set; }
        public string mInventoryUnit { get; set; }
        public string mRsmFilterSearchItems { get; set; }
        /// <summary>
        /// The underscore-prefixed counters are public auto-properties like the others and are
        /// serialized with the rest of the entity.
        /// </summary>
        public int _totalOngoing { get; set; }
        public int _fromRsm { get; set; }
        public int _fromMnfct { get; set; }
        public int _fromPersonali { get; set; }
        public int _noCode { get; set; }
        public int _preparedToday { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public int mTotal { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
