/*
 * Represents one delivery receipt line. It ties a product and quantity to its receipt through
 * mDeliveryreceiptsId and to the customer PO line it came from through mCustomerPODetailId.
 */
using System;
using Vellaza.Qasa.BusinessEntities;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity DeliveryReceiptsDetail 
    /// </summary>
    [Serializable()]
    public class DeliveryReceiptsDetail : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }

        public int mDeliveryreceiptsId { get; set; }

        public int mCustomerPODetailId { get; set; }

        /// <summary>
        /// The custom NotEqualTo attribute is given the string "0" and a prompt. A newly created
        /// detail starts with mProductId 0 and mQuantity 0m, so an untouched line carries exactly
        /// the value these rules name.
        /// </summary>
        [Display(Name = "Product")]      
        [NotEqualTo(mValue = "0", Message = "Please select product/item")]
        public int mProductId { get; set; }

        public string mProductName { get; set; }

        [Display(Name = "Quantity")]
        [NotEqualTo(mValue = "0", Message = "Please enter quantity of request")]
        public decimal mQuantity { get; set; }

        public string mUnitName { get; set; }

        public string mRemarks { get; set; }
        
        public decimal mUnitPrice { get; set; }

        /// <summary>
        /// The currency appears both as text and as an id, and the class does not keep them in
        /// step.
        /// </summary>
        public string mCurrency { get; set; }
        public int mCurrencyId { get; set; }

        public decimal mAmount { get; set; }
        public decimal mVatOnPrices { get; set; }
        public bool mDisable { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
