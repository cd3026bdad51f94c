/*
 * Standalone filter that derives from no entity. It holds a date range, a transaction book name,
 * and a company id that is 0 unless assigned.
 */
using System;

namespace CalvaLin.BusinessEntities
{
    public class PurchaseAndSalesBookCriteria
    {
        public DateTime mStartDate { get; set; }
        public DateTime mEndDate { get; set; }
        public string mTransactionBookName { get; set; }

        public int mCompanyId { get; set; }
    }
}
