/*
 * Defines an incoterms record whose code and name carry the same presence and length rules as the
 * currency entity.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;
using Vellaza.Qasa.Common.Images;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity Incoterms 
    /// </summary>
    [Serializable()]
    public class Incoterms : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }

        /// <summary>
        /// The code must be present and 3 to 50 characters long. These attributes act only when a
        /// validator or model binder runs.
        /// </summary>
        [Required]
        [StringLength(50, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [NotNullOrEmpty(Message = "Please enter valid incoterms code.")]
        public string mCode { get; set; }

        /// <summary>
        /// The name allows up to 150 characters, with the same minimum of 3.
        /// </summary>
        [Required]
        [StringLength(150, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [NotNullOrEmpty(Message = "Please enter valid incoterms name.")]
        public string mName { get; set; }

        public bool mPost { get; set; }
        public bool mDisable { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
