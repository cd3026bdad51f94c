/*
 * Inventory item record built on BusinessBase: an int key that overrides the base mId, a code and
 * a name checked by DataAnnotations attributes, and two bool flags that start false.
 */
using Qtech.Qasa.BusinessEntities;
using System.ComponentModel.DataAnnotations;
using CalvaLin.Validation;

namespace CalvaLin.BusinessEntities
{
    public class Inventory : BusinessBase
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
        /// StringLength allows 3 to 150 characters, and the Display Name "Name" fills {0}, so a
        /// 2-character value gives "The Name must be at least 3 characters long."
        /// </summary>
        [Required]
        [StringLength(150, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [Display(Name = "Name")]
        [NotNullOrEmpty(Message = "Please enter valid product name.")]
        public string mName { get; set; }

        public bool mPost { get; set; }
        public bool mDisable { get; set; }

    } //end of Inventory
}
