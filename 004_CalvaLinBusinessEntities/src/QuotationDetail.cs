/*
 * Carries one supplier's line of a quotation: the owning mQuotationId, supplier id and name,
 * price, percentage and award flag, with Display names and no validation.
 */
using System.ComponentModel.DataAnnotations;

namespace CalvaLin.BusinessEntities
{
    public class QuotationDetail : BusinessBase
    {
        public override int mId { get; set; }

        public int mQuotationId { get; set; }

        [Display(Name = "Supplier")]
        public int mSupplierId { get; set; }
        public string mSupplierName { get; set; }

        [Display(Name = "Price")]
        public decimal mPrice { get; set; }

        /// <summary>
        /// Stored as given; not computed from mPrice.
        /// </summary>
        [Display(Name = "Percentage")]
        public decimal mPercentage { get; set; }

        [Display(Name = "Award")]
        public bool mAward { get; set; }
    }
}
