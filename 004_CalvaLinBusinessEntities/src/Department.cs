/*
 * Defines a department record in which the name is the only member with validation rules; the code
 * and the post and disable flags are unchecked.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity Department 
    /// </summary>
    [Serializable()]
    public class Department : BusinessBase
    {
        #region Constructors



        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        public string mCode { get; set; }

        /// <summary>
        /// Uses Required plus the custom NotNullOrEmpty rule with its own message. Unlike the
        /// currency and incoterms names, no length limit is set.
        /// </summary>
        [Required]
        [NotNullOrEmpty(Message = "Please enter valid department name.")]
        public string mName { get; set; }
        public bool mPost { get; set; }
        public bool mDisable { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
