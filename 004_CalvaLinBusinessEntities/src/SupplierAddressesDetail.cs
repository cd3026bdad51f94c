/*
 * One supplier address, linked by mSupplierId, split into lot, street, subdivision, barangay,
 * city, province, zip code and country fields, with contact text and an email.
 */
namespace CalvaLin.BusinessEntities
{
    public class SupplierAddressesDetail : BusinessBase
    {
        public override int mId { get; set; }
        public int mSupplierId { get; set; }
        public bool mIsDefault { get; set; }
        public string mContactAddress { get; set; }
        public string mEmail { get; set; }
        public string mLotNo { get; set; }
        public string mStreet { get; set; }
        public string mSubdivision { get; set; }
        public string mBarangay { get; set; }
        public string mCity { get; set; }
        public string mProvince { get; set; }
        /// <summary>
        /// Kept as text, so leading zeros and non-numeric postal codes are preserved.
        /// </summary>
        public string mZipCode { get; set; }
        public string mCountry { get; set; }
        public bool mDisable { get; set; }
        public string mRemarks { get; set; }
        
    }
}
