/*
 * Module record with key mId and a separate int mModuleId, a title, item, group and subgroup key
 * strings, edit-button text and a disable flag.
 */
using Qtech.Qasa.BusinessEntities;

namespace CalvaLin.BusinessEntities
{
    public class Module : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }
        /// <summary>
        /// This is distinct from mId; the class keeps no link between the two.
        /// </summary>
        public int mModuleId { get; set; }

        //business data
        public string mTitle { get; set; }
        public string mItemKey { get; set; }
        public string mGroupKey { get; set; }
        public string mSubGroup { get; set; }

        public string mEditButton { get; set; }
        public bool mDisable { get; set; }

    }
}
