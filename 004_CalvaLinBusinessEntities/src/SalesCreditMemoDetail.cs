/*
 * One credit memo line against a service invoice detail, holding quantity, unit id, billed and
 * should-be figures, and an amount that is stored rather than computed here.
 */
using Qtech.Qasa.BusinessEntities;

namespace CalvaLin.BusinessEntities
{
    public class SalesCreditMemoDetail : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public int mSalesCreditMemoId { get; set; }
        public int mServiceInvoiceId { get; set; }
        public int mServiceInvoiceDetailId { get; set; }
        public decimal mQuantity { get; set; }
        public int mUnitId { get; set; }
        public decimal mBilledAt { get; set; }
        public decimal mShouldBe { get; set; }
        public decimal mAmount { get; set; }
        public bool mDisable { get; set; }

        #endregion
    }
}
