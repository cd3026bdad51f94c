/*
 * Status master record in which only mName carries validation attributes; mCode has none.
 */
using System.ComponentModel.DataAnnotations;

using CalvaLin.Validation;

namespace CalvaLin.BusinessEntities
{
    public class Status : BusinessBase
    {
        public override int mId { get; set; }
        public string mCode { get; set; }
        /// <summary>
        /// Display sets the field name to "Name", so a two-letter value yields "The Name must be at
        /// least 3 characters long."
        /// </summary>
        [Required]
        [StringLength(150, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [Display(Name = "Name")]
        [NotNullOrEmpty(Message = "Please enter valid status name.")]
        public string mName { get; set; }
        public bool mPost { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }
   
    }
}
