/*
 * Reservation against a receiving-detail row for a job order, with whole-number quantities,
 * reservation date, user and remarks, and display-only text such as supplier and item code.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class IssuanceReservation : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public DateTime mDate { get; set; }
        public int mReceivingDetailId { get; set; }
        public int mJobOrderId { get; set; }
        /// <summary>
        /// mQuantity, mReservedQty and mAvailableQtyReserve are separate ints; none is computed
        /// from the others here, so whoever loads the row must set all three consistently.
        /// </summary>
        public int mQuantity { get; set; }
        public int mReservedQty { get; set; }
        public int mAvailableQtyReserve { get; set; }
        public string mReservedBy { get; set; }
        public DateTime mReservationDate { get; set; }
        public string mReservationRemarks { get; set; }
        public bool mIsReserved { get; set; }
        public bool mIsAvailableToReserved { get; set; }
        
        //extra fields for display
        public string mRrNumber { get; set; }
        public string mRsmNumber { get; set; }
        public string mSupplier { get; set; }
        public string mCode { get; set; }
        public string mName { get; set; }
        public string mUnit { get; set; }
        public string mRemarks { get; set; }

    } //end of Issuance Reservation
}
