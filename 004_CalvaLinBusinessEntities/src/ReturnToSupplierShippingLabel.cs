/*
 * Holds the shipping label data for one return to supplier: an address, a contact person and a
 * representative, each with a number, plus a disable flag.
 */
namespace CalvaLin.BusinessEntities
{
    public class ReturnToSupplierShippingLabel : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public int mReturnToSupplierId { get; set; }
        public string mAddress { get; set; }
        public string mContactPerson { get; set; }
        public string mContactNumber { get; set; }
        public string mRepresentativeName { get; set; }
        public string mRepresentativeContactNumber { get; set; }
        public bool mDisable { get; set; }
        
        #endregion
    }
}
