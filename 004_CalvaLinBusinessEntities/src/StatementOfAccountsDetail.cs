/*
 * One statement line, linked to its header by mSoaId and to another record by mArOutstandingBalId.
 * It holds decimal quantity, price, amount, VAT and net-of-VAT figures, plus billing, reference
 * and document numbers.
 */
using System;

namespace CalvaLin.BusinessEntities
{
public class StatementOfAccountsDetail : BusinessBase
    {
        public override int mId { get; set; }
        public int mSoaId { get; set; }
        public int mArOutstandingBalId { get; set; }
        public int mProductId { get; set; }
        public decimal mQuantity { get; set; }
        public decimal mUnitPrice { get; set; }
        public decimal mAmount { get; set; }
        public decimal mVat { get; set; }
        public decimal mNetOfVat { get; set; }
        public DateTime mDate { get; set; }
        public string mBillingNo { get; set; }
        public string mRefNo { get; set; }
        public string mDocNo { get; set; }

         /// <summary>
         /// Product name and code held as text beside mProductId, both null unless filled.
         /// </summary>
         public string mProductName { get; set; }
         public string mProductCode { get; set; }

         public int mCustomerId { get; set; }
         public string mRemarks { get; set; }
         public bool mDisable { get; set; }
         public string mUserFullName { get; set; }
    }
}
