/*
 * A flat sales journal row, plus a list type that is built from any sequence of such rows.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    public class SalesJournal : BusinessBase
    {
        public override int mId { get; set; }
        public DateTime mDate { get; set; }
        public string mCustomerTin { get; set; }
        public string mCustomerName { get; set; }
        public string mAddress { get; set; }
        public string mDescription { get; set; }
        public string mRefNo { get; set; }
        public decimal mAmount { get; set; }
        public decimal mDiscount { get; set; }
        public decimal mVat { get; set; }
        public decimal mNetSales { get; set; }

    }
    public class SalesJournalCollection : List<SalesJournal>
    { 
        /// <summary>
        /// This is the only constructor and it copies the given sequence. As a result, new
        /// SalesJournalCollection() does not compile, and a null argument throws
        /// ArgumentNullException.
        /// </summary>
        public SalesJournalCollection(IEnumerable<SalesJournal> collection) : base(collection) { }
     
    }
}
