/*
 * Carries a unit's code, name and post flag over BusinessBase, with no validation attributes.
 */
namespace CalvaLin.BusinessEntities
{
    public class Unit : BusinessBase
    {
        public override int mId { get; set; }
        public string mCode { get; set; }
        public string mName { get; set; }
        public bool mPost { get; set; }
    }
}
