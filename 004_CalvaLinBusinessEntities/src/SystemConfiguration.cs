/*
 * Carries one meta field and value pair as strings, plus used and disable flags, over
 * BusinessBase; both strings start null.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class SystemConfiguration: BusinessBase
    {
        public override int mId { get; set; }
        public String mMetaField { get; set; }
        public String mMetaValue { get; set; }
        public bool mIsUsed { get; set; }
        public bool mDisable { get; set; }
    }
}
