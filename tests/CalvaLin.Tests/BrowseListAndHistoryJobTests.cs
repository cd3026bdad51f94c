/*
 * Saves documents through the managers and reads them back through the data layer's browse,
 * history, aging and journal queries, expecting a source line to be listed as open until a
 * following document takes it up. Tests whose lists filter by date put their documents on a random
 * far-future day from NewDay so the list holds only their own records; the others pick out their
 * rows by id. Suppliers, customers and products are named from Database.NewCode, and the expected
 * display names are built from the same code. At the end most tests delete their documents,
 * children before parents; products made by NewProduct are left in place. The journal test writes
 * and removes its rows with SQL through Database.Scalar.
 */
using System;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using Xunit;

namespace CalvaLin.Tests
{
    using Customer = CalvaLin.BusinessEntities.Customer;

    /// <summary>
    /// The data layer's browse lists (what is open for the next document), the receivables'
    /// histories, the dashboard's aging, the supplier accreditation history and the BIR general
    /// journal and ledger, called as a screen calls them, on documents saved through the managers.
    /// Documents are dated on a day of their own, so a list of that day shows only them.
    /// </summary>
    public class BrowseListAndHistoryJobTests
    {
        /// <summary>
        /// Shared by all tests and locked in NewDay, since Random is not thread-safe and xUnit may
        /// run test classes in parallel.
        /// </summary>
        private static readonly Random myRandom = new Random();

        private static DateTime NewDay()
        {
            // 36000 days span just under a hundred years from the fixed start, so two tests seldom
            // get the same day.
            lock (myRandom) return new DateTime(2200, 1, 1).AddDays(myRandom.Next(36000));
        }

        private static int NewProduct(string myCode)
        {
            // Saved straight through ProductDB; later asserts look for the name "Item " plus the
            // code.
            return ProductDB.Save(new Product { mCode = myCode, mName = "Item " + myCode });
        }

        private static Supplier NewSupplier(string myCode)
        {
            // Browse rows are expected to show the name "Supplier " plus the code; Save puts the
            // new id on the object, which the callers read through mId.
            Supplier mySupplier = new Supplier { mCode = myCode, mName = "Supplier " + myCode };
            SupplierManager.Save(mySupplier);
            return mySupplier;
        }

        [Fact]
        public void CanvassQuoteIsOpenForAnOrderUntilAnOrderTakesIt()
        {
            string myCode = Database.NewCode();
            Supplier mySupplier = NewSupplier(myCode);
            int myProductId = NewProduct(myCode);
            DateTime myDay = NewDay();
            // An approved canvass with one line of 100; the line is saved with it and read back
            // for its id and number.
            Canvass myCanvass = new Canvass
            {
                mDatePrepared = myDay, mDateNeeded = myDay.AddDays(7), mStatus = "Approved",
                mCanvassDetailCollection = new CanvassDetailCollection { new CanvassDetail { mProductId = myProductId, mQuantity = 100m } }
            };
            int myId = CanvassManager.Save(myCanvass);
            CanvassDetail myLine = Assert.Single(CanvassDetailManager.GetList(new CanvassDetailCriteria { mCanvassId = myId }));
            // The second save fills only the quote collection, for the line that already exists.
            myCanvass.mCanvassDetailCollection = null;
            // The quote selects this supplier for 40 of the 100 asked, at 2.5 each.
            myCanvass.mCanvassDetailSupplierCollection = new CanvassDetailSupplierCollection
            {
                new CanvassDetailSupplier { mCanvassDetailId = myLine.mId, mSupplierId = mySupplier.mId, mPrice = 2.5m, mSupplierQuantity = 40m, mSupplierSelected = true }
            };
            Database.ClosingMessages(() => CanvassManager.Save(myCanvass));
            CanvassDetailSupplier myQuote = Assert.Single(CanvassDetailSupplierManager.GetList(new CanvassDetailSupplierCriteria { mCanvassId = myId }));
            int myQuoteId = myQuote.mId;

            // Without mForPr the browse is expected to list the selected quote until an order line
            // takes it.
            CanvassDetailCriteria myForOrder = new CanvassDetailCriteria { mCanvassId = myId };
            // The browse row shows the quote's supplier, price and quantity (40, not the line's
            // 100) with the line's product code and number.
            CanvassDetail myOpen = Assert.Single(CanvassDetailDB.GetListBrowse(myForOrder));
            Assert.Equal("Supplier " + myCode, myOpen.mSupplierIdName);
            Assert.Equal(myCode, myOpen.mProductCode);
            Assert.Equal(2.5m, myOpen.mUnitPrice);
            Assert.Equal(40m, myOpen.mQuantity);
            Assert.Equal(myLine.mNumber, myOpen.mNumber);
            // GetItemBrowse by line id gives back the quote id that an order line carries.
            Assert.Equal(myQuoteId, CanvassDetailDB.GetItemBrowse(myLine.mId).mCanvassDetailSupplierId);

            // The order line names both the canvass line and the quote, which is expected to take
            // the line out of the order browse.
            PurchaseOrder myOrder = new PurchaseOrder
            {
                mDate = myDay, mDeliveryDate = myDay, mShipmentDate = myDay, mGoodThruDate = myDay, mPurpose = "Stock",
                mPurchaseOrderDetailCollection = new PurchaseOrderDetailCollection
                {
                    new PurchaseOrderDetail { mProductId = myProductId, mQuantity = 40, mPrice = 2.5m, mCanvassDetailId = myLine.mId, mCanvassDetailSupplierId = myQuoteId }
                }
            };
            PurchaseOrderManager.Save(myOrder);
            Assert.Empty(CanvassDetailDB.GetListBrowse(myForOrder));
            // With mForPr set the line still shows, so the order closes it only for the order
            // browse.
            Assert.Single(CanvassDetailDB.GetListBrowse(new CanvassDetailCriteria { mCanvassId = myId, mForPr = true }));

            // Clean-up runs from order to quote, line, canvass and supplier.
            PurchaseOrderManager.Delete(myOrder);
            CanvassDetailSupplierManager.Delete(myQuote);
            CanvassDetailManager.Delete(myLine);
            CanvassManager.Delete(myCanvass);
            SupplierManager.Delete(mySupplier);
        }

        [Fact]
        public void ReceivedLineIsOpenForAReportAndTheReportLineForAReturn()
        {
            string myCode = Database.NewCode();
            Supplier mySupplier = NewSupplier(myCode);
            int myProductId = NewProduct(myCode);
            // One received line of 10 at 3 each.
            Receiving myReceiving = new Receiving
            {
                mSupplierId = mySupplier.mId, mInvoiceNo = myCode, mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection
                {
                    new ReceivingDetail { mProductId = myProductId, mQuantity = 10m, mPrice = 3m, mUnitName = "pc" }
                }
            };
            int myReceivingId = ReceivingManager.Save(myReceiving);
            Receiving myStored = ReceivingManager.GetItem(myReceivingId);
            // The receiving is posted by saving the read-back copy with mPost set, before the
            // receipts browse is checked.
            myStored.mPost = true;
            Database.ClosingMessages(() => ReceivingManager.Save(myStored));
            int myReceivedLineId = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myReceivingId })).mId;

            // Empty criteria list every open received line, so the row is picked by its line id.
            NonConfirmingMaterialsDetail myReceived = Assert.Single(NonConfirmingMaterialsDetailDB.GetListBrowseReceipts(new NonConfirmingMaterialsDetailCriteria()), r => r.mReceivingDetailId == myReceivedLineId);
            Assert.Equal(myStored.mNumber, myReceived.mReceivingNo);
            Assert.Equal("Supplier " + myCode, myReceived.mSupplierName);
            Assert.Equal(myCode, myReceived.mProductCode);
            Assert.Equal(10m, NonConfirmingMaterialsDetailDB.GetItemBrowseReceipts(myReceivedLineId).mReceiptsQuantity);
            // ReceivingDB sends no date: a report is dated when it is saved.
            Dashboard myToday = new Dashboard { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            // The payables aging of today shows 30, the 10 received times 3.
            Assert.Equal(30m, Assert.Single(DashboardDB.GetListAccountsPayableAging(myToday), p => p.mId == myReceivingId).mAmount);
            // A range ending the day before leaves the receiving out.
            Assert.DoesNotContain(DashboardDB.GetListAccountsPayableAging(new Dashboard { mEndDate = DateTime.Today.AddDays(-1) }), p => p.mId == myReceivingId);

            // A posted report on the received line, with 4 of the batch of 10 unused.
            NonConfirmingMaterials myReport = new NonConfirmingMaterials
            {
                mDate = DateTime.Now, mSupplierId = mySupplier.mId, mPost = true,
                mNonConfirmingMaterialsDetailCollection = new NonConfirmingMaterialsDetailCollection
                {
                    new NonConfirmingMaterialsDetail { mProductId = myProductId, mReceivingDetailId = myReceivedLineId, mBatchQuantity = 10m, mUnusedQuantity = 4m, mInventoryUnit = "pc" }
                }
            };
            Database.ClosingMessages(() => NonConfirmingMaterialsManager.Save(myReport));
            int myNcmId = myReport.mId;
            string myNcmNo = NonConfirmingMaterialsManager.GetItem(myNcmId).mNumber;
            // Once the report takes the received line, the line is gone from the receipts browse.
            Assert.DoesNotContain(NonConfirmingMaterialsDetailDB.GetListBrowseReceipts(new NonConfirmingMaterialsDetailCriteria()), r => r.mReceivingDetailId == myReceivedLineId);

            NonConfirmingMaterialsDetail myNcmLine = Assert.Single(NonConfirmingMaterialsDetailManager.GetList(new NonConfirmingMaterialsDetailCriteria { mNcmId = myNcmId }));
            int myNcmLineId = myNcmLine.mId;
            // The report's line is in turn open for a return to supplier, with the report number,
            // the supplier and the 4 unused.
            ReturnToSupplierDetail myReported = Assert.Single(ReturnToSupplierDetailDB.GetListBrowseNcm(new ReturnToSupplierDetailCriteria()), r => r.mNcmDetailId == myNcmLineId);
            Assert.Equal(myNcmNo, myReported.mNcmNo);
            Assert.Equal("Supplier " + myCode, myReported.mSupplierName);
            Assert.Equal(4m, myReported.mUnusedQuantity);
            // mNcmIds from GetItemBrowseNcm holds the report's id.
            Assert.Equal(myNcmId, ReturnToSupplierDetailDB.GetItemBrowseNcm(myNcmLineId).mNcmIds);

            // Returning the 4 unused against the report line is expected to take it out of that
            // browse.
            ReturnToSupplierDetail myReturned = new ReturnToSupplierDetail { mNcmDetailId = myNcmLineId, mProductId = myProductId, mUnusedQuantity = 4m, mPurchaseUnit = "pc", mRemarks = "" };
            ReturnToSupplier myReturn = new ReturnToSupplier { mDate = DateTime.Now, mSupplierId = mySupplier.mId, mReturnToSupplierDetailCollection = new ReturnToSupplierDetailCollection { myReturned } };
            Database.ClosingMessages(() => ReturnToSupplierManager.Save(myReturn));
            Assert.DoesNotContain(ReturnToSupplierDetailDB.GetListBrowseNcm(new ReturnToSupplierDetailCriteria()), r => r.mNcmDetailId == myNcmLineId);

            // Clean-up runs from the return line up to the supplier.
            ReturnToSupplierDetailManager.Delete(myReturned);
            ReturnToSupplierManager.Delete(myReturn);
            NonConfirmingMaterialsDetailManager.Delete(myNcmLine);
            NonConfirmingMaterialsManager.Delete(myReport);
            ReceivingManager.Delete(myStored);
            SupplierManager.Delete(mySupplier);
        }

        [Fact]
        public void OpenRequisitionsAreBrowsedForAProvisionByWhetherTheirCodeNamesAProduct()
        {
            string myCode = Database.NewCode();
            int myProductId = NewProduct(myCode);
            DateTime myDay = NewDay();
            // Makes and saves a requisition on the test's day with the given item code and closed
            // flag.
            Func<string, bool, ERPWorkingTable> NewRequisition = (myItemCode, myIsClosed) =>
            {
                ERPWorkingTable myRequisition = new ERPWorkingTable
                {
                    mDateprepared = myDay, mDateneeded = myDay.AddDays(3), mRsmnumber = "RSM-" + myCode, mJonumber = "", mDepartment = "Production",
                    mRequestedby = "Ana", mCode = myItemCode, mDescription = "Gloves", mRsmquantity = 5m, mPurchasemeasure = "box",
                    mComputerName = "", mRemarks = "", mQasaTransacTable = "", mQasaTransacLastEditDate = myDay, mClose = myIsClosed
                };
                ERPWorkingTableManager.Save(myRequisition);
                return myRequisition;
            };
            // Three requisitions: one whose code names the new product, one with the code prefixed
            // by X so it names no product made here, and a closed one with the product code.
            ERPWorkingTable myOfProduct = NewRequisition(myCode, false);
            ERPWorkingTable myOfNoProduct = NewRequisition("X" + myCode, false);
            ERPWorkingTable myClosed = NewRequisition(myCode, true);

            // _hasProductCode true is expected to list open requisitions whose code matches a
            // product, with that product's id, and to leave out the other two.
            ProvisionForSuppliesAndMaterialsDetailCollection myWithCode = ProvisionForSuppliesAndMaterialsDetailDB.GetListPsm(new ProvisionForSuppliesAndMaterialsDetailCriteria { _hasProductCode = true });
            Assert.Equal(myProductId, Assert.Single(myWithCode, r => r.mId == myOfProduct.mId).mProductId);
            Assert.DoesNotContain(myWithCode, r => r.mId == myOfNoProduct.mId || r.mId == myClosed.mId);
            // With false, the requisition without a product is listed with its RSM number as
            // mNumber, and the one with a product is left out.
            ProvisionForSuppliesAndMaterialsDetailCollection myWithoutCode = ProvisionForSuppliesAndMaterialsDetailDB.GetListPsm(new ProvisionForSuppliesAndMaterialsDetailCriteria { _hasProductCode = false });
            Assert.Equal("RSM-" + myCode, Assert.Single(myWithoutCode, r => r.mId == myOfNoProduct.mId).mNumber);
            Assert.DoesNotContain(myWithoutCode, r => r.mId == myOfProduct.mId);
            // GetItemPsm joins the product name for an open requisition and gives null for a
            // closed one.
            Assert.Equal("Item " + myCode, ProvisionForSuppliesAndMaterialsDetailDB.GetItemPsm(myOfProduct.mId).mProductName);
            Assert.Null(ProvisionForSuppliesAndMaterialsDetailDB.GetItemPsm(myClosed.mId));

            ERPWorkingTableManager.Delete(myOfProduct);
            ERPWorkingTableManager.Delete(myOfNoProduct);
            ERPWorkingTableManager.Delete(myClosed);
        }

        [Fact]
        public void ReceivableIsOpenUntilCollectedWithItsItemsPaymentsAgingAndStatementLines()
        {
            string myCode = Database.NewCode();
            // Payment terms of 30 days set the due date checked below.
            Customer myCustomer = new Customer { mCode = myCode, mName = "Customer " + myCode, mTinNo = "TIN-" + myCode, mPaymentTerms = 30 };
            int myCustomerId = CustomerManager.Save(myCustomer);
            int myProductId = NewProduct(myCode);
            DateTime myDay = NewDay();
            // A posted invoice with lines of 3 × 2.5 = 7.5 and 2 × 10 = 20, 27.5 in all.
            SalesInvoice myInvoice = new SalesInvoice
            {
                mDate = myDay, mDateReceived = myDay, mCustomerId = myCustomerId, mPost = true,
                mSalesInvoiceDetailCollection = new SalesInvoiceDetailCollection
                {
                    new SalesInvoiceDetail { mProductId = myProductId, mQuantity = 3, mUnitPrice = 2.5m },
                    new SalesInvoiceDetail { mProductId = myProductId, mQuantity = 2, mUnitPrice = 10m }
                }
            };
            Database.ClosingMessages(() => SalesInvoiceManager.Save(myInvoice));
            int myInvoiceId = myInvoice.mId;
            string myInvoiceNo = SalesInvoiceManager.GetItem(myInvoiceId).mNumber;

            // Both ends fall on the test's day, so only this invoice is open in the receivables
            // browse.
            CollectionReceiptsDetailCriteria myOfDay = new CollectionReceiptsDetailCriteria { mStartDate = myDay, mEndDate = myDay };
            CollectionReceiptsDetail myReceivable = Assert.Single(CollectionReceiptsDetailDB.GetBrowseAccountsReceivableData(myOfDay));
            Assert.Equal(myInvoiceId, myReceivable.mId);
            Assert.Equal("Customer " + myCode, myReceivable.mCustomerName);
            Assert.Equal(myInvoiceNo, myReceivable.mSiOrNo);
            Assert.Equal(27.5m, myReceivable.mAmount);
            // The due date is the invoice date plus the customer's 30-day terms.
            Assert.Equal(myDay.AddDays(30), myReceivable.mDueDate);
            CollectionReceiptsDetailCollection myItems = CollectionReceiptsDetailDB.GetBrowseAccountsReceivableDetailData(new CollectionReceiptsDetailCriteria { mAccountsReceivableId = myInvoiceId });
            // Items come back in the order they were saved, each with its line total.
            Assert.Equal(new[] { 7.5m, 20m }, new[] { myItems[0].mTotalAmount, myItems[1].mTotalAmount });
            Assert.Equal("Item " + myCode, myItems[0].mItemDescription);

            // is_filter is expected to hide lines already on a statement of account; without it
            // both lines stay listed.
            StatementOfAccountsDetailCriteria myOutstanding = new StatementOfAccountsDetailCriteria { mCustomerId = myCustomerId, is_filter = true };
            StatementOfAccountsDetailCollection myLines = StatementOfAccountsDetailDB.GetArOutstandingBalanceList(myOutstanding);
            Assert.Equal(2, myLines.Count);
            Assert.All(myLines, l => Assert.Equal(myInvoiceNo, l.mRefNo));
            // The statement takes the first line (7.5), leaving only the 20 line outstanding under
            // the filter.
            StatementOfAccounts myStatement = new StatementOfAccounts
            {
                mCustomerId = myCustomerId,
                mStatementOfAccountsDetailCollection = new StatementOfAccountsDetailCollection
                {
                    new StatementOfAccountsDetail { mArOutstandingBalId = myLines[0].mArOutstandingBalId, mProductId = myProductId, mQuantity = 3m, mUnitPrice = 2.5m, mAmount = 7.5m }
                }
            };
            StatementOfAccountsManager.Save(myStatement);
            Assert.Equal(20m, Assert.Single(StatementOfAccountsDetailDB.GetArOutstandingBalanceList(myOutstanding)).mAmount);
            Assert.Equal(2, StatementOfAccountsDetailDB.GetArOutstandingBalanceList(new StatementOfAccountsDetailCriteria { mCustomerId = myCustomerId }).Count);

            // A first partial payment of 10 leaves 17.5 in the receivables aging of the day.
            CollectionReceipts myReceipt = new CollectionReceipts
            {
                mDate = myDay,
                mCollectionReceiptsDetailCollection = new CollectionReceiptsDetailCollection
                {
                    new CollectionReceiptsDetail { mAccountsReceivableId = myInvoiceId, mAmount = 27.5m, mAmountPaid = 10m }
                }
            };
            Database.ClosingMessages(() => CollectionReceiptsManager.Save(myReceipt));
            int myReceiptId = myReceipt.mId;
            Dashboard myAgingOfDay = new Dashboard { mStartDate = myDay, mEndDate = myDay };
            Assert.Equal(17.5m, Assert.Single(DashboardDB.GetListAccountsReceivableAging(myAgingOfDay)).mAmount);

            // Saving the same receipt with a new line for the other 17.5 adds a second payment, so
            // the history shows balances of 17.5 and then 0.
            myReceipt.mCollectionReceiptsDetailCollection = new CollectionReceiptsDetailCollection
            {
                new CollectionReceiptsDetail { mAccountsReceivableId = myInvoiceId, mAmount = 27.5m, mAmountPaid = 17.5m }
            };
            Database.ClosingMessages(() => CollectionReceiptsManager.Save(myReceipt));
            CollectionReceiptsDetailCollection myPayments = CollectionReceiptsDetailDB.GetCollectionReceiptsDetailTransactionHitoryData(new CollectionReceiptsDetailCriteria { mAccountsReceivableId = myInvoiceId });
            Assert.Equal(new[] { 17.5m, 0m }, new[] { myPayments[0].mBalanceTransaction, myPayments[1].mBalanceTransaction });
            // The second payment carries the receipt's number.
            Assert.Equal(CollectionReceiptsManager.GetItem(myReceiptId).mNumber, myPayments[1].mNumberTransaction);
            // Once fully paid, the invoice leaves both the receivables browse and the aging.
            Assert.Empty(CollectionReceiptsDetailDB.GetBrowseAccountsReceivableData(myOfDay));
            Assert.Empty(DashboardDB.GetListAccountsReceivableAging(myAgingOfDay));
            // The single-item browse still returns the paid invoice, with its customer's TIN.
            Assert.Equal("TIN-" + myCode, CollectionReceiptsDetailDB.GetBrowseAccountsReceivableItem(myInvoiceId).mTinNo);

            // Receipt lines and statement lines are deleted one by one before their headers, then
            // the invoice and the customer.
            foreach (CollectionReceiptsDetail myLine in CollectionReceiptsDetailManager.GetList(new CollectionReceiptsDetailCriteria { mCollectionReceiptsId = myReceiptId }))
                CollectionReceiptsDetailManager.Delete(myLine);
            CollectionReceiptsManager.Delete(myReceipt);
            foreach (StatementOfAccountsDetail myLine in StatementOfAccountsDetailManager.GetList(new StatementOfAccountsDetailCriteria { mSoaId = myStatement.mId }))
                StatementOfAccountsDetailManager.Delete(myLine);
            StatementOfAccountsManager.Delete(myStatement);
            SalesInvoiceManager.Delete(myInvoice);
            CustomerManager.Delete(myCustomer);
        }

        [Fact]
        public void AccreditationHistoryRatesTheSupplierOnEachCriterionOfItsCategory()
        {
            string myCode = Database.NewCode();
            // A category with two criteria weighted 60 and 40; saving sets each criterion's mId,
            // which the rating below uses.
            SupplierCategory myCategory = new SupplierCategory
            {
                mCode = myCode, mName = "Category " + myCode,
                mSupplierCategoryDetailCollection = new SupplierCategoryDetailCollection
                {
                    new SupplierCategoryDetail { mCriteriaName = "Quality", mCriteriaPercent = 60m },
                    new SupplierCategoryDetail { mCriteriaName = "Delivery", mCriteriaPercent = 40m }
                }
            };
            SupplierCategoryManager.Save(myCategory);
            // One accreditation under the category, and a rating of 55 on the first criterion
            // only.
            Supplier mySupplier = new Supplier
            {
                mCode = myCode, mName = "Supplier " + myCode,
                mSupplierAccreditationCollection = new SupplierAccreditationCollection
                {
                    new SupplierAccreditation { mDate = new DateTime(2024, 5, 2), mSupplierCategoryId = myCategory.mId, mStatus = "Passed" }
                },
                mSupplierAccreditationDetailCollection = new SupplierAccreditationDetailCollection
                {
                    new SupplierAccreditationDetail { mSupplierCategoryDetailId = myCategory.mSupplierCategoryDetailCollection[0].mId, mRate = 55 }
                }
            };
            int mySupplierId = SupplierManager.Save(mySupplier);

            // The history has one row for each criterion of the category, each with the category
            // name and status, its weight and its rate; the unrated criterion shows 0.
            SupplierAccreditationDetailCollection myHistory = SupplierAccreditationDetailDB.GetListSupplierAccreditationDetail(new SupplierAccreditationDetailCriteria { mSupplierId = mySupplierId });
            Assert.Equal(2, myHistory.Count);
            Assert.All(myHistory, h => Assert.Equal("Category " + myCode, h.mCategory));
            Assert.All(myHistory, h => Assert.Equal("Passed", h.mStatus));
            Assert.Equal(new[] { "Quality", "Delivery" }, new[] { myHistory[0].mCriteriaName, myHistory[1].mCriteriaName });
            Assert.Equal(new[] { 60, 40 }, new[] { myHistory[0].mCriteriaPercent, myHistory[1].mCriteriaPercent });
            Assert.Equal(new[] { 55, 0 }, new[] { myHistory[0].mRate, myHistory[1].mRate });

            // The accreditation and each rating are deleted before the supplier and the category.
            SupplierAccreditationManager.Delete(mySupplier.mSupplierAccreditationCollection[0]);
            foreach (SupplierAccreditationDetail myRating in SupplierAccreditationDetailManager.GetList(new SupplierAccreditationDetailCriteria { mSupplierId = mySupplierId }))
                SupplierAccreditationDetailManager.Delete(myRating);
            SupplierManager.Delete(mySupplier);
            SupplierCategoryManager.Delete(myCategory);
        }

        [Fact]
        public void GeneralJournalAndLedgerShowTheJournalLinesOfThePeriod()
        {
            // Nothing in the program writes journal lines; they are put in here.
            string myCode = Database.NewCode();
            DateTime myDay = NewDay();
            // Amounts go in as text cast to float8, and the entity's amounts are doubles, so the
            // asserts compare 150.5 as a double.
            string myInsert = "INSERT INTO journal_entry_line (date_created, account_code, account_title, trx_no, remarks, debit_amount, credit_amount) VALUES (@p0::timestamp, @p1, @p2, @p3, 'Sale', @p4::float8, @p5::float8)";
            // Two lines on the day, a credit at 10:00 and a debit at 09:00, and a third on the
            // next day, outside a one-day range.
            Database.Scalar(myInsert, myDay.ToString("yyyy-MM-dd 10:00"), "4010", "Sales", myCode, "0", "150.5");
            Database.Scalar(myInsert, myDay.ToString("yyyy-MM-dd 09:00"), "1010", "Cash", myCode, "150.5", "0");
            Database.Scalar(myInsert, myDay.AddDays(1).ToString("yyyy-MM-dd"), "1010", "Cash", myCode, "99", "0");

            BIRReportsCriteria myOfDay = new BIRReportsCriteria { mStartDate = myDay, mEndDate = myDay };
            BIRReportsCollection myJournal = BIRReportsManager.GetListGeneralJournal(myOfDay);
            // Only the day's two lines are listed, and the cash line comes first though it was
            // inserted after the sales line.
            Assert.Equal(2, myJournal.Count);
            Assert.Equal(new[] { "1010", "4010" }, new[] { myJournal[0].mAccountCode, myJournal[1].mAccountCode });
            Assert.Equal(150.5, myJournal[0].mDebitAmount);
            Assert.Equal(150.5, myJournal[1].mCreditAmount);
            // mRefNo carries the inserted trx_no.
            Assert.Equal(myCode, myJournal[0].mRefNo);

            // The two-day range takes in the next day's line; the ledger names each account as
            // code and title, both cash lines before sales.
            BIRReportsCollection myLedger = BIRReportsManager.GetListGeneralLedger(new BIRReportsCriteria { mStartDate = myDay, mEndDate = myDay.AddDays(1) });
            Assert.Equal(new[] { "1010 - Cash", "1010 - Cash", "4010 - Sales" }, new[] { myLedger[0].mChartOfAccountIdName, myLedger[1].mChartOfAccountIdName, myLedger[2].mChartOfAccountIdName });
            Assert.Equal(new[] { 150.5, 99.0, 0.0 }, new[] { myLedger[0].mDebitAmount, myLedger[1].mDebitAmount, myLedger[2].mDebitAmount });
            // mTrxNo also carries the inserted trx_no.
            Assert.Equal(myCode, myLedger[2].mTrxNo);

            // The inserted lines are removed by their trx_no, the test's code.
            Database.Scalar("DELETE FROM journal_entry_line WHERE trx_no = @p0", myCode);
        }
    }
}
