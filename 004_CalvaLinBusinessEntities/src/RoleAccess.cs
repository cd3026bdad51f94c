/*
 * Defines a role within a department, with a code, post and disable flags, and a collection of
 * access details that stays null until assigned.
 */
using Qtech.Qasa.BusinessEntities;

namespace CalvaLin.BusinessEntities
{
    public class RoleAccess : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public string mCode { get; set; }
        public string mRole { get; set; }
        public int mDepartmentId { get; set; }
        public bool mPost { get; set; }
        public string mDepartmentName { get; set; }
     
        #endregion

        #region Collection Property

        public RoleAccessDetailCollection mRoleAccessDetailCollection { get; set; }
        public bool mDisable { get; set; }

        #endregion
    }
}
