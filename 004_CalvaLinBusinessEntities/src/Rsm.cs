/*
 * Flat record of an Rsm line with dates, numbers, requester, item code and description,
 * quantities, state flags and fields that track a Qasa transaction.
 */
using CalvaLin.Validation;
using Qtech.Qasa.BusinessEntities;
using System;
using System.ComponentModel.DataAnnotations;

namespace CalvaLin.BusinessEntities
{
    public class Rsm : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        public DateTime mDateprepared { get; set; }
        public DateTime mDateneeded { get; set; }
        public string mRsmnumber { get; set; }
        public string mJonumber { get; set; }
        public string mDepartment { get; set; }
        public string mRequestedby { get; set; }
        public string mCode { get; set; }
        public string mDescription { get; set; }
        /// <summary>
        /// Requested and buffer quantities are separate decimals, and nothing here adds them
        /// together.
        /// </summary>
        public decimal mRsmquantity { get; set; }
        public string mPurchasemeasure { get; set; }
        public decimal mBufferquantity { get; set; }
        public bool mIsSample { get; set; }
        public bool mForCanvass { get; set; }
        public bool mClose { get; set; }
        public bool mIsCancel { get; set; }
        public string mComputerName { get; set; }
        /// <summary>
        /// The Qasa transaction id, table and last-edit date are kept together with mComputerName.
        /// mTriggerStatusAction is a plain int with no range limit here.
        /// </summary>
        public int mQasaTransacId { get; set; }
        public string mQasaTransacTable { get; set; }
        public DateTime mQasaTransacLastEditDate { get; set; }
        public int mTriggerStatusAction { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }

        #endregion
    }
}
