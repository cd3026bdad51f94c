/*
 * One replacement line, linked to its header and to a return-to-supplier detail, with product,
 * quantity, unit cost, amount and a delivered flag.
 */
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;

namespace CalvaLin.BusinessEntities
{
    public class ReplacementFromSupplierDetail : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public int mReplacementFromSupplierId { get; set; }
        public int mReturnToSupplierDetailId { get; set; }
        public string mReason { get; set; }
        public bool mIsDelivered { get; set; }
        public int mProductId { get; set; }
        
        /// <summary>
        /// The NotEqualTo check is configured with mValue "0" and sits on the product name string,
        /// not on mProductId.
        /// </summary>
        [Display(Name = "Product")]
        [NotEqualTo(Message = "Please select product/item", mValue = "0")]
        public string mProductName { get; set; }

        [Display(Name = "Quantity")]
        public decimal mQuantity { get; set; }

        [Display(Name = "UnitCost")]
        public decimal mUnitCost { get; set; }

        /// <summary>
        /// mAmount is stored here, not computed from quantity times unit cost.
        /// </summary>
        [Display(Name = "Amount")]
        public decimal mAmount { get; set; }

        public string mUnitName { get; set; }
        public string mCurrency { get; set; }
        public bool mDisable { get; set; }


        #endregion
    }
}
