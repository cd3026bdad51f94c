/*
 * Serializable supplier row under a canvass line, holding price, quantity, amount, currency, unit,
 * remarks and whether this supplier was selected.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity CanvassDetailSupplier 
    /// </summary>
    [Serializable()]
    public class CanvassDetailSupplier : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        public int mCanvassDetailId { get; set; }
        public int mProductId { get; set; }
        public string mProductName { get; set; }
        public int mSupplierId { get; set; }
        public string mSupplierName { get; set; }
        public decimal mPrice { get; set; }
        /// <summary>
        /// Price and quantity are separate fields and nothing here multiplies them, so mAmount can
        /// disagree with them if one is changed alone.
        /// </summary>
        public decimal mSupplierQuantity { get; set; }
        /// <summary>
        /// Read from the database, not worked out here from price and quantity.
        /// </summary>
        public decimal mAmount { get; set; }
        public int mCurrencyId { get; set; }
        public string mCurrencyName { get; set; }
        public int mUnitId { get; set; }
        public string mRemarks { get; set; }
        /// <summary>
        /// Defaults to false; nothing here stops more than one supplier of the same line from being
        /// marked selected.
        /// </summary>
        public bool mSupplierSelected { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
