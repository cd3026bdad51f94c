/*
 * Serializable line of a canvass: a product with quantity, unit, currency and unit price, plus
 * display fields such as the RSM and purchase request numbers and a chosen supplier, and its own
 * collection of supplier rows.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity CanvassDetail 
    /// </summary>
    [Serializable()]
    public class CanvassDetail : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        /// <summary>
        /// These are plain int keys; nothing here checks that they point at existing rows.
        /// </summary>
        public int mCanvassId { get; set; }
        public int mCanvassDetailRSMId { get; set; }
        public string mNumber { get; set; }
        public DateTime mDate { get; set; }
        public DateTime mDateNeeded { get; set; }
        public string mPreparedByName { get; set; }
        public int mProductId { get; set; }
        public string mProductCode { get; set; }
        public string mProductName { get; set; }
        /// <summary>
        /// Quantity and unit price are both decimal, so amounts worked out from them stay in
        /// decimal arithmetic.
        /// </summary>
        public decimal mQuantity { get; set; }
        public int mUnitId { get; set; }
        public string mUnitName { get; set; }
        public int mCurrencyId { get; set; }
        public string mCurrencyCode { get; set; }
        public decimal mUnitPrice { get; set; }
        public string mRemarks { get; set; }
        public string mRSMNo { get; set; }
        public string mPurchaseRequestNo { get; set; }
        public int mSupplierId { get; set; }
        public string mSupplierIdName { get; set; }
        public int mCanvassDetailSupplierId { get; set; }

        /// <summary>
        /// Null until assigned, as nothing here creates it.
        /// </summary>
        public CanvassDetailSupplierCollection mCanvassDetailSupplierCollection { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
