/*
 * Tests the purchase schedules, the sales journal, the purchase journals and the next free number
 * for product code suffixes, reading the report DataTables and manager lists back against rows
 * each test saves and deletes itself. The helpers chain: NewSupplier and NewProduct take one fresh
 * code, NewOrder ties both into a purchase order of 4 at 25, and Remove deletes the orders, then
 * the supplier, then the product found by that same code. Every row under test is picked out by a
 * unique code, number, book name or company id, so rows from other runs cannot match.
 */
using System;
using System.Data;
using System.Linq;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The purchasing schedules, sales journal and purchase journals (PurchaseScheduleManager,
    /// SalesJournalManager, PurchaseAndSalesBookManager) and ProductDB.NewSuffixCodeNo, whose DAL
    /// code opened a SqlConnection of its own, against the PostgreSQL database.
    /// </summary>
    public class ScheduleAndJournalJobTests
    {
        /// <summary>
        /// Shared by NewYear and the purchase journal test; Random is not safe for concurrent use,
        /// so each draw takes a lock on this instance.
        /// </summary>
        private static readonly Random myRandom = new Random();

        /// <summary>
        /// Returns a year from 2100 to 2199, since Next(100) gives 0 to 99, so a date range in that
        /// year is unlikely to hold rows from other runs.
        /// </summary>
        private static int NewYear()
        {
            lock (myRandom) return 2100 + myRandom.Next(100);
        }

        /// <summary>
        /// The supplier's code, name and TIN all come from the one code. A withholding tax of 1 is
        /// what the purchase journal test expects to see as 1 percent of the received net: 0.5 on
        /// 50.
        /// </summary>
        private static Supplier NewSupplier(string myCode)
        {
            Supplier mySupplier = new Supplier { mCode = myCode, mName = "Supplier " + myCode, mTin = "TIN-" + myCode, mAddress = "Cebu", mWithholdingTax = 1m };
            SupplierManager.Save(mySupplier);
            return mySupplier;
        }

        /// <summary>
        /// The product takes the supplier's code, which is how Remove finds it again. Returns the
        /// id given by ProductDB.Save.
        /// </summary>
        private static int NewProduct(string myCode)
        {
            return ProductDB.Save(new Product { mCode = myCode, mName = "Bolt " + myCode });
        }

        /// <summary>
        /// A purchase order of 4 at 25 (VAT 12, net 100) of the product, by the supplier, on the day,
        /// in the transaction book and paid in the mode of payment (0: none).
        /// </summary>
        private static PurchaseOrder NewOrder(Supplier mySupplier, int myProductId, DateTime myDay, int myBookId, int myModeOfPaymentId)
        {
            // The single line is the base for every expected figure below: net 100 plus VAT 12 is
            // 112 per order, and receiving 2 of the 4 halves these to 50 and 6.
            PurchaseOrder myOrder = new PurchaseOrder
            {
                mDate = myDay, mDeliveryDate = myDay, mShipmentDate = myDay, mGoodThruDate = myDay.AddDays(30),
                mSupplierId = mySupplier.mId, mPaymentTerms = "30 days", mPurpose = "Stock",
                mTransactionBookById = myBookId, mModeOfPaymentById = myModeOfPaymentId,
                mPurchaseOrderDetailCollection = new PurchaseOrderDetailCollection
                {
                    new PurchaseOrderDetail { mProductId = myProductId, mQuantity = 4, mPrice = 25m, mVat = 12m, mNetAmountVat = 100m }
                }
            };
            // The tests read myOrder.mId and the first detail's mId after this call, so Save is
            // expected to fill in both ids.
            PurchaseOrderManager.Save(myOrder);
            return myOrder;
        }

        /// <summary>
        /// Orders are deleted before the supplier they reference, and the product last, matched by
        /// the supplier's code.
        /// </summary>
        private static void Remove(Supplier mySupplier, params PurchaseOrder[] myOrders)
        {
            foreach (PurchaseOrder myOrder in myOrders) PurchaseOrderManager.Delete(myOrder);
            SupplierManager.Delete(mySupplier);
            Database.Scalar("DELETE FROM syba_product WHERE code = @p0", mySupplier.mCode);
        }

        [Fact]
        public void PurchaseSchedulesPivotTheOrdersByMonth()
        {
            string myCode = Database.NewCode();
            int myYear = NewYear();
            Supplier mySupplier = NewSupplier(myCode);
            int myProductId = NewProduct(myCode);
            // The March and May orders fall exactly on the range's ends. The May order is at
            // 15:00, after the end date's midnight, and the test still expects it, so the end date
            // must cover its whole day.
            PurchaseOrder myMarch = NewOrder(mySupplier, myProductId, new DateTime(myYear, 3, 10), 0, 0);
            PurchaseOrder myMay = NewOrder(mySupplier, myProductId, new DateTime(myYear, 5, 20, 15, 0, 0), 0, 0);
            DateTime myStart = new DateTime(myYear, 3, 10), myEnd = new DateTime(myYear, 5, 20);

            // Item rows hold quantities per month. Each order has 4, so March is 4, April (no
            // order) 0, May 4 and the total 8.
            DataRow myItem = Assert.Single(PurchaseScheduleManager.GetList(myStart, myEnd).Rows.Cast<DataRow>(), r => (string)r["code"] == myCode);
            Assert.Equal(4m, myItem["mar"]);
            Assert.Equal(0m, myItem["apr"]);
            Assert.Equal(4m, myItem["may"]);
            Assert.Equal(8m, myItem["total"]);

            // Supplier rows hold amounts instead: net 100 plus VAT 12 is 112 for March, and both
            // orders together give 224.
            DataRow mySupplierRow = Assert.Single(PurchaseScheduleDB.GetPurchaseScheduleSupplier(myStart, myEnd).Rows.Cast<DataRow>(), r => (string)r["code"] == myCode);
            Assert.Equal(112m, mySupplierRow["mar"]);
            Assert.Equal(224m, mySupplierRow["total"]);

            // The order number is assigned on save, so it is reloaded to find the per-order row,
            // which shows 112 in its own month.
            string myMayNumber = PurchaseOrderManager.GetItem(myMay.mId).mNumber;
            DataRow myOrderRow = Assert.Single(PurchaseScheduleDB.GetPurchaseSchedulePurchaseOrder(myStart, myEnd).Rows.Cast<DataRow>(), r => (string)r["number"] == myMayNumber);
            Assert.Equal("Supplier " + myCode, myOrderRow["supplier_name"]);
            Assert.Equal(112m, myOrderRow["may"]);

            Remove(mySupplier, myMarch, myMay);
        }

        [Fact]
        public void SalesJournalShowsTheInvoiceAndItsAccounts()
        {
            string myCode = Database.NewCode();
            BusinessEntities.Customer myCustomer = new BusinessEntities.Customer { mCode = myCode, mName = "Customer " + myCode, mAddress = "Makati", mTinNo = "TIN-" + myCode };
            CustomerManager.Save(myCustomer);
            // A June day in a random far-future year; the journal row is still matched by the
            // invoice number.
            DateTime myDay = new DateTime(NewYear(), 6, 1);
            // Worked figures: 2 at 57 is an amount of 114; less the discount of 2 it is 112, which
            // splits into net sales 100 and VAT 12.
            SalesInvoiceDetail myItem = new SalesInvoiceDetail { mQuantity = 2, mUnitPrice = 57m, mDiscountAmount = 2m, mVat = 12m, mNetAmountVat = 100m };
            SalesInvoice myInvoice = new SalesInvoice { mDate = myDay, mCustomerId = myCustomer.mId, mRemarks = "Bolts", mSalesInvoiceDetailCollection = new SalesInvoiceDetailCollection { myItem } };
            Database.ClosingMessages(() => SalesInvoiceManager.Save(myInvoice));
            // The invoice number is generated on save, so it is read back to find this invoice in
            // both journal views.
            string myNumber = SalesInvoiceManager.GetItem(myInvoice.mId).mNumber;

            SalesJournal myRow = Assert.Single(SalesJournalManager.GetList(myDay, myDay), r => r.mRefNo == myNumber);
            Assert.Equal("Customer " + myCode, myRow.mCustomerName);
            Assert.Equal("TIN-" + myCode, myRow.mCustomerTin);
            Assert.Equal("Bolts", myRow.mDescription);
            Assert.Equal(114m, myRow.mAmount);
            Assert.Equal(2m, myRow.mDiscount);
            Assert.Equal(12m, myRow.mVat);
            Assert.Equal(100m, myRow.mNetSales);

            // The accounts view splits the same invoice into 112 of trade receivables, 100 of
            // local sales and 12 of output tax.
            DataRow myAccounts = Assert.Single(SalesJournalManager.GetSalesJournalData(myDay, myDay).Rows.Cast<DataRow>(), r => (string)r["ref_no"] == myNumber);
            Assert.Equal(112m, myAccounts["accounts_receivable_trade"]);
            Assert.Equal(100m, myAccounts["sales_local"]);
            Assert.Equal(12m, myAccounts["output_tax"]);

            // The line is deleted before its invoice, and the invoice before its customer.
            SalesInvoiceDetailManager.Delete(myItem);
            SalesInvoiceManager.Delete(myInvoice);
            CustomerManager.Delete(myCustomer);
        }

        [Fact]
        public void PurchaseJournalsSplitTheReceivingsIntoAccounts()
        {
            string myCode = Database.NewCode();
            string myBook = "Book " + myCode;
            // A transaction book with a unique name. Both journals filter by this name, so only
            // this test's receivings can match.
            int myBookId = (int)Database.Scalar("INSERT INTO transaction_book (name) VALUES (@p0) RETURNING id", myBook);
            // The second order uses this mode of payment. The test expects its receiving only in
            // the petty cash journal, and the first order, with mode 0, only in the regular one.
            int myPettyCashId = (int)Database.Scalar("INSERT INTO mode_of_payment (name) VALUES ('Petty Cash') RETURNING id");
            int myCompanyId;
            // A random company id from 1000 to 999999. It is set on both receivings and passed to
            // every journal query as a further filter.
            lock (myRandom) myCompanyId = myRandom.Next(1000, 1000000);
            Supplier mySupplier = NewSupplier(myCode);
            int myProductId = NewProduct(myCode);
            PurchaseOrder myOrder = NewOrder(mySupplier, myProductId, DateTime.Today, myBookId, 0);
            PurchaseOrder myPettyOrder = NewOrder(mySupplier, myProductId, DateTime.Today, myBookId, myPettyCashId);
            // A receiving report is dated the day it is saved; half of the first order, all of the second.
            Receiving myReceiving = new Receiving
            {
                mPurchaseOrderId = myOrder.mId, mSupplierId = mySupplier.mId, mInvoiceNo = "SI-" + myCode, mDrNo = "DR-" + myCode, mIedNo = "", mRemarks = "", mCompanyNamesId = myCompanyId,
                mReceivingDetailCollection = new ReceivingDetailCollection { new ReceivingDetail { mPurchaseOrderDetailId = myOrder.mPurchaseOrderDetailCollection[0].mId, mProductId = myProductId, mQuantity = 2m } }
            };
            ReceivingManager.Save(myReceiving);
            Receiving myPettyReceiving = new Receiving
            {
                mPurchaseOrderId = myPettyOrder.mId, mSupplierId = mySupplier.mId, mInvoiceNo = "", mDrNo = "", mIedNo = "", mRemarks = "", mCompanyNamesId = myCompanyId,
                mReceivingDetailCollection = new ReceivingDetailCollection { new ReceivingDetail { mPurchaseOrderDetailId = myPettyOrder.mPurchaseOrderDetailCollection[0].mId, mProductId = myProductId, mQuantity = 4m } }
            };
            ReceivingManager.Save(myPettyReceiving);
            // The receivings are dated today, so a range from yesterday to tomorrow holds them.
            DateTime myStart = DateTime.Today.AddDays(-1), myEnd = DateTime.Today.AddDays(1);

            // Half of the first order is received. Inventory 50 and input tax 6 are half of 100
            // and 12, withholding is 1 percent of 50, and the payable is 50 + 6 - 0.5 = 55.5.
            DataRow myEntry = Assert.Single(PurchaseAndSalesBookManager.GetPurchaseJournalData(myStart, myEnd, myBook, myCompanyId).Rows.Cast<DataRow>());
            Assert.Equal(ReceivingManager.GetItem(myReceiving.mId).mNumber, myEntry["rr_number"]);
            Assert.Equal(PurchaseOrderManager.GetItem(myOrder.mId).mNumber, myEntry["po_number"]);
            Assert.Equal("SI-" + myCode, myEntry["invoice_number"]);
            Assert.Equal("Supplier " + myCode, myEntry["name"]);
            Assert.Equal(50m, myEntry["inventory"]);
            Assert.Equal(6m, myEntry["input_tax"]);
            Assert.Equal(0.5m, myEntry["withholding_tax"]);
            Assert.Equal(55.5m, myEntry["accounts_payable_trade"]);

            // The petty cash order is received in full: 100 + 12 - 1 = 111 payable.
            DataRow myPettyEntry = Assert.Single(PurchaseAndSalesBookManager.GetPurchaseJournalDataPettyCash(myStart, myEnd, myBook, myCompanyId).Rows.Cast<DataRow>());
            Assert.Equal(ReceivingManager.GetItem(myPettyReceiving.mId).mNumber, myPettyEntry["rr_number"]);
            Assert.Equal(111m, myPettyEntry["accounts_payable_trade"]);

            // These are the same figures as account lines, in a fixed order. The format 0.## drops
            // trailing zeros, so 50.00 prints as 50 and 0.50 as 0.5.
            PurchaseAndSalesBookCriteria myCriteria = new PurchaseAndSalesBookCriteria { mStartDate = myStart, mEndDate = myEnd, mTransactionBookName = myBook, mCompanyId = myCompanyId };
            Assert.Equal(new[] { "Inventory 50", "Input Tax 6", "Withholding Tax 0.5", "Accounts Payable - Trade 55.5" },
                PurchaseAndSalesBookManager.GetListPurchaseBookLocal(myCriteria).Select(r => r.mAccountTitle + " " + r.mAmount.ToString("0.##")));
            Assert.Equal(new[] { "Inventory 100", "Input Tax 12", "Withholding Tax 1", "Accounts Payable - Trade 111" },
                PurchaseAndSalesBookManager.GetListPurchaseBookPettyCash(myCriteria).Select(r => r.mAccountTitle + " " + r.mAmount.ToString("0.##")));

            // Receivings go before the orders they reference. The book and mode of payment rows,
            // made by raw SQL, are removed by raw SQL.
            ReceivingManager.Delete(myReceiving);
            ReceivingManager.Delete(myPettyReceiving);
            Remove(mySupplier, myOrder, myPettyOrder);
            Database.Scalar("DELETE FROM transaction_book WHERE id = @p0", myBookId);
            Database.Scalar("DELETE FROM mode_of_payment WHERE id = @p0", myPettyCashId);
        }

        [Fact]
        public void NewSuffixCodeNoFollowsTheHighestNumberedCode()
        {
            // A unique prefix ending in a hyphen, so only this test's three products share it.
            string myPrefix = Database.NewCode() + "-";
            foreach (string mySuffix in new[] { "0007", "0012", "13A" })
            {
                ProductDB.Save(new Product { mCode = myPrefix + mySuffix, mName = "Bolt" });
            }

            // The expected 13 is the highest numeric suffix, 12, plus one. Had 13A been read as
            // 13, the answer would be 14. The prefix is passed in lower case and is still expected
            // to match the stored codes.
            Assert.Equal(13, ProductDB.NewSuffixCodeNo(myPrefix.ToLower()));
            // A prefix that no product has gives 1.
            Assert.Equal(1, ProductDB.NewSuffixCodeNo(Database.NewCode() + "-"));

            // LIKE with the prefix and % removes all three products at once.
            Database.Scalar("DELETE FROM syba_product WHERE code LIKE @p0", myPrefix + "%");
        }
    }
}
