/*
 * Carries quotation data over BusinessBase. Display names serve as labels, and NotEqualTo checks
 * on the product and three person ids each pair with a message asking the user to select one. Ids
 * default to 0, the value passed to every NotEqualTo here, and both detail collections start null.
 */
using CalvaLin.Validation;
using System;
using System.ComponentModel.DataAnnotations;

namespace CalvaLin.BusinessEntities
{
    public class Quotation : BusinessBase
    {
        /// <summary>
        /// Overrides the base mId; BusinessBase must declare it virtual or abstract.
        /// </summary>
        public override int mId { get; set; }

        [Display(Name = "Date")]
        public DateTime mDate { get; set; }

        /// <summary>
        /// mNumber is an int while mTransactionNo below is a string; they are separate fields.
        /// </summary>
        public int mNumber { get; set; }

        [Display(Name = "Product")]
        [NotEqualTo(Message = "Please select product/item", mValue = "0")]
        public int mProductId { get; set; }
        public string mProductName { get; set; }

        [Display(Name = "Prepared By")]
        [NotEqualTo(Message = "Please select prepared by", mValue = "0")]
        public int mPreparedById { get; set; }
        public string mPreparedByName { get; set; }

        [Display(Name = "Checked By")]
        [NotEqualTo(Message = "Please select checked by", mValue = "0")]
        public int mCheckedById { get; set; }
        public string mCheckedByName { get; set; }

        [Display(Name = "Approved By")]
        [NotEqualTo(Message = "Please select approved by", mValue = "0")]
        public int mApprovedById { get; set; }
        public string mApprovedByName { get; set; }

        public bool mPost { get; set; }

        [Display(Name = "Transaction No")]
        public string mTransactionNo { get; set; }

        /// <summary>
        /// Both collections share a type and start null; assign them before use.
        /// </summary>
        public QuotationDetailCollection mQuotationDetailCollection { get; set; }
        public QuotationDetailCollection mDeletedQuotationDetailCollection { get; set; }
    }   
}
