/*
 * Tracks a check on one Rsm through a confirmation step and a yes step, each holding who, when and
 * remarks.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class RsmMonitoringChecking : BusinessBase
    {
        public override int mId { get; set; }

        public int mRsmId { get; set; }
        public string mStatus { get; set; }
        public string mConfirmedBy { get; set; }
        /// <summary>
        /// Both timestamps are nullable, so null means no time has been recorded for that step.
        /// </summary>
        public DateTime? mConfirmedDatetime { get; set; }
        public string mConfirmedRemarks { get; set; }
        public string mProceed { get; set; }
        public string mYesBy { get; set; }
        public DateTime? mYesDatetime { get; set; }
        public string mYesRemarks { get; set; }

        public string mRsmNo { get; set; }

        public string mProductName { get; set; }
        public bool mDisable { get; set; }
    }
}
