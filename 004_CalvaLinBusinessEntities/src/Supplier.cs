/*
 * Carries supplier data as plain auto-properties over BusinessBase: tax, contact, bank and payment
 * fields, three name parts for individuals, and five collections of three collection types. No
 * member carries a validation attribute, and every collection starts null.
 */
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;

namespace CalvaLin.BusinessEntities
{
    public class Supplier : BusinessBase
    {
        /// <summary>
        /// Overrides the base mId; BusinessBase must declare it virtual or abstract.
        /// </summary>
        public override int mId { get; set; }
        public string mCode { get; set; }
        public string mName { get; set; }
        public string mAddress { get; set; }
        public string mTin { get; set; }
        public string mContactNo { get; set; }
        public string mSalesPerson { get; set; }
        /// <summary>
        /// mVatRate and mWithholdingTax are decimals kept apart from mVatRegistered, so mVatRate
        /// can be nonzero while mVatRegistered is false.
        /// </summary>
        public bool mVatRegistered { get; set; }
        public decimal mVatRate { get; set; }
        public decimal mWithholdingTax { get; set; }
        public string mBusinessStyle { get; set; }
        public string mEmail { get; set; }
        public string mTermsAndConditions { get; set; }
        public bool mPost { get; set; }
        public string mFaxNo { get; set; }
        public int mAtcCodeId { get; set; }
        public int mTypeOfIndustryId { get; set; }
        public int mBankId { get; set; }
        public string mAccountNo { get; set; }
        /// <summary>
        /// A single id beside mSupplierAccreditationCollection; nothing ties the two together.
        /// </summary>
        public int mSupplierAccreditationId { get; set; }
        public SupplierAddressesDetailCollection mSupplierAddressesDetailCollection { get; set; }
        public SupplierAddressesDetailCollection mDeletedSupplierAddressesDetailCollection { get; set; }
        /// <summary>
        /// Accreditation has one collection while accreditation details have two of the same type;
        /// all three start null.
        /// </summary>
        public SupplierAccreditationCollection mSupplierAccreditationCollection { get; set; }
        public SupplierAccreditationDetailCollection mSupplierAccreditationDetailCollection { get; set; }
        public SupplierAccreditationDetailCollection mDeletedSupplierAccreditationDetailCollection { get; set; }
        public string mPayableTo { get; set; }
        public int mPaymentType { get; set; }
        public int mPaymentTerms { get; set; }
        /// <summary>
        /// mCheckIfIndividual neither requires nor clears the three name parts; they are stored
        /// whatever its value.
        /// </summary>
        public bool mCheckIfIndividual { get; set; }
        public string mIndiLastname { get; set; }
        public string mIndiFirstname { get; set; }
        public string mIndiMiddlename { get; set; }
        public bool mDisable { get; set; }
    }
}
