/*
 * Sales quotation header. Its customer and currency selections carry NotEqualTo set against "0",
 * and it holds scope and email text, status and approval counters, and separate collections for
 * detail lines and attached files. Each collection is null until assigned.
 */
using System;
using Vellaza.Qasa.BusinessEntities;
using System.ComponentModel.DataAnnotations;

using CalvaLin.Validation;
namespace CalvaLin.BusinessEntities
{
    public class SalesQuotation : BusinessBase 
    {
        public override int mId { get; set; }
        public string mNumber { get; set; }
        
        public DateTime mDate { get; set; }
        public DateTime mExpiryDate { get; set; }

        /// <summary>
        /// Flag kept beside mExpiryDate. That date is non-nullable, so it reads DateTime.MinValue
        /// when never set.
        /// </summary>
        public bool mIsExpiryDate { get; set; }
        /// <summary>
        /// An unselected customer arrives as 0, the int default, and 0 is the value NotEqualTo is
        /// set against. The Display name "Customer" names the field in validation messages.
        /// </summary>
        [Display(Name = "Customer")]
        [NotEqualTo(Message = "Please select customer", mValue = "0")]
        public int mCustomerId { get; set; }
        
        public string mScope { get; set; }
        public string mTechnologies { get; set; }

        /// <summary>
        /// Same pattern as mCustomerId, with 0 as the NotEqualTo value and "Currency" as the
        /// display name.
        /// </summary>
        [Display(Name = "Currency")]
        [NotEqualTo(Message = "Please select currency", mValue = "0")]
        public int mCurrencyById { get; set; }
        
        public string mAmountsAre { get; set; }
        public int mPreparedById { get; set; }
        public bool mWithQuote { get; set; }
        public int mStatusById { get; set; }
        public string mSubjectForEmail { get; set; }
        public bool mPost { get; set; }
        public string mNotes { get; set; }
        
        public string mPreparedByName { get; set; }
        
        public string mCustomerName { get; set; }
        public string mStatusByName { get; set; }
        
        /// <summary>
        /// Kept and deleted detail lines travel in two collections of the same type. The attached
        /// files below follow the same pairing.
        /// </summary>
        public SalesQuotationDetailCollection mSalesQuotationDetailCollection { get; set; }
        public SalesQuotationDetailCollection mDeletedSalesQuotationDetailCollection { get; set; }
        public AttachedFilesCollection mAttachedFilesCollection { get; set; }
        public AttachedFilesCollection mDeletedAttachedFilesCollection { get; set; }
        public bool mDisable { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        public int mApproved { get; set; }
        public int mCancelled { get; set; }
        public int mForApproval { get; set; }
        public int mForChecking { get; set; }
        public int mTotal { get; set; }
        public string mRemarks { get; set; }

    }

}
