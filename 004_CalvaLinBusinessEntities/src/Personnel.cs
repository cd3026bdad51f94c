/*
 * Personnel record combining name and identity fields, an email, an app password string, a
 * signature image as bytes, a role access link, and payment and tax settings such as bank, payee,
 * terms and tax rate.
 */
using System;
using Qtech.Qasa.BusinessEntities;

namespace CalvaLin.BusinessEntities
{
    public class Personnel : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public string mAbbreviation { get; set; }
        public string mDesignation { get; set; }
        public string mTinNo { get; set; }
        public string mEmail { get; set; }
        public string mAppPassword { get; set; }
        public bool mPost { get; set; }
        /// <summary>
        /// A byte array reference that is null until assigned; no size limit is set here.
        /// </summary>
        public Byte[] mSignatureImg { get; set; }
        public string mFirstName { get; set; }
        public string mMiddleName { get; set; }
        public string mLastName { get; set; }
        public int mRoleAccessId { get; set; }
        public string mName { get; set; }
        public DateTime mBirthdate { get; set; }
        public string mGender { get; set; }
        public int mBankId { get; set; }
        public string mPayableTo { get; set; }
        public int mPaymentType { get; set; }
        public int mPaymentTerms { get; set; }
        public int mAtcCodeId { get; set; }
        /// <summary>
        /// This is a double rather than a decimal, unlike the money fields on the other entities.
        /// </summary>
        public double mTaxRate { get; set; }
        public bool mDisable { get; set; }

    }
}
