/*
 * Extends IssuanceReservation with a start date and an end date, both non-nullable, so unset
 * values equal DateTime.MinValue.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class IssuanceReservationCriteria : IssuanceReservation
    {
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public IssuanceReservationCriteria() { }
    }
}
