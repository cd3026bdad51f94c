/*
 * Credit memo line tied by mCreditMemoId to its header and by mPurchaseOrderDetailId to an order
 * line, with product, quantity, unit price and amount.
 */
using Qtech.Qasa.BusinessEntities;
using System.ComponentModel.DataAnnotations;
using CalvaLin.Validation;

namespace CalvaLin.BusinessEntities
{
    public class PurchaseCreditMemoDetail : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public int mCreditMemoId { get; set; }
        public int mPurchaseOrderDetailId { get; set; }
        public int mProductId { get; set; }
        /// <summary>
        /// NotEqualTo is set with mValue "0" and a message asking the user to select a
        /// product/item; it applies to the name string, not to mProductId.
        /// </summary>
        [Display(Name = "Product")]
        [NotEqualTo(Message = "Please select product/item", mValue = "0")]
        public string mProductName { get; set; }

        [Display(Name = "Quantity")]
        public decimal mQuantity { get; set; }

        [Display(Name = "Price")]
        public decimal mUnitPrice { get; set; }

        /// <summary>
        /// mAmount is stored, not computed from quantity times price.
        /// </summary>
        [Display(Name = "Amount")]
        public decimal mAmount { get; set; }

        //extra fields for display
        public string mUnitName { get; set; }
        public string mCurrency { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }

    } //end of Purchase Credit Memo Detail class
}
