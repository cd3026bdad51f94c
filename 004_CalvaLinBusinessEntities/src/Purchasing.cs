/*
 * Holds a purchasing record's id, code, name and two flags, with validation attributes on the code
 * and the name.
 */
using CalvaLin.Validation;
using Qtech.Qasa.BusinessEntities;
using System.ComponentModel.DataAnnotations;

namespace CalvaLin.BusinessEntities
{
    public class Purchasing : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }

        /// <summary>
        /// Code must be 3 to 50 characters long. StringLength fills {0} with the Display name and
        /// {2} with MinimumLength, so a short code gives "The Code must be at least 3 characters
        /// long."
        /// </summary>
        [Required]
        [StringLength(50, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [Display(Name = "Code")]
        [NotNullOrEmpty(Message = "Please enter valid product code.")]
        public string mCode { get; set; }

        [Required]
        [StringLength(150, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [Display(Name = "Name")]
        [NotNullOrEmpty(Message = "Please enter valid product name.")]
        public string mName { get; set; }

        public bool mPost { get; set; }
        public bool mDisable { get; set; }

        #endregion
    }
}
