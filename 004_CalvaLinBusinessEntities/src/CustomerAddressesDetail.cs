/*
 * Represents one customer address entry, tied to a customer by mCustomerId. Its display name falls
 * back to a comma-joined address built from its separate parts when no explicit name has been set.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;
using System.Linq;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity CustomerAddress 
    /// </summary>
    [Serializable()]
    public class CustomerAddressesDetail : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        public int mCustomerId { get; set; }
        public string mContactAddress { get; set; }
        public string mEmailAddress { get; set; }

        public string mLotNo { get; set; }
        public string mStreet { get; set; }
        public string mSubdivision { get; set; }
        public string mBarangay { get; set; }
        public string mCity { get; set; }
        public string mProvince { get; set; }
        public string mZipCode { get; set; }
        public string mCountry { get; set; }
        public bool mIsDefault { get; set; }
        public bool mDisable { get; set; }
        public string mRemarks { get; set; }
        /// <summary>
        /// Backing store for mName; when this is null or whitespace, the getter composes the name
        /// instead.
        /// </summary>
        private string _mName;
        public string mName
        {
            get
            {
                // Returns the stored name if it has visible text. Otherwise it joins the non-blank
                // parts in the fixed order lot, street, subdivision, barangay, city, province, zip
                // code, country. Example: lot "12", street null, city "Cebu", country "PH" gives
                // "12, Cebu, PH". If every part is blank, the result is an empty string.
                return !string.IsNullOrWhiteSpace(_mName) ? _mName :
                    string.Join(", ", new string[]
                    {
                        mLotNo, 
                        mStreet, 
                        mSubdivision, 
                        mBarangay, 
                        mCity, 
                        mProvince, 
                        mZipCode, 
                        mCountry
                    }.Where(s => !string.IsNullOrWhiteSpace(s)));
            }
            set
            {
                // Setting null or whitespace switches the getter back to the composed address.
                _mName = value;
            }
        }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
