/*
 * Serializable record of a request to cancel an NCM. It holds the NCM id and number, the request
 * remarks and status, who approved or disapproved it and their remarks, and the product code and
 * name. It has no validation attributes, so the Validate inherited from BusinessBase returns true
 * for it.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity CanceledNcm 
    /// </summary>
    [Serializable()]
    public class CanceledNcm : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        public int mNcmId { get; set; }
        public string mNcmNo { get; set; }
        /// <summary>
        /// Defaults to false, so a new instance reads as not approved until this is set.
        /// </summary>
        public bool mIsApproved { get; set; }
        public DateTime mDate { get; set; }
        public string mRemarks { get; set; }
        public string mStatus { get; set; }
        public int mApprovedDisapprovedById { get; set; }
        public string mApprovedDisapprovedRemarks { get; set; }
        /// <summary>
        /// DateTime.MinValue means not yet approved or disapproved.
        /// </summary>
        public DateTime mApprovedDisapprovedDate { get; set; }
        public string mProductCode { get; set; }
        public string mProductName { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
