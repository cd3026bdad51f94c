/*
 * Product location record with a validated code and name and post and disable flags.
 */
using Qtech.Qasa.BusinessEntities;
using System.ComponentModel.DataAnnotations;
using CalvaLin.Validation;

namespace CalvaLin.BusinessEntities
{
    public class ProductLocation : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        [Required]
        [StringLength(50, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [NotNullOrEmpty(Message = "Please enter valid location code.")]
        public string mCode { get; set; }

        /// <summary>
        /// Required, 3 to 150 characters; with no Display attribute, a 2-character name fails as
        /// "The mName must be at least 3 characters long."
        /// </summary>
        [Required]
        [StringLength(150, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [NotNullOrEmpty(Message = "Please enter valid location name.")]
        public string mName { get; set; }

        public bool mPost { get; set; }
        public bool mDisable { get; set; }

    } //end of Product Location
}
