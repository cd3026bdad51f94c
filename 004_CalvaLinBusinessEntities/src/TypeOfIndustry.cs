/*
 * Carries a type-of-industry code and name with the same Required, StringLength and NotNullOrEmpty
 * checks as SupplierCategory.
 */
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;

namespace CalvaLin.BusinessEntities
{
    public class TypeOfIndustry : BusinessBase
    {
        public override int mId { get; set; }

        /// <summary>
        /// A code of "AB" fails StringLength with "The Code must be at least 3 characters long.";
        /// Required catches null, empty or whitespace-only values.
        /// </summary>
        [Required, StringLength(50, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3), 
        Display(Name="Code")]
        [NotNullOrEmpty(Message = "Please enter valid type of industry code.")]
        public string mCode { get; set; }

        /// <summary>
        /// Same checks with a 150-character limit for the name.
        /// </summary>
        [Required, StringLength(150, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3), 
        Display(Name="Name")]
        [NotNullOrEmpty(Message = "Please enter valid type of industry name.")]
        public string mName { get; set; }

        public bool mPost { get; set; }
        public bool mDisable { get; set; }
    }
}
