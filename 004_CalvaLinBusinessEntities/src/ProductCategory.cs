/*
 * Product category record whose code and name are checked by DataAnnotations attributes and by
 * NotNullOrEmpty.
 */
using System.ComponentModel.DataAnnotations;

using CalvaLin.Validation;
namespace CalvaLin.BusinessEntities
{
    public class ProductCategory:BusinessBase
    {
        public override int mId { get; set; }
        /// <summary>
        /// Required rejects null, empty or whitespace-only text. StringLength allows 3 to 50
        /// characters, so "AB" gives "The mCode must be at least 3 characters long."
        /// </summary>
        [Required]
        [StringLength(50, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [NotNullOrEmpty(Message = "Please enter valid category code.")]
        public string mCode { get; set; }
        
        /// <summary>
        /// Same checks as mCode, but the name may be up to 150 characters long.
        /// </summary>
        [Required]
        [StringLength(150, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        
        [NotNullOrEmpty(Message = "Please enter valid category name.")]
        public string mName { get; set; }
        public bool mPost { get; set; }
        public int mInventoryCategoryId { get; set; }
        public string mInventoryCategoryName { get; set; }
        public bool mDisable { get; set; }
    }
}
