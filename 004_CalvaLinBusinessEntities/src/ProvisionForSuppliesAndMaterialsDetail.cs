using System;

namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// A provision line tied to its header by the provision id.
    /// </summary>
    public class ProvisionForSuppliesAndMaterialsDetail : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public int mPsmId { get; set; }
        public int mProductId { get; set; }
        public decimal mQuantity { get; set; }
        public int mUnitId { get; set; }

        //extra fields for viewing
        public string mProductName { get; set; }
        /// <summary>
        /// The fields from here on are for viewing and repeat data from the header.
        /// </summary>
        public int mParentId { get; set; }
        public string mProductCode { get; set; }
        public string mUnitName { get; set; }
        public DateTime mDateprepared { get; set; }
        public DateTime mDateneeded { get; set; }
        public string mDepartment { get; set; }
        public string mRequestedby { get; set; }
        public string mNumber { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }


    } //end of Provision for Supplies and Materials Detail class
}
