/*
 * Extends SalesBillingStatement with the flags mForSi and mForDm and with a start and end date.
 * Both flags are false and both dates are DateTime.MinValue until set.
 */
using System;
namespace CalvaLin.BusinessEntities
{
    public class SalesBillingStatementCriteria : SalesBillingStatement
    {
        public bool mForSi { get; set; }
        public bool mForDm { get; set; }
        public DateTime mEndDate { get; set; }
        public DateTime mStartDate { get; set; }
        public SalesBillingStatementCriteria() { }
    }
}
