/*
 * Defines a division record with code, name, remarks and post and disable flags. All are plain
 * auto-properties with no validation attributes, so no annotation rule applies to an empty code or
 * name.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity Division 
    /// </summary>
    [Serializable()]
    public class Division : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        public string mCode { get; set; }
        public string mName { get; set; }
        /// <summary>
        /// The two flags are independent; nothing links mPost to mDisable.
        /// </summary>
        public bool mPost { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
