/*
 * One flat book-entry row with purchase-side fields such as accounts payable, input tax and net
 * purchase, and sales-side fields such as receivables, output tax and local sales. It also carries
 * reference numbers and party details.
 */
using System;
using Qtech.Qasa.BusinessEntities;

namespace CalvaLin.BusinessEntities
{
    public class PurchaseAndSalesBook : BusinessBase
    {
        //primary key to identify the item
        public override int mId { get; set; }

        //business data
        public DateTime mDate { get; set; }
        public string mName { get; set; }
        public string mTin { get; set; }
        public string mNumber { get; set; }
        public string mPOnumber { get; set; }
        public string mRRnumber { get; set; }
        public string mInvoicenumber { get; set; }
        public string mTrxNo { get; set; }
        public string mDescription { get; set; }
        public string mAccountTitle { get; set; }
        /// <summary>
        /// Debit, credit and amount are stored independently; nothing here balances or totals them.
        /// </summary>
        public decimal mDebitAmount { get; set; }
        public decimal mCreditAmount { get; set; }
        public decimal mAmount { get; set; }
        public decimal mAccountsPayableTrade { get; set; }
        public decimal mWithholdingTax { get; set; }
        public decimal mInputTax { get; set; }
        public decimal mInventory { get; set; }
        public string mSuppliersTin { get; set; }
        public string mSuppliersName { get; set; }
        public string mAddress { get; set; }
        public string mRefNo { get; set; }
        /// <summary>
        /// mVat and mNetPurchase are stored values, so mAmount is not recalculated from them.
        /// </summary>
        public decimal mVat { get; set; }
        public decimal mNetPurchase { get; set; }
        /// <summary>
        /// This names the book the row belongs to as free text.
        /// </summary>
        public string mTransactionBookName { get; set; }
        public decimal mAccountsReceivableTrade { get; set; }
        public decimal mAdvancesFromCustomer { get; set; }
        public decimal mDeferredOutputTax { get; set; }
        public decimal mOutputTax { get; set; }
        public decimal mSalesLocal { get; set; }

    }
}
