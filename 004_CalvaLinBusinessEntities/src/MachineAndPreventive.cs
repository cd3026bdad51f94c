/*
 * Machine register record with a validated code and name, acquisition data, serial, model and
 * specification text, and int links to supplier and location.
 */
using System;
using System.ComponentModel.DataAnnotations;
using CalvaLin.Validation;

namespace CalvaLin.BusinessEntities
{
    public class MachineAndPreventive : BusinessBase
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
        /// Required also fails on an empty or whitespace-only string by default, before the
        /// 3-to-150 length rule matters.
        /// </summary>
        [Required]
        [StringLength(150, ErrorMessage = "The {0} must be at least {2} characters long.", MinimumLength = 3)]
        [Display(Name = "Name")]
        [NotNullOrEmpty(Message = "Please enter valid product name.")]
        public string mName { get; set; }

        /// <summary>
        /// Non-nullable DateTime: an unset acquisition date is DateTime.MinValue, not null.
        /// </summary>
        public DateTime mAcquisitionDate { get; set; }
        public string mSerialNo { get; set; }
        public string mEquipmentModel { get; set; }
        public string mMachineSpecification { get; set; }
        public int mSupplierId { get; set; }
        public int mLocationId { get; set; }
        /// <summary>
        /// mStatus is free text; the class defines no allowed values.
        /// </summary>
        public string mStatus { get; set; }
        public bool mDisable { get; set; }
        public string mRemarks { get; set; }

    } //end of Machine And Preventive
}
