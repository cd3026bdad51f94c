/*
 * Sets one role's rights on one module through boolean flags for actions and workflow steps, and
 * supplies fixed captions for grouping them.
 */
namespace CalvaLin.BusinessEntities
{
    public class RoleAccessDetail : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public int mRoleAccessId { get; set; }
        public int mModulesId { get; set; }
        /// <summary>
        /// Every flag defaults to false, so a new detail grants nothing until each right is set.
        /// </summary>
        public bool mSelect { get; set; }
        public bool mInsert { get; set; }
        public bool mUpdate { get; set; }
        public bool mDelete { get; set; }
        public bool mPrint { get; set; }
        public bool mIsApproved { get; set; }
        public bool mIsPrepared { get; set; }
        public bool mIsNoted { get; set; }
        public bool mIsReceived { get; set; }
        public bool mIsChecked { get; set; }
        public bool mPost { get; set; }

        public string mTitle { get; set; }
        public string mGroupKey { get; set; }
        public string mSubGroup { get; set; }
        public bool mDisable { get; set; }

        #endregion

        #region Labels

        /// <summary>
        /// The captions return constants. The actions text names CRUD and print, matching mSelect
        /// through mPrint, and the workflow text sits with the mIs flags.
        /// </summary>
        public string mGroupingsHeader
        {
            get
            {
                return "Groupings";
            }
        }
        public string mActionsHeader
        {
            get
            {
                return "Actions (CRUD & Print)";
            }
        }
        public string mWorkflowHeader
        {
            get
            {
                return "Workflow/Approval (Review & Validation)";
            }
        }
        #endregion
    }
}
