/*
 * Product tracking record with a code and name validated by DataAnnotations and by the
 * NotNullOrEmpty attribute, plus post and disable flags.
 */
using Qtech.Qasa.BusinessEntities;
using System.ComponentModel.DataAnnotations;
using CalvaLin.Validation;

namespace CalvaLin.BusinessEntities
{
    public class ProductTracking : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        [Required]
        [StringLength(50, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [Display(Name = "Code")]
        [NotNullOrEmpty(Message = "Please enter valid product code.")]
        public string mCode { get; set; }

        /// <summary>
        /// Display Name "Name" replaces {0}, so a 2-character entry yields "The Name must be at
        /// least 3 characters long."
        /// </summary>
        [Required]
        [StringLength(150, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [Display(Name = "Name")]
        [NotNullOrEmpty(Message = "Please enter valid product name.")]
        public string mName { get; set; }

        public bool mPost { get; set; }
        public bool mDisable { get; set; }

    } //end of Product Tracking
}
