/*
 * Extends NonConfirmingMaterials with the flag mForRts and with a start and end date. Dates left
 * unset equal DateTime.MinValue.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class NonConfirmingMaterialsCriteria : NonConfirmingMaterials
    {
        public bool mForRts { get; set; }
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public NonConfirmingMaterialsCriteria() { }
    }
}
