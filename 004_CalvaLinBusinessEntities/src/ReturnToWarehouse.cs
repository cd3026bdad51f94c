/*
 * Header for returning issued goods to the warehouse. It points to one issuance and carries people
 * ids and names, current and deleted detail lines, and cancellation fields.
 */
using Qtech.Qasa.BusinessEntities;
using System;

namespace CalvaLin.BusinessEntities
{
    public class ReturnToWarehouse : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public DateTime mDate { get; set; }
        public string mNumber { get; set; }
        public int mIssuanceId { get; set; }
        public int mPreparedById { get; set; }
        /// <summary>
        /// Four person ids are kept but only three have name fields, so mReceivedById has no name
        /// companion here.
        /// </summary>
        public int mReturnById { get; set; }
        public int mCheckedById { get; set; }
        public int mReceivedById { get; set; }
        public bool mPost { get; set; }

        #endregion

        #region Other Properties

        public string mPreparedByName { get; set; }
        public string mCheckedByName { get; set; }
        public string mReturnByName { get; set; }
        public string mIssuanceNo { get; set; }


        #endregion

        #region Collection Property

        /// <summary>
        /// Both detail collections start null, so assign them before adding or enumerating lines.
        /// </summary>
        public ReturnToWarehouseDetailCollection mReturnToWarehouseDetailCollection { get; set; }
        public ReturnToWarehouseDetailCollection mDeletedReturnToWarehouseDetailCollection { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
        public string mCancelledBy { get; set; }
        public DateTime mCancelledDate { get; set; }
        public string mCancelledRemarks { get; set; }
        public string mUserFullName { get; set; }

        #endregion
    }
}
