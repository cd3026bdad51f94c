/*
 * Simple master record holding a code, a name, remarks, and post and disable flags. None of its
 * members carries a validation attribute.
 */
namespace CalvaLin.BusinessEntities
{
    public class Section:BusinessBase
    {
        public override int mId { get; set; }
        public string mCode { get; set; }
        public string mName { get; set; }
        public bool mPost { get; set; }
        public bool mDisable { get; set; }
        public string mRemarks { get; set; }
        
    }
    
}
