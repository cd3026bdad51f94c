/*
 * Statement of accounts header that ties a customer to detail lines and attached files. It also
 * holds approval data, an email subject, notes, a VAT flag and an int downpayment type value.
 */
using System;
using Vellaza.Qasa.BusinessEntities;
using System.ComponentModel.DataAnnotations;

using CalvaLin.Validation;
namespace CalvaLin.BusinessEntities
{
    public class StatementOfAccounts : BusinessBase
    {
        public override int mId { get; set; }

        
        public DateTime mDate { get; set; }
        public string mNumber { get; set; }

        /// <summary>
        /// Because int is never null, Required passes for every value, including 0. NotEqualTo is
        /// the attribute set against "0", which is also what an unset id holds.
        /// </summary>
        [Required]
        [Display(Name = "Customer")]
        [NotEqualTo(Message = "Please select customer", mValue = "0")]
        public int mCustomerId { get; set; }
        public int mPreparedById { get; set; }
        public int mApprovedById { get; set; }
        /// <summary>
        /// Non-nullable, so a statement that has not been approved reports DateTime.MinValue.
        /// </summary>
        public DateTime mDateApproved { get; set; }
        public string mAttention { get; set; }
        public bool mWithQuote { get; set; }

        public string mSubjectForEmail { get; set; }
        public string mNotes { get; set; }
        
        public bool mPost { get; set; }
        public string mRequiredType { get; set; }

        public bool mIsVat { get; set; }
        public int mDownpaymentTypeValue { get; set; }

        public string mCustomerName { get; set; }
        public string mPreparedByName { get; set; }
        public string mApprovedByName { get; set; }
        
        /// <summary>
        /// Two collections of the same detail type, plus a matching pair for attached files. All
        /// four are null until assigned.
        /// </summary>
        public StatementOfAccountsDetailCollection mStatementOfAccountsDetailCollection { get; set; }
        public StatementOfAccountsDetailCollection mDeletedStatementOfAccountsDetailCollection { get; set; }
        public AttachedFilesCollection mAttachedFilesCollection { get; set; }
        public AttachedFilesCollection mDeletedAttachedFilesCollection { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mUserFullName { get; set; }
        public string mCancelledBy { get; set; }

    }

}
