/*
 * Carries one purchasing line: transaction, supplier, product and unit keys with their display
 * text, two quantities, canvass ids and a confirm flag.
 */
using Qtech.Qasa.BusinessEntities;

namespace CalvaLin.BusinessEntities
{
    public class PurchasingItemDetail : BusinessBase
    {
        #region Properties

		public override int mId {get; set;}
		public int mTransactionId { get; set; }
        public int mSupplierId { get; set; }
        public string mSupplierName { get; set; }        
        public string mTransactionNumber { get; set; }
        public string mName { get; set; }
        public int mProductId { get; set; }
        public string mProductName { get; set; }
        public string mProductCode { get; set; }
        public string mUnitName { get; set; }
        /// <summary>
        /// mQuantity and mPoQuantity are independent decimals, and nothing here compares them or
        /// keeps one below the other.
        /// </summary>
        public decimal mQuantity { get; set; }
        public decimal mPoQuantity { get; set; }
		public bool mConfirm { get; set; }
        public int mCanvassDetailSupplierId { get; set; }
        public int mCanvassDetailCurrencyId { get; set; }
		#endregion
	}
}
