/*
 * Holds one dashboard item: a notification message with its timestamp, read flag, amount and
 * profile image bytes, plus an optional date range.
 */
using System;
using Vellaza.Qasa.BusinessEntities;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.Common.Images;

namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity Dashboard 
    /// </summary>
    [Serializable()]
    public class Dashboard : BusinessBase
    { 
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        public DateTime mDateTime { get; set; }
        /// <summary>
        /// Raw image bytes; null when no image is assigned.
        /// </summary>
        public byte[] mProfileImage { get; set; }
        public bool mIsRead { get; set; }
        public string mNotifMessage { get; set; }
        public decimal mAmount { get; set; }
        /// <summary>
        /// These are nullable so a missing start or end date can be told apart from a real date. By
        /// contrast, mDateTime defaults to DateTime.MinValue.
        /// </summary>
        public DateTime? mStartDate { get; set; }
        public DateTime? mEndDate { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
