/*
 * Inventory category record on BusinessBase with a validated code and name, a post flag, an int
 * link mItemCategoryId and an inventoriable flag.
 */
using Qtech.Qasa.BusinessEntities;
using System.ComponentModel.DataAnnotations;
using CalvaLin.Validation;

namespace CalvaLin.BusinessEntities
{
    public class InventoryCategory : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        [Required]
        [StringLength(50, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [NotNullOrEmpty(Message = "Please enter valid inventory category code.")]
        public string mCode { get; set; }

        /// <summary>
        /// There is no Display attribute here, so {0} in the message becomes the property name: a
        /// short value gives "The mName must be at least 3 characters long."
        /// </summary>
        [Required]
        [StringLength(150, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [NotNullOrEmpty(Message = "Please enter valid inventory category name.")]
        public string mName { get; set; }

        public bool mPost { get; set; }
        public int mItemCategoryId { get; set; }
        public bool mIsInventoriable { get; set; }
        public bool mDisable { get; set; }

    } //end of Inventory Category
}
