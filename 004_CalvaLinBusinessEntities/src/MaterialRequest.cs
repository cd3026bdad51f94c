/*
 * Material request header that refers to project, department and the requesting, checking and
 * approving people by int id, with a text priority level and bool flags.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class MaterialRequest : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public string mNumber { get; set; }
        public DateTime mDate { get; set; }
        public int mProjectId { get; set; }
        public int mDepartmentId { get; set; }
        public string mPriorityLevel { get; set; }
        /// <summary>
        /// Like the other flags, this defaults to false until set.
        /// </summary>
        public bool mIsNonInventory { get; set; }
        public int mRequestedById { get; set; }
        public int mCheckedById { get; set; }
        public int mApprovedById { get; set; }
        public bool mPost { get; set; }
        public bool mDisable { get; set; }

    } //end of Material Request
}
