/*
 * Shipping method record whose code and name must pass the Required, StringLength and
 * NotNullOrEmpty checks.
 */
using System.ComponentModel.DataAnnotations;
using CalvaLin.Validation;

namespace CalvaLin.BusinessEntities
{
    public class ShippingMethod:BusinessBase 
    {
        public override int mId { get; set; }
        /// <summary>
        /// Codes of 3 to 50 characters pass StringLength. A value such as "AB" yields "The mCode
        /// must be at least 3 characters long."
        /// </summary>
        [Required]
        [StringLength(50, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [NotNullOrEmpty(Message = "Please enter valid shipping method code.")]
        public string mCode { get; set; }
        
        /// <summary>
        /// Same checks as mCode, but the name allows 3 to 150 characters.
        /// </summary>
        [Required]
        [StringLength(150, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]

        [NotNullOrEmpty(Message = "Please enter valid shipping method name.")]
        public string mName { get; set; }
        public bool mPost { get; set; }
        public bool mDisable { get; set; }
   
    }
}
