using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity CollectionReceiptsDetail 
    /// </summary>
    [Serializable()]
    public class CollectionReceiptsDetail : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        public int mCollectionReceiptsId { get; set; }
        public int mAccountsReceivableId { get; set; }
        public decimal mAmountPaid { get; set; }
        /// <summary>
        /// Holds the total amount, or the unit price when filled from a receivable's product line.
        /// </summary>
        public decimal mAmount { get; set; }
        public decimal mBalance { get; set; }
        public decimal mWithholdingTax { get; set; }
        public bool mDisable { get; set; }
        public string mTrxNo { get; set; }
        public string mSiOrNo { get; set; }
        public string mDrNo { get; set; }
        public decimal mSiAmount { get; set; }

        /// <summary>
        /// Receivable header fields, filled by the browse queries.
        /// </summary>
        public DateTime mDate { get; set; }
        public string mCustomerName { get; set; }
        public string mAddress { get; set; }
        public string mTinNo { get; set; }
        public DateTime mDeliveryDate { get; set; }
        public DateTime mDueDate { get; set; }
        public string mRemarks { get; set; }

        /// <summary>
        /// Product line fields of a receivable.
        /// </summary>
        public string mUnit { get; set; }
        public string mItemDescription { get; set; }
        public int mQuantity { get; set; }
        public decimal mTotalAmount { get; set; }

        /// <summary>
        /// Payment history fields of a receivable.
        /// </summary>
        public DateTime mDateTransaction { get; set; }
        public string mNumberTransaction { get; set; }
        public decimal mAmountPaidTransaction { get; set; }
        public decimal mBalanceTransaction { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
