/*
 * One quotation line, linked to its header by mSalesQuotationId, with decimal quantity, price,
 * discount and amount. The mCode and mProductName fields hold product text alongside mProductId.
 */
namespace CalvaLin.BusinessEntities
{
    public class SalesQuotationDetail : BusinessBase 
    {
        public override int mId { get; set; }
        public int mSalesQuotationId { get; set; }
        public int mProductId { get; set; }
        public decimal mQuantity { get; set; }
        public decimal mPrice { get; set; }
        public decimal mDiscount { get; set; }
        public decimal mAmount { get; set; }

        public string mCode { get; set; }
        public string mProductName { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        

    }

}
