/*
 * Carries customer data as plain auto-properties over BusinessBase. The name and code carry
 * DataAnnotations Required checks plus CalvaLin.Validation NotNullOrEmpty messages. No property
 * has logic or an initializer, so both address-detail collections and every string stay null, and
 * ints and bools stay 0 or false, until a caller sets them.
 */
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;

namespace CalvaLin.BusinessEntities
{
    public class Customer : BusinessBase
    {
        /// <summary>
        /// Overrides the base mId, so BusinessBase must declare it virtual or abstract; reads
        /// through a BusinessBase reference reach this property.
        /// </summary>
        public override int mId { get; set; }

        /// <summary>
        /// Required rejects null and, with its default AllowEmptyStrings of false, also an empty or
        /// whitespace-only name such as "  ".
        /// </summary>
        [Required]
        [NotNullOrEmpty(Message = "Please enter valid customer name.")]
        public string mName { get; set; }
        public string mAddress { get; set; }
        public string mContactNo { get; set; }
        public string mTinNo { get; set; }
        /// <summary>
        /// The code gets the same Required rule as mName, so a code of "" fails here.
        /// </summary>
        [Required]
        [NotNullOrEmpty(Message = "Please enter valid customer code.")]
        public string mCode { get; set; }
        public string mFaxNo { get; set; }
        public int mTerms { get; set; }
        public string mBusinessStyle { get; set; }
        public string mEmailAddress { get; set; }
        public int mTypeOfIndustryId { get; set; }
        /// <summary>
        /// mVatRate is an int here, so a fractional rate such as 12.5 cannot be stored without
        /// conversion; Supplier keeps its rate as a decimal.
        /// </summary>
        public int mVatRate { get; set; }
        public bool mIsVatRegister { get; set; }
        public int mAtcCodeId { get; set; }
        public bool mPost { get; set; }
        public string mTypeOfIndustryName { get; set; }
        public string mAtcCodeByName { get; set; }        
        /// <summary>
        /// Null until assigned, so check it before adding to or iterating it; the collection on the
        /// next line is a separate instance of the same type.
        /// </summary>
        public CustomerAddressesDetailCollection mCustomerAddressesDetailCollection { get; set; }
        public CustomerAddressesDetailCollection mDeletedCustomerAddressesDetailCollection { get; set; }
        public int mBankId { get; set; }
        public string mPayableTo { get; set; }
        public int mPaymentType { get; set; }
        public int mPaymentTerms { get; set; }
        /// <summary>
        /// mCheckIfIndividual neither requires nor clears the three name parts below; they are
        /// stored whatever its value.
        /// </summary>
        public bool mCheckIfIndividual { get; set; }
        public string mIndiLastname { get; set; }
        public string mIndiFirstname { get; set; }
        public string mIndiMiddlename { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
    }
}
