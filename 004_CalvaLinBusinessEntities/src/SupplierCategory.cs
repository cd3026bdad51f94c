/*
 * Carries a supplier category with its detail collections, checking code and name through
 * DataAnnotations and CalvaLin.Validation attributes.
 */
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;

namespace CalvaLin.BusinessEntities
{
    public class SupplierCategory : BusinessBase
    {
        public override int mId { get; set; }

        /// <summary>
        /// StringLength fills {0} with the Display name and {2} with MinimumLength, so a
        /// 2-character code fails with "The Code must be at least 3 characters long."; a null code
        /// passes StringLength and is left to Required.
        /// </summary>
        [Required, StringLength(50, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3),
        Display(Name = "Code")]
        [NotNullOrEmpty(Message = "Please enter valid product code.")]
        public string mCode { get; set; }

        /// <summary>
        /// Same rule with a 150-character limit; a name of "AB" fails with "The Name must be at
        /// least 3 characters long."
        /// </summary>
        [Required, StringLength(150, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3),
        Display(Name = "Name")]
        [NotNullOrEmpty(Message = "Please enter valid product name.")]
        public string mName { get; set; }

        public int mPassingRate { get; set; }
        public bool mPost { get; set; }
        /// <summary>
        /// Both detail collections start null.
        /// </summary>
        public SupplierCategoryDetailCollection mSupplierCategoryDetailCollection { get; set; }
        public SupplierCategoryDetailCollection mDeletedSupplierCategoryDetailCollection { get; set; }
        public bool mDisable { get; set; }
        public string mUserFullName { get; set; }
    }
}
