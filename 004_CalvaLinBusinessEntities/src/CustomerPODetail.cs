/*
 * Describes one line of a customer purchase order, linked to its header by mCustomerPOId and to a
 * product by mProductId.
 */
using CalvaLin.Validation;
using System;
using Vellaza.Qasa.BusinessEntities;

namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity CustomerPODetail 
    /// </summary>
    [Serializable()]
    public class CustomerPODetail : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }

        public int mCustomerPOId { get; set; }
        public int mProductId { get; set; }
        public string mCode { get; set; }
        public string mProductName { get; set; }
        /// <summary>
        /// Quantity, price and amounts are decimals stored as set. This class does not compute
        /// mAmount, mVatOnPrices or mNetAmount from quantity and unit price.
        /// </summary>
        public decimal mQuantity { get; set; }

        public string mUnitName { get; set; }

        public decimal mUnitPrice { get; set; }

        /// <summary>
        /// The currency is kept as text here, not as a currency id.
        /// </summary>
        public string mCurrency { get; set; }

        public decimal mAmount { get; set; }
        public decimal mVatOnPrices { get; set; }
        public decimal mNetAmount { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        #endregion //Properties
    }
    #endregion //BusinessEntity
}
