/*
 * Carries one criterion of a supplier category: the parent mSupplierCategoryId, a name, a decimal
 * percent, a second id, a disable flag and a user name.
 */
namespace CalvaLin.BusinessEntities
{
    public class SupplierCategoryDetail: BusinessBase
    {
        public override int mId { get; set; }
        public int mSupplierCategoryId { get; set; }
        public string mCriteriaName { get; set; }
        public decimal mCriteriaPercent { get; set; }
        public int mSupplierCategoryDetailId { get; set; }
        public bool mDisable { get; set; }
        public string mUserFullName { get; set; }
    }
}
