/*
 * Runs the purchasing report queries, the BIR book queries and the requisition manager against
 * documents each test creates for itself, then checks the row that belongs to the test. Documents
 * with a date use a random day from NewDay. Documents saved without a date are found by filtering
 * on today and then picking the row by code. The helpers build a supplier, a product and a
 * purchase order that share one fresh code. Remove deletes the order and the supplier and then the
 * product. The order's net 100 and VAT 12 give the gross 112 that most reports expect.
 */
using System;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The business layer's report calls (purchasing reports, BIR books) and the requisitions of
    /// ERPWorkingTableManager, through the managers as a screen calls them, against the PostgreSQL
    /// database. Documents are dated on a day of their own, so a report of that day shows only them.
    /// </summary>
    public class ReportAndRequisitionJobTests
    {
        /// <summary>
        /// Shared by every test through NewDay.
        /// </summary>
        private static readonly Random myRandom = new Random();

        /// <summary>
        /// Picks one of 36000 days after a fixed far-future start, so two tests rarely share a day.
        /// The lock keeps concurrent tests from using the shared Random at once, since Random is
        /// not thread-safe.
        /// </summary>
        private static DateTime NewDay()
        {
            lock (myRandom) return new DateTime(2100, 1, 1).AddDays(myRandom.Next(36000));
        }

        private static Supplier NewSupplier(string myCode)
        {
            // The withholding tax of 1 appears unchanged in the local purchase book, and the TIN
            // and address appear in the supplier master list.
            Supplier mySupplier = new Supplier { mCode = myCode, mName = "Supplier " + myCode, mTin = "TIN-" + myCode, mAddress = "Cebu", mWithholdingTax = 1m };
            SupplierManager.Save(mySupplier);
            return mySupplier;
        }

        private static int NewProduct(string myCode)
        {
            // A beginning stock of 10 at a unit cost of 2 is where the inventory book's figures
            // start.
            return ProductDB.Save(new Product { mCode = myCode, mName = "Bolt " + myCode, mBeginningQty = 10m, mUnitCost = 2m });
        }

        /// <summary>
        /// A purchase order of 4 at 25 (VAT 12, net 100) of the product, by the supplier, on the day.
        /// </summary>
        private static PurchaseOrder NewOrder(Supplier mySupplier, int myProductId, DateTime myDay)
        {
            PurchaseOrder myOrder = new PurchaseOrder
            {
                mDate = myDay, mDeliveryDate = myDay, mShipmentDate = myDay, mGoodThruDate = myDay.AddDays(30),
                mSupplierId = mySupplier.mId, mPaymentTerms = "30 days", mPurpose = "Stock",
                mPurchaseOrderDetailCollection = new PurchaseOrderDetailCollection
                {
                    new PurchaseOrderDetail { mProductId = myProductId, mQuantity = 4, mPrice = 25m, mVat = 12m, mNetAmountVat = 100m }
                }
            };
            // Save sets myOrder.mId and the line's id, which callers use to link receipts and
            // request lines.
            PurchaseOrderManager.Save(myOrder);
            return myOrder;
        }

        private static void Remove(PurchaseOrder myOrder, Supplier mySupplier)
        {
            PurchaseOrderManager.Delete(myOrder);
            SupplierManager.Delete(mySupplier);
            // The product was saved with the same code as the supplier, so it is deleted by the
            // supplier's code, after the order and the supplier.
            Database.Scalar("DELETE FROM syba_product WHERE code = @p0", mySupplier.mCode);
        }

        [Fact]
        public void PurchaseOrderRegisterShowsTheOrderWithItsSuppliersInvoice()
        {
            string myCode = Database.NewCode();
            DateTime myDay = NewDay();
            Supplier mySupplier = NewSupplier(myCode);
            PurchaseOrder myOrder = NewOrder(mySupplier, NewProduct(myCode), myDay);
            // The receiving points at the order, and its invoice number is what the register shows
            // for that order.
            Receiving myReceiving = new Receiving { mPurchaseOrderId = myOrder.mId, mSupplierId = mySupplier.mId, mInvoiceNo = "SI-" + myCode, mDrNo = "", mIedNo = "", mRemarks = "" };
            ReceivingManager.Save(myReceiving);

            PurchasingReports myRow = Assert.Single(PurchasingReportsManager.GetListPurchaseOrderRegister(new PurchasingReportsCriteria { mStartDate = myDay, mEndDate = myDay }));
            Assert.Equal(PurchaseOrderManager.GetItem(myOrder.mId).mNumber, myRow.mNumber);
            Assert.Equal("SI-" + myCode, myRow.mInvoiceNo);
            Assert.Equal(myCode, myRow.mSupplierCode);
            // The amount is the order's net 100 plus VAT 12.
            Assert.Equal(112m, myRow.mAmount);

            ReceivingManager.Delete(myReceiving);
            Remove(myOrder, mySupplier);
        }

        [Fact]
        public void SupplierTransactionHistoryShowsTheSuppliersOrderLines()
        {
            string myCode = Database.NewCode();
            DateTime myDay = NewDay();
            Supplier mySupplier = NewSupplier(myCode);
            PurchaseOrder myOrder = NewOrder(mySupplier, NewProduct(myCode), myDay);

            // The window starts the day before, and mSupplier filters by the supplier's code.
            PurchasingReportsCriteria myCriteria = new PurchasingReportsCriteria { mStartDate = myDay.AddDays(-1), mEndDate = myDay, mSupplier = myCode };
            PurchasingReports myRow = Assert.Single(PurchasingReportsManager.GetListSupplierTransactionHistory(myCriteria));
            Assert.Equal("Bolt " + myCode, myRow.mDescription);
            Assert.Equal(4m, myRow.mQty);
            // The row is the order line: 4 units, 112 with VAT.
            Assert.Equal(112m, myRow.mAmount);
            Assert.Equal("Supplier " + myCode, myRow.mSupplier);

            Remove(myOrder, mySupplier);
        }

        [Fact]
        public void PRtoRRHistoryFollowsARequestLineToItsOrderAndReceipt()
        {
            string myCode = Database.NewCode();
            DateTime myDay = NewDay();
            Supplier mySupplier = NewSupplier(myCode);
            int myProductId = NewProduct(myCode);
            PurchaseRequest myRequest = new PurchaseRequest
            {
                mDate = myDay, mDateRequired = myDay, mCanvassId = "", mPurpose = "Stock", mPaymentTerms = "", mBrowseBtnFrom = "", mRsmNumber = "",
                mPurchaseRequestDetailCollection = new PurchaseRequestDetailCollection { new PurchaseRequestDetail { mProductId = myProductId, mQuantity = 6m } }
            };
            PurchaseRequestManager.Save(myRequest);
            PurchaseOrder myOrder = NewOrder(mySupplier, myProductId, myDay);
            // The order line is linked to the request line only after both are saved, because the
            // link needs the request line's id, which the request's save sets.
            PurchaseOrderDetail myOrderLine = myOrder.mPurchaseOrderDetailCollection[0];
            myOrderLine.mPurchaseRequestDetailId = myRequest.mPurchaseRequestDetailCollection[0].mId;
            PurchaseOrderDetailManager.Save(myOrderLine);
            // Receives 3 of the 4 ordered, against that order line.
            Receiving myReceiving = new Receiving
            {
                mPurchaseOrderId = myOrder.mId, mInvoiceNo = "", mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection { new ReceivingDetail { mPurchaseOrderDetailId = myOrderLine.mId, mProductId = myProductId, mQuantity = 3m } }
            };
            ReceivingManager.Save(myReceiving);

            string myPrNumber = PurchaseRequestManager.GetItem(myRequest.mId).mNumber;
            // module_type "PR", with the request's number at both ends of the range, selects this
            // request alone.
            PurchasingReportsCriteria myCriteria = new PurchasingReportsCriteria { mStartDate = myDay, mEndDate = myDay, module_type = "PR", trx_no_from = myPrNumber, trx_no_to = myPrNumber };
            PurchasingReports myRow = Assert.Single(PurchasingReportsManager.GetListPRtoRRHistory(myCriteria));
            // In this report mDescription carries the product code, not the product's name.
            Assert.Equal(myCode, myRow.mDescription);
            // Requested 6, ordered 4 and received 3, each taken from its own document.
            Assert.Equal(6m, myRow.mQty);
            Assert.Equal(4m, myRow.mPOQty);
            Assert.Equal("Supplier " + myCode, myRow.mSupplier);
            Assert.Equal(ReceivingManager.GetItem(myReceiving.mId).mNumber, myRow.mRRNumber);
            Assert.Equal(3m, myRow.mRRQty);

            ReceivingManager.Delete(myReceiving);
            PurchaseRequestManager.Delete(myRequest);
            Remove(myOrder, mySupplier);
        }

        [Fact]
        public void SupplierMasterListShowsTheSupplier()
        {
            string myCode = Database.NewCode();
            Supplier mySupplier = NewSupplier(myCode);

            // Filtering by the code is expected to match this supplier alone.
            PurchasingReports myRow = Assert.Single(PurchasingReportsManager.GetListSupplierMasterList(new PurchasingReportsCriteria { supplier_master_list_filter = myCode }));
            Assert.Equal("Supplier " + myCode, myRow.mSupplier);
            Assert.Equal("TIN-" + myCode, myRow.mTin);
            Assert.Equal("Cebu", myRow.mAddress);

            SupplierManager.Delete(mySupplier);
        }

        [Fact]
        public void TopSupplierListRanksTheSupplierByItsOrders()
        {
            string myCode = Database.NewCode();
            DateTime myDay = NewDay();
            Supplier mySupplier = NewSupplier(myCode);
            PurchaseOrder myOrder = NewOrder(mySupplier, NewProduct(myCode), myDay);

            // top_filter caps the ranking at 5 rows. Only this test's order falls on the day, so
            // exactly one row comes back, with the code and 112.
            PurchasingReports myRow = Assert.Single(PurchasingReportsManager.GetListTopSupplierList(new PurchasingReportsCriteria { mStartDate = myDay, mEndDate = myDay, top_filter = 5 }));
            Assert.Equal(myCode, myRow.mCode);
            Assert.Equal(112m, myRow.mAmount);

            Remove(myOrder, mySupplier);
        }

        [Fact]
        public void TopItemListRanksTheProductByItsOrderLines()
        {
            string myCode = Database.NewCode();
            DateTime myDay = NewDay();
            Supplier mySupplier = NewSupplier(myCode);
            PurchaseOrder myOrder = NewOrder(mySupplier, NewProduct(myCode), myDay);

            // The same ranking for products: one row with a quantity of 4 and 112.
            PurchasingReports myRow = Assert.Single(PurchasingReportsManager.GetListTopItemList(new PurchasingReportsCriteria { mStartDate = myDay, mEndDate = myDay, top_filter = 5 }));
            Assert.Equal("Bolt " + myCode, myRow.mDescription);
            Assert.Equal(4m, myRow.mQty);
            Assert.Equal(112m, myRow.mAmount);

            Remove(myOrder, mySupplier);
        }

        [Fact]
        public void PurchaseOrderListShowsTheOrderWithItsStatus()
        {
            string myCode = Database.NewCode();
            DateTime myDay = NewDay();
            Supplier mySupplier = NewSupplier(myCode);
            PurchaseOrder myOrder = NewOrder(mySupplier, NewProduct(myCode), myDay);

            // mSupplier is given as the supplier's name in lower case and is still expected to
            // match the stored name.
            PurchasingReportsCriteria myCriteria = new PurchasingReportsCriteria { mStartDate = myDay, mEndDate = myDay, mSupplier = "supplier " + myCode };
            PurchasingReports myRow = Assert.Single(PurchasingReportsManager.GetListPurchaseOrderList(myCriteria));
            Assert.Equal("30 days", myRow.mPaymentTerms);
            Assert.Equal(112m, myRow.mAmount);
            // An order saved with no checker is expected to show "For Checking".
            Assert.Equal("For Checking", myRow.mStatus);

            Remove(myOrder, mySupplier);
        }

        [Fact]
        public void ReceivingListShowsTheReportWithWhoPostedIt()
        {
            string myCode = Database.NewCode();
            Supplier mySupplier = NewSupplier(myCode);
            // The poster's first and last names, joined by a space, become the report's
            // mReceivedByName.
            Personnel myPoster = new Personnel { mFirstName = "Ana", mLastName = "Cruz" };
            PersonnelManager.Save(myPoster);
            Receiving myReceiving = new Receiving { mSupplierId = mySupplier.mId, mPostedById = myPoster.mId, mInvoiceNo = "SI-" + myCode, mDrNo = "", mIedNo = "", mRemarks = "" };
            ReceivingManager.Save(myReceiving);

            // The receiving is saved with no date, so the report is filtered on today and narrowed
            // by the supplier's code.
            PurchasingReportsCriteria myCriteria = new PurchasingReportsCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today, mSupplier = myCode };
            PurchasingReports myRow = Assert.Single(PurchasingReportsManager.GetListReceivingList(myCriteria));
            Assert.Equal("SI-" + myCode, myRow.mInvoiceNo);
            Assert.Equal("Ana Cruz", myRow.mReceivedByName);
            Assert.Equal("For Checking", myRow.mStatus);

            ReceivingManager.Delete(myReceiving);
            PersonnelManager.Delete(myPoster);
            SupplierManager.Delete(mySupplier);
        }

        [Fact]
        public void InventoryBookShowsWhatWasReceivedAndIssued()
        {
            string myCode = Database.NewCode();
            int myProductId = NewProduct(myCode);
            // Receives 5 at 3.2, worth 16, and then issues 4, on top of the beginning 10 at 2 from
            // NewProduct.
            Receiving myReceiving = new Receiving
            {
                mInvoiceNo = "", mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection { new ReceivingDetail { mProductId = myProductId, mQuantity = 5m, mPrice = 3.2m } }
            };
            ReceivingManager.Save(myReceiving);
            Issuance myIssuance = new Issuance
            {
                mIssuanceType = "Production", mRemarks = "",
                mIssuanceDetailCollection = new IssuanceDetailCollection { new IssuanceDetail { mProductId = myProductId, mQuantity = 4m } }
            };
            IssuanceManager.Save(myIssuance);

            // Neither document is given a date, so the book is filtered on today and the row is
            // picked by product code.
            BIRReportsCollection myBook = BIRReportsManager.GetListInventoryBook(new BIRReportsCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today });
            BIRReports myRow = Assert.Single(myBook, r => r.mCode == myCode);
            Assert.Equal(10, myRow.mBeginningQty);
            Assert.Equal(5, myRow.mReceivedQty);
            Assert.Equal(16m, myRow.mReceivedAmount);
            Assert.Equal(4, myRow.mIssuedQty);
            // The ending quantity is 10 + 5 − 4 = 11.
            Assert.Equal(11, myRow.mEndingUnitQty);
            // 2.4 is the average cost of everything on hand before issuing: (10 × 2 + 16) / (10 +
            // 5) = 36 / 15 = 2.4, and 11 × 2.4 = 26.4.
            Assert.Equal(2.4m, myRow.mEndingUnitCost);
            Assert.Equal(26.4m, myRow.mEndingTotalCost);

            IssuanceManager.Delete(myIssuance);
            ReceivingManager.Delete(myReceiving);
            // The product is removed with SQL after the documents that use it.
            Database.Scalar("DELETE FROM syba_product WHERE id = @p0", myProductId);
        }

        [Fact]
        public void SalesBookShowsTheInvoiceWithItsCustomer()
        {
            string myCode = Database.NewCode();
            BusinessEntities.Customer myCustomer = new BusinessEntities.Customer { mCode = myCode, mName = "Customer " + myCode, mAddress = "Makati", mTinNo = "TIN-" + myCode };
            CustomerManager.Save(myCustomer);
            DateTime myDay = NewDay();
            // The invoice is saved with no lines, and its line is then saved on its own with the
            // invoice's id.
            SalesInvoice myInvoice = new SalesInvoice { mDate = myDay, mDateReceived = myDay, mCustomerId = myCustomer.mId };
            Database.ClosingMessages(() => SalesInvoiceManager.Save(myInvoice));
            int myInvoiceId = myInvoice.mId;
            // 2 × 56 = 112 gross. The net 100 and VAT 12 given here are what the book reports as
            // net sales and output VAT.
            SalesInvoiceDetail myItem = new SalesInvoiceDetail { mSalesinvoiceId = myInvoiceId, mQuantity = 2, mUnitPrice = 56m, mVat = 12m, mNetAmountVat = 100m };
            SalesInvoiceDetailManager.Save(myItem);

            BIRReports myRow = Assert.Single(BIRReportsManager.GetListSalesBook(new BIRReportsCriteria { mStartDate = myDay, mEndDate = myDay }));
            Assert.Equal(SalesInvoiceManager.GetItem(myInvoiceId).mNumber, myRow.mRefNo);
            Assert.Equal("TIN-" + myCode, myRow.mCustomerTin);
            Assert.Equal(112m, myRow.mAmount);
            Assert.Equal(100m, myRow.mNetSales);
            Assert.Equal(12m, myRow.mOutputVat);

            SalesInvoiceDetailManager.Delete(myItem);
            SalesInvoiceManager.Delete(myInvoice);
            CustomerManager.Delete(myCustomer);
        }

        [Fact]
        public void PurchaseBookShowsTheLocalOrderWithItsWithholdingTax()
        {
            string myCode = Database.NewCode();
            DateTime myDay = NewDay();
            Supplier mySupplier = NewSupplier(myCode);
            PurchaseOrder myOrder = NewOrder(mySupplier, NewProduct(myCode), myDay);

            // The local purchase book shows the net 100 as both amount and net purchase, the
            // supplier's withholding tax of 1, and the VAT of 12 as input VAT.
            BIRReports myRow = Assert.Single(BIRReportsManager.GetListPurchaseBookLocal(new BIRReportsCriteria { mStartDate = myDay, mEndDate = myDay }));
            Assert.Equal("Supplier " + myCode, myRow.mSuppliersName);
            Assert.Equal(100m, myRow.mAmount);
            Assert.Equal(100m, myRow.mNetPurchase);
            Assert.Equal(1m, myRow.mWithholdingTax);
            Assert.Equal(12m, myRow.mInputVat);

            Remove(myOrder, mySupplier);
        }

        [Fact]
        public void RequisitionIsSavedChangedCountedAndDeleted()
        {
            DateTime myDay = NewDay();
            string myTable = Database.NewCode();
            // mQasaTransacTable takes a fresh code, so the count below, filtered by
            // mTableIndicator, sees only this requisition.
            ERPWorkingTable myRequisition = new ERPWorkingTable
            {
                mDateprepared = myDay, mDateneeded = myDay.AddDays(3), mRsmnumber = "RSM-1", mJonumber = "", mDepartment = "Production",
                mRequestedby = "Ana", mCode = "", mDescription = "Gloves", mRsmquantity = 5m, mPurchasemeasure = "box",
                mComputerName = "", mRemarks = "first", mQasaTransacTable = myTable, mQasaTransacLastEditDate = myDay
            };
            int myId = ERPWorkingTableManager.Save(myRequisition);
            myRequisition.mRemarks = "second";
            // Saving the same object again returns the same id. The changed remarks are read
            // straight from the rsm table.
            Assert.Equal(myId, ERPWorkingTableManager.Save(myRequisition));
            Assert.Equal("second", Database.Scalar("SELECT remarks FROM rsm WHERE id = @p0", myId));

            ERPWorkingTableCriteria myOfTable = new ERPWorkingTableCriteria { mStartDate = myDay, mEndDate = myDay, mTableIndicator = myTable };
            Assert.Equal(1, ERPWorkingTableManager.SelectCountForGetList(myOfTable));

            Assert.Equal(myId, ERPWorkingTableManager.Delete(myRequisition));
            // After the delete, the same criteria count no rows.
            Assert.Equal(0, ERPWorkingTableManager.SelectCountForGetList(myOfTable));
        }
    }
}
