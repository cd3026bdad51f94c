/*
 * Checks, through the managers as a screen calls them, that list searches keep only what their
 * criteria ask for and that each SelectCountForGetList agrees with its GetList. It also checks
 * that a setting saved twice stays one audited row, that a quotation without a customer is
 * refused, that one-day date searches cover the whole day, and that fetched rows carry the names
 * joined from related tables. Each test saves its own rows, often beside a decoy that a search
 * ignoring its criteria would also return, so Assert.Single fails if the filter is lost. Every
 * test then deletes what it made, detail lines before their headers.
 */
using System;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// Searches that take their criteria, counts that agree with their lists, a setting saved twice,
    /// the quotation's customer rule, one-day searches and the names documents show, through the
    /// managers as a screen calls them, against the PostgreSQL database.
    /// </summary>
    public class SearchAndCountRuleTests
    {
        /// <summary>
        /// A fixed day long past, given to decoys that a search for today must leave out and to
        /// rows whose date does not matter.
        /// </summary>
        private static readonly DateTime myOldDay = new DateTime(2001, 2, 3);

        [Fact]
        public void SearchListsKeepWhatTheirCriteriaAskAndCountIt()
        {
            // The key is unique per run. One module carries it in its key and title and the other
            // does not, so an unfiltered search would return both.
            string myKey = Database.NewCode();
            Module myModule = new Module { mModuleId = 4, mTitle = "Machines " + myKey, mItemKey = myKey, mGroupKey = "Maintenance" };
            Module myOther = new Module { mModuleId = 4, mTitle = "Machines", mItemKey = Database.NewCode(), mGroupKey = "Maintenance" };
            ModuleManager.Save(myModule);
            ModuleManager.Save(myOther);
            // The item key is matched as given. The title criterion is in lower case while the
            // stored title starts with a capital, so the title search is expected to ignore case;
            // the decoy's bare title lacks the key.
            foreach (ModuleCriteria myCriteria in new[] { new ModuleCriteria { mItemKey = myKey }, new ModuleCriteria { mTitle = "machines " + myKey } })
            {
                Assert.Equal(myModule.mId, Assert.Single(ModuleManager.GetList(myCriteria)).mId);
                // The count must equal the 1 that the list holds, so the count query needs the
                // same filters as the list query.
                Assert.Equal(1, ModuleManager.SelectCountForGetList(myCriteria));
            }

            MaterialRequest myRequest = new MaterialRequest { mNumber = "MR-" + myKey, mDate = myOldDay };
            MaterialRequest myOtherRequest = new MaterialRequest { mNumber = "MR-" + Database.NewCode(), mDate = myOldDay };
            MaterialRequestManager.Save(myRequest);
            MaterialRequestManager.Save(myOtherRequest);
            // The number criterion is the bare key while the stored number is MR- plus the key, so
            // the number search is expected to match part of the number.
            MaterialRequestCriteria myByNumber = new MaterialRequestCriteria { mNumber = myKey };
            Assert.Equal(myRequest.mId, Assert.Single(MaterialRequestManager.GetList(myByNumber)).mId);
            Assert.Equal(1, MaterialRequestManager.SelectCountForGetList(myByNumber));

            Status myStatus = new Status { mCode = myKey, mName = "Open" };
            Status myOtherStatus = new Status { mCode = Database.NewCode(), mName = "Open" };
            StatusManager.Save(myStatus);
            StatusManager.Save(myOtherStatus);
            // The two statuses share the name Open and differ only in code, so only the code
            // filter can tell them apart.
            StatusCriteria myByCode = new StatusCriteria { mCode = myKey };
            Assert.Equal(myStatus.mId, Assert.Single(StatusManager.GetList(myByCode)).mId);
            Assert.Equal(1, StatusManager.SelectCountForGetList(myByCode));

            // Every row saved in this test is deleted here, decoys included.
            ModuleManager.Delete(myModule);
            ModuleManager.Delete(myOther);
            MaterialRequestManager.Delete(myRequest);
            MaterialRequestManager.Delete(myOtherRequest);
            StatusManager.Delete(myStatus);
            StatusManager.Delete(myOtherStatus);
        }

        [Fact]
        public void DetailListsHoldOnlyTheirHeadersLines()
        {
            // Two headers each get one line. A list by header id must hold only that header's line
            // and count 1.
            MaterialRequest myRequest = new MaterialRequest { mNumber = Database.NewCode(), mDate = myOldDay };
            MaterialRequest myOtherRequest = new MaterialRequest { mNumber = Database.NewCode(), mDate = myOldDay };
            MaterialRequestManager.Save(myRequest);
            MaterialRequestManager.Save(myOtherRequest);
            MaterialRequestDetail myLine = new MaterialRequestDetail { mMaterialRequestId = myRequest.mId, mProductId = 5, mQuantity = 2m, mRemarks = "" };
            MaterialRequestDetail myOtherLine = new MaterialRequestDetail { mMaterialRequestId = myOtherRequest.mId, mProductId = 6, mQuantity = 3m, mRemarks = "" };
            MaterialRequestDetailManager.Save(myLine);
            MaterialRequestDetailManager.Save(myOtherLine);
            MaterialRequestDetailCriteria myRequestLines = new MaterialRequestDetailCriteria { mMaterialRequestId = myRequest.mId };
            Assert.Equal(myLine.mId, Assert.Single(MaterialRequestDetailManager.GetList(myRequestLines)).mId);
            Assert.Equal(1, MaterialRequestDetailManager.SelectCountForGetList(myRequestLines));

            // A random order id of 1,000,000 or more, seeded from a fresh Guid so that repeated
            // runs are unlikely to reuse it. The decoy printout uses the id just below, and no
            // purchase order row is created for either.
            int myOrderId = new Random(Guid.NewGuid().GetHashCode()).Next(1000000, int.MaxValue);
            PurchaseOrderPrintDetail myPrintout = new PurchaseOrderPrintDetail { mPurchaseOrderId = myOrderId, mDatetimePrinted = myOldDay, mPrintedBy = "Ana", mStatus = "Original" };
            PurchaseOrderPrintDetail myOtherPrintout = new PurchaseOrderPrintDetail { mPurchaseOrderId = myOrderId - 1, mDatetimePrinted = myOldDay, mPrintedBy = "Ben", mStatus = "Original" };
            PurchaseOrderPrintDetailManager.Save(myPrintout);
            PurchaseOrderPrintDetailManager.Save(myOtherPrintout);
            PurchaseOrderPrintDetailCriteria myOrderPrintouts = new PurchaseOrderPrintDetailCriteria { mPurchaseOrderId = myOrderId };
            // Ana's printout is the only one on myOrderId; Ben's, on the next id down, must not
            // appear in the list or the count.
            Assert.Equal("Ana", Assert.Single(PurchaseOrderPrintDetailManager.GetList(myOrderPrintouts)).mPrintedBy);
            Assert.Equal(1, PurchaseOrderPrintDetailManager.SelectCountForGetList(myOrderPrintouts));

            // The memos are dated now and numbered with fresh codes. Their lines are saved
            // afterwards because each line needs its memo's id.
            SalesCreditMemo myCredit = new SalesCreditMemo { mDate = DateTime.Now, mNumber = Database.NewCode() };
            SalesCreditMemo myOtherCredit = new SalesCreditMemo { mDate = DateTime.Now, mNumber = Database.NewCode() };
            Database.ClosingMessages(() => SalesCreditMemoManager.Save(myCredit));
            Database.ClosingMessages(() => SalesCreditMemoManager.Save(myOtherCredit));
            // Lines of 10 and 20 sit on two different memos; the filter by memo id must return
            // only the 10.
            SalesCreditMemoDetail myCreditLine = new SalesCreditMemoDetail { mSalesCreditMemoId = myCredit.mId, mQuantity = 1, mAmount = 10 };
            SalesCreditMemoDetail myOtherCreditLine = new SalesCreditMemoDetail { mSalesCreditMemoId = myOtherCredit.mId, mQuantity = 1, mAmount = 20 };
            SalesCreditMemoDetailManager.Save(myCreditLine);
            SalesCreditMemoDetailManager.Save(myOtherCreditLine);
            SalesCreditMemoDetailCriteria myCreditLines = new SalesCreditMemoDetailCriteria { mSalesCreditMemoId = myCredit.mId };
            Assert.Equal(10m, Assert.Single(SalesCreditMemoDetailManager.GetList(myCreditLines)).mAmount);
            Assert.Equal(1, SalesCreditMemoDetailManager.SelectCountForGetList(myCreditLines));

            SalesDebitMemo myDebit = new SalesDebitMemo { mDate = DateTime.Now, mNumber = Database.NewCode() };
            SalesDebitMemo myOtherDebit = new SalesDebitMemo { mDate = DateTime.Now, mNumber = Database.NewCode() };
            Database.ClosingMessages(() => SalesDebitMemoManager.Save(myDebit));
            Database.ClosingMessages(() => SalesDebitMemoManager.Save(myOtherDebit));
            // The same pattern for debit memos: 30 on the first memo and 40 on the decoy.
            SalesDebitMemoDetail myDebitLine = new SalesDebitMemoDetail { mSalesDebitMemoId = myDebit.mId, mQuantity = 1, mAmount = 30 };
            SalesDebitMemoDetail myOtherDebitLine = new SalesDebitMemoDetail { mSalesDebitMemoId = myOtherDebit.mId, mQuantity = 1, mAmount = 40 };
            SalesDebitMemoDetailManager.Save(myDebitLine);
            SalesDebitMemoDetailManager.Save(myOtherDebitLine);
            SalesDebitMemoDetailCriteria myDebitLines = new SalesDebitMemoDetailCriteria { mSalesDebitMemoId = myDebit.mId };
            Assert.Equal(30m, Assert.Single(SalesDebitMemoDetailManager.GetList(myDebitLines)).mAmount);
            Assert.Equal(1, SalesDebitMemoDetailManager.SelectCountForGetList(myDebitLines));

            // Lines are deleted before their headers, and both halves of each pair are removed.
            MaterialRequestDetailManager.Delete(myLine);
            MaterialRequestDetailManager.Delete(myOtherLine);
            MaterialRequestManager.Delete(myRequest);
            MaterialRequestManager.Delete(myOtherRequest);
            PurchaseOrderPrintDetailManager.Delete(myPrintout);
            PurchaseOrderPrintDetailManager.Delete(myOtherPrintout);
            SalesCreditMemoDetailManager.Delete(myCreditLine);
            SalesCreditMemoDetailManager.Delete(myOtherCreditLine);
            SalesCreditMemoManager.Delete(myCredit);
            SalesCreditMemoManager.Delete(myOtherCredit);
            SalesDebitMemoDetailManager.Delete(myDebitLine);
            SalesDebitMemoDetailManager.Delete(myOtherDebitLine);
            SalesDebitMemoManager.Delete(myDebit);
            SalesDebitMemoManager.Delete(myOtherDebit);
        }

        [Fact]
        public void CountsAgreeWithTheirListsUnderTheirDates()
        {
            string myCode = Database.NewCode();
            // One completion is dated today and one on the old day. The search covers today only.
            ServiceCompletion myCompletion = new ServiceCompletion { mDate = DateTime.Today, mDateStarted = DateTime.Today, mDateFinished = DateTime.Today, mRemarks = "" };
            ServiceCompletion myOldCompletion = new ServiceCompletion { mDate = myOldDay, mDateStarted = myOldDay, mDateFinished = myOldDay, mRemarks = "" };
            ServiceCompletionManager.Save(myCompletion);
            ServiceCompletionManager.Save(myOldCompletion);
            ServiceCompletionCriteria myCompletionsToday = new ServiceCompletionCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            ServiceCompletionCollection myCompletions = ServiceCompletionManager.GetList(myCompletionsToday);
            Assert.Contains(myCompletions, c => c.mId == myCompletion.mId);
            // Other rows dated today may exist, so the test checks that this row is listed and
            // that the count equals the list's length, not a fixed number.
            Assert.Equal(myCompletions.Count, ServiceCompletionManager.SelectCountForGetList(myCompletionsToday));

            ReopenedServiceRequest myRequest = new ReopenedServiceRequest { mDate = DateTime.Today, mDateStarted = DateTime.Today, mDateFinished = DateTime.Today, mProblemDescription = "", mRemarks = "", mJobCompletionDetails = "" };
            ReopenedServiceRequest myOldRequest = new ReopenedServiceRequest { mDate = myOldDay, mDateStarted = myOldDay, mDateFinished = myOldDay, mProblemDescription = "", mRemarks = "", mJobCompletionDetails = "" };
            ReopenedServiceRequestManager.Save(myRequest);
            ReopenedServiceRequestManager.Save(myOldRequest);
            ReopenedServiceRequestCriteria myRequestsToday = new ReopenedServiceRequestCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            ReopenedServiceRequestCollection myRequests = ReopenedServiceRequestManager.GetList(myRequestsToday);
            Assert.Contains(myRequests, r => r.mId == myRequest.mId);
            Assert.Equal(myRequests.Count, ReopenedServiceRequestManager.SelectCountForGetList(myRequestsToday));

            // Dated DateTime.Now, a moment after midnight, while the search runs from Today to
            // Today. The end date must therefore reach the rest of the day for this return to be
            // found.
            ReturnToSupplier myReturn = new ReturnToSupplier { mDate = DateTime.Now, mPurchaseOrderNo = myCode, mSupplierId = 3, mPullOutDate = DateTime.Now };
            ReturnToSupplier myOldReturn = new ReturnToSupplier { mDate = myOldDay, mPurchaseOrderNo = myCode, mSupplierId = 3, mPullOutDate = DateTime.Now };
            Database.ClosingMessages(() => ReturnToSupplierManager.Save(myReturn));
            Database.ClosingMessages(() => ReturnToSupplierManager.Save(myOldReturn));
            ReturnToSupplierCriteria myReturnsToday = new ReturnToSupplierCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            ReturnToSupplierCollection myReturns = ReturnToSupplierManager.GetList(myReturnsToday);
            Assert.Contains(myReturns, r => r.mId == myReturn.mId);
            Assert.Equal(myReturns.Count, ReturnToSupplierManager.SelectCountForGetList(myReturnsToday));

            // The same check for nonconforming material reports, again dated now against a
            // Today-to-Today search.
            NonConfirmingMaterials myReport = new NonConfirmingMaterials { mDate = DateTime.Now, mReceivingNo = myCode };
            NonConfirmingMaterials myOldReport = new NonConfirmingMaterials { mDate = myOldDay, mReceivingNo = myCode };
            Database.ClosingMessages(() => NonConfirmingMaterialsManager.Save(myReport));
            Database.ClosingMessages(() => NonConfirmingMaterialsManager.Save(myOldReport));
            NonConfirmingMaterialsCriteria myReportsToday = new NonConfirmingMaterialsCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            NonConfirmingMaterialsCollection myReports = NonConfirmingMaterialsManager.GetList(myReportsToday);
            Assert.Contains(myReports, r => r.mId == myReport.mId);
            Assert.Equal(myReports.Count, NonConfirmingMaterialsManager.SelectCountForGetList(myReportsToday));

            ServiceCompletionManager.Delete(myCompletion);
            ServiceCompletionManager.Delete(myOldCompletion);
            ReopenedServiceRequestManager.Delete(myRequest);
            ReopenedServiceRequestManager.Delete(myOldRequest);
            ReturnToSupplierManager.Delete(myReturn);
            ReturnToSupplierManager.Delete(myOldReturn);
            NonConfirmingMaterialsManager.Delete(myReport);
            NonConfirmingMaterialsManager.Delete(myOldReport);
        }

        [Fact]
        public void CountsAgreeWithTheirListsUnderTheirFlags()
        {
            string myCode = Database.NewCode();
            // mForRsr is expected to keep only posted completions. The posted one must be listed;
            // the open one, saved beside it on the same day, must not.
            ServiceCompletion myPostedCompletion = new ServiceCompletion { mDate = DateTime.Today, mDateStarted = DateTime.Today, mDateFinished = DateTime.Today, mRemarks = "", mPost = true };
            Database.ClosingMessages(() => ServiceCompletionManager.Save(myPostedCompletion));
            ServiceCompletion myOpenCompletion = new ServiceCompletion { mDate = DateTime.Today, mDateStarted = DateTime.Today, mDateFinished = DateTime.Today, mRemarks = "" };
            ServiceCompletionManager.Save(myOpenCompletion);
            ServiceCompletionCriteria myForRsr = new ServiceCompletionCriteria { mForRsr = true, mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            ServiceCompletionCollection myCompletions = ServiceCompletionManager.GetList(myForRsr);
            Assert.Contains(myCompletions, c => c.mId == myPostedCompletion.mId);
            Assert.DoesNotContain(myCompletions, c => c.mId == myOpenCompletion.mId);
            Assert.Equal(myCompletions.Count, ServiceCompletionManager.SelectCountForGetList(myForRsr));

            // mForDm is expected to list only posted receivings. The unposted receiving below also
            // supplies the two lines used by the detail and barcode checks.
            Receiving myPostedReceiving = new Receiving { mInvoiceNo = myCode, mDrNo = "", mIedNo = "", mRemarks = "", mPost = true };
            Database.ClosingMessages(() => ReceivingManager.Save(myPostedReceiving));
            // The two lines point at purchase order detail ids 71 and 72, so a detail search can
            // be narrowed by both receiving and order line.
            Receiving myReceiving = new Receiving
            {
                mInvoiceNo = myCode, mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection
                {
                    new ReceivingDetail { mPurchaseOrderDetailId = 71, mProductId = 3, mProductName = "Resin", mQuantity = 20m, mUnitName = "kg" },
                    new ReceivingDetail { mPurchaseOrderDetailId = 72, mProductId = 4, mProductName = "Dye", mQuantity = 5m, mUnitName = "kg" }
                }
            };
            ReceivingManager.Save(myReceiving);
            ReceivingCriteria myForDm = new ReceivingCriteria { mForDm = true };
            ReceivingCollection myReceivings = ReceivingManager.GetList(myForDm);
            Assert.Contains(myReceivings, r => r.mId == myPostedReceiving.mId);
            Assert.DoesNotContain(myReceivings, r => r.mId == myReceiving.mId);
            Assert.Equal(myReceivings.Count, ReceivingManager.SelectCountForGetList(myForDm));

            ReceivingDetailCriteria myOrderLine = new ReceivingDetailCriteria { mReceivingId = myReceiving.mId, mPurchaseOrderDetailId = 72 };
            Assert.Equal("Dye", Assert.Single(ReceivingDetailManager.GetList(myOrderLine)).mProductName);
            Assert.Equal(1, ReceivingDetailManager.SelectCountForGetList(myOrderLine));

            // The Resin line's id is read back from the database because the barcodes must
            // reference a saved detail row.
            ReceivingDetail myResin = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myReceiving.mId, mPurchaseOrderDetailId = 71 }));
            // One barcode has a generated code and the other an empty one. mIsBarcoded is expected
            // to keep only the first.
            ReceiptsMaterialBarcode myAssigned = new ReceiptsMaterialBarcode { mReceivingDetailId = myResin.mId, mNumber = myCode, mPackNo = 1, mQuantity = 10, mPackaging = 1, mGenerateCode = "GC-" + myCode, mSerialNo = "" };
            ReceiptsMaterialBarcode myUnassigned = new ReceiptsMaterialBarcode { mReceivingDetailId = myResin.mId, mNumber = myCode, mPackNo = 2, mQuantity = 10, mPackaging = 1, mGenerateCode = "", mSerialNo = "" };
            ReceiptsMaterialBarcodeManager.Save(myAssigned);
            ReceiptsMaterialBarcodeManager.Save(myUnassigned);
            ReceiptsMaterialBarcodeCriteria myIsAssigned = new ReceiptsMaterialBarcodeCriteria { mIsBarcoded = true };
            ReceiptsMaterialBarcodeCollection myBarcodes = ReceiptsMaterialBarcodeManager.GetList(myIsAssigned);
            Assert.Contains(myBarcodes, b => b.mId == myAssigned.mId);
            Assert.DoesNotContain(myBarcodes, b => b.mId == myUnassigned.mId);
            Assert.Equal(myBarcodes.Count, ReceiptsMaterialBarcodeManager.SelectCountForGetList(myIsAssigned));
            // The detail barcode report in the DAL takes the same criteria and must apply the same
            // filter as the manager list.
            ReceiptsMaterialBarcodeCollection myReport = ReceiptsMaterialBarcodeDB.GetListDetailBarcodeReport(myIsAssigned);
            Assert.Contains(myReport, b => b.mId == myAssigned.mId);
            Assert.DoesNotContain(myReport, b => b.mId == myUnassigned.mId);

            // mForSi is expected to keep only posted billing statements dated within the range;
            // the open one, saved the same moment, must be left out.
            SalesBillingStatement myPostedStatement = new SalesBillingStatement { mDate = DateTime.Now, mPost = true };
            SalesBillingStatement myOpenStatement = new SalesBillingStatement { mDate = DateTime.Now };
            Database.ClosingMessages(() => SalesBillingStatementManager.Save(myPostedStatement));
            Database.ClosingMessages(() => SalesBillingStatementManager.Save(myOpenStatement));
            SalesBillingStatementCriteria myForSi = new SalesBillingStatementCriteria { mForSi = true, mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            SalesBillingStatementCollection myStatements = SalesBillingStatementManager.GetList(myForSi);
            Assert.Contains(myStatements, s => s.mId == myPostedStatement.mId);
            Assert.DoesNotContain(myStatements, s => s.mId == myOpenStatement.mId);
            Assert.Equal(myStatements.Count, SalesBillingStatementManager.SelectCountForGetList(myForSi));

            SalesInvoice myPostedInvoice = new SalesInvoice { mDate = DateTime.Now, mDateReceived = DateTime.Now, mPost = true };
            SalesInvoice myOpenInvoice = new SalesInvoice { mDate = DateTime.Now, mDateReceived = DateTime.Now };
            Database.ClosingMessages(() => SalesInvoiceManager.Save(myPostedInvoice));
            Database.ClosingMessages(() => SalesInvoiceManager.Save(myOpenInvoice));
            // Each of the three sales invoice browse flags is expected to list posted invoices
            // only, and its count must match its list.
            foreach (SalesInvoiceCriteria myBrowse in new[] { new SalesInvoiceCriteria { mForSic = true }, new SalesInvoiceCriteria { mForDm = true }, new SalesInvoiceCriteria { mForCm = true } })
            {
                SalesInvoiceCollection myInvoices = SalesInvoiceManager.GetList(myBrowse);
                Assert.Contains(myInvoices, i => i.mId == myPostedInvoice.mId);
                Assert.DoesNotContain(myInvoices, i => i.mId == myOpenInvoice.mId);
                Assert.Equal(myInvoices.Count, SalesInvoiceManager.SelectCountForGetList(myBrowse));
            }

            Issuance myPostedIssuance = new Issuance { mIssuanceType = "Production", mRemarks = "", mPost = true };
            Issuance myOpenIssuance = new Issuance { mIssuanceType = "Production", mRemarks = "" };
            IssuanceManager.Save(myPostedIssuance);
            IssuanceManager.Save(myOpenIssuance);
            // Narrowed to one id, mForIs must keep the posted issuance, in the list and the count
            // alike.
            IssuanceCriteria myPostedOne = new IssuanceCriteria { mId = myPostedIssuance.mId, mForIs = true };
            Assert.Equal(myPostedIssuance.mId, Assert.Single(IssuanceManager.GetList(myPostedOne)).mId);
            Assert.Equal(1, IssuanceManager.SelectCountForGetList(myPostedOne));
            IssuanceCriteria myOpenOne = new IssuanceCriteria { mId = myOpenIssuance.mId, mForIs = true };
            // With mForIs, the open issuance gives an empty list and a count of 0, even though its
            // id matches.
            Assert.Empty(IssuanceManager.GetList(myOpenOne));
            Assert.Equal(0, IssuanceManager.SelectCountForGetList(myOpenOne));

            ServiceCompletionManager.Delete(myPostedCompletion);
            ServiceCompletionManager.Delete(myOpenCompletion);
            ReceiptsMaterialBarcodeManager.Delete(myAssigned);
            ReceiptsMaterialBarcodeManager.Delete(myUnassigned);
            ReceivingManager.Delete(myReceiving);
            ReceivingManager.Delete(myPostedReceiving);
            SalesBillingStatementManager.Delete(myPostedStatement);
            SalesBillingStatementManager.Delete(myOpenStatement);
            SalesInvoiceManager.Delete(myPostedInvoice);
            SalesInvoiceManager.Delete(myOpenInvoice);
            IssuanceManager.Delete(myPostedIssuance);
            IssuanceManager.Delete(myOpenIssuance);
        }

        [Fact]
        public void SystemConfigurationSavedTwiceIsOneRowAndAudited()
        {
            // A unique meta field name lets this setting be picked out from every configuration
            // row.
            string myField = Database.NewCode();
            SystemConfiguration mySetting = new SystemConfiguration { mMetaField = myField, mMetaValue = "10", mIsUsed = true, mUserId = 11 };
            // The first save returns the new row's id. Saving the same object again, with only the
            // value changed, must return that same id rather than add a row.
            int myId = SystemConfigurationManager.Save(mySetting);
            mySetting.mMetaValue = "12";
            Assert.Equal(myId, SystemConfigurationManager.Save(mySetting));

            // Empty criteria list every setting. Exactly one of them has this field, and it holds
            // the second value, 12.
            Assert.Equal("12", Assert.Single(SystemConfigurationManager.GetList(new SystemConfigurationCriteria()), s => s.mMetaField == myField).mMetaValue);
            int myTable = (int)Audit.enumAuditableTable.SystemConfiguration;
            // The audit must hold exactly one insert, action 1, by user 11 for this row. The
            // update, action 2, records the changed field with its old and new values, which read
            // mMetaValue:10>12.
            Assert.Equal(1, Database.Scalar("SELECT count(*)::int FROM audit WHERE table_id = @p0 AND row_id = @p1 AND action_id = 1 AND user_id = 11", myTable, myId));
            Assert.Equal("mMetaValue:10>12", Database.Scalar(
                "SELECT field_name || ':' || old_value || '>' || new_value FROM audit WHERE table_id = @p0 AND row_id = @p1 AND action_id = 2",
                myTable, myId));

            // Delete returns the deleted id, after which GetItem finds nothing.
            Assert.Equal(myId, SystemConfigurationManager.Delete(mySetting));
            Assert.Null(SystemConfigurationManager.GetItem(myId));
        }

        [Fact]
        public void QuotationWithoutACustomerIsRefused()
        {
            // The quotation has a date, expiry, number and currency but no customer.
            SalesQuotation myQuotation = new SalesQuotation { mDate = DateTime.Today, mExpiryDate = DateTime.Today, mNumber = Database.NewCode(), mCurrencyById = 1 };

            Exception myRefusal = null;
            // Record.Exception catches the refusal so its type can be checked; the save must throw
            // rather than store the quotation.
            Assert.Equal(0, Database.ClosingMessages(() => myRefusal = Record.Exception(() => SalesQuotationManager.Save(myQuotation))));
            Assert.IsType<InvalidSaveOperationException>(myRefusal);
            // The validation message names the missing customer. Once a customer id is set,
            // Validate passes, so the customer was the only rule this quotation broke.
            Assert.Equal("Please select customer", myQuotation.GetValidationMessage());
            myQuotation.mCustomerId = 1;
            Assert.True(myQuotation.Validate());
        }

        [Fact]
        public void OneDaySearchFindsThatDaysDocument()
        {
            string myCode = Database.NewCode();
            // A random day among the 3000 from 1 January 2090, so each run searches a day unlikely
            // to hold other rows.
            DateTime myDay = new DateTime(2090, 1, 1).AddDays(new Random(Guid.NewGuid().GetHashCode()).Next(3000));
            // Each document is stamped 15:30 on that day, while every search passes the bare day
            // as both start and end. Finding them shows that the end date is taken to cover the
            // whole day.
            DateTime myAfternoon = myDay.AddHours(15.5);

            SalesInvoice myInvoice = new SalesInvoice { mDate = myAfternoon, mDateReceived = myAfternoon };
            Database.ClosingMessages(() => SalesInvoiceManager.Save(myInvoice));
            // Assert.Single with a predicate needs exactly one listed row with this id, so a
            // duplicate from a join would fail too.
            Assert.Single(SalesInvoiceManager.GetList(new SalesInvoiceCriteria { mStartDate = myDay, mEndDate = myDay }), i => i.mId == myInvoice.mId);
            SalesCreditMemo myCredit = new SalesCreditMemo { mDate = myAfternoon, mNumber = myCode };
            Database.ClosingMessages(() => SalesCreditMemoManager.Save(myCredit));
            Assert.Single(SalesCreditMemoManager.GetList(new SalesCreditMemoCriteria { mStartDate = myDay, mEndDate = myDay }), m => m.mId == myCredit.mId);
            SalesDebitMemo myDebit = new SalesDebitMemo { mDate = myAfternoon, mNumber = myCode };
            Database.ClosingMessages(() => SalesDebitMemoManager.Save(myDebit));
            Assert.Single(SalesDebitMemoManager.GetList(new SalesDebitMemoCriteria { mStartDate = myDay, mEndDate = myDay }), m => m.mId == myDebit.mId);
            ReturnToSupplier myReturn = new ReturnToSupplier { mDate = myAfternoon, mPurchaseOrderNo = myCode, mSupplierId = 3, mPullOutDate = myAfternoon };
            Database.ClosingMessages(() => ReturnToSupplierManager.Save(myReturn));
            Assert.Single(ReturnToSupplierManager.GetList(new ReturnToSupplierCriteria { mStartDate = myDay, mEndDate = myDay }), r => r.mId == myReturn.mId);
            CustomerPO myOrder = new CustomerPO { mDate = myAfternoon, mNumber = myCode };
            Database.ClosingMessages(() => CustomerPOManager.Save(myOrder));
            Assert.Single(CustomerPOManager.GetList(new CustomerPOCriteria { mStartDate = myDay, mEndDate = myDay }), o => o.mId == myOrder.mId);
            DeliveryReceipts myDelivery = new DeliveryReceipts { mDate = myAfternoon };
            Database.ClosingMessages(() => DeliveryReceiptsManager.Save(myDelivery));
            Assert.Single(DeliveryReceiptsManager.GetList(new DeliveryReceiptsCriteria { mStartDate = myDay, mEndDate = myDay }), r => r.mId == myDelivery.mId);
            CollectionReceipts myCollection = new CollectionReceipts { mDate = myAfternoon };
            Database.ClosingMessages(() => CollectionReceiptsManager.Save(myCollection));
            Assert.Single(CollectionReceiptsManager.GetList(new CollectionReceiptsCriteria { mStartDate = myDay, mEndDate = myDay }), r => r.mId == myCollection.mId);
            ProvisionForSuppliesAndMaterials myProvision = new ProvisionForSuppliesAndMaterials { mDate = myAfternoon, mDateNeeded = myAfternoon };
            ProvisionForSuppliesAndMaterialsManager.Save(myProvision);
            ProvisionForSuppliesAndMaterialsCriteria myProvisionsOfDay = new ProvisionForSuppliesAndMaterialsCriteria { mStartDate = myDay, mEndDate = myDay };
            Assert.Single(ProvisionForSuppliesAndMaterialsManager.GetList(myProvisionsOfDay), p => p.mId == myProvision.mId);
            // For provisions the count query is also checked against its list under the same
            // one-day criteria.
            Assert.Equal(ProvisionForSuppliesAndMaterialsManager.GetList(myProvisionsOfDay).Count, ProvisionForSuppliesAndMaterialsManager.SelectCountForGetList(myProvisionsOfDay));

            ExchangeRate myRate = new ExchangeRate { mDate = myAfternoon, mCurrencyFromId = 1, mCurrencyToId = 2, mAmount = 1m, mValueFrom = 1m, mValueTo = 56m, mConvertedValue = 56m, mRemarks = "" };
            ExchangeRateManager.Save(myRate);
            Assert.Single(ExchangeRateManager.GetList(new ExchangeRateCriteria { mStartDate = myDay, mEndDate = myDay }), r => r.mId == myRate.mId);
            Canvass myCanvass = new Canvass { mDatePrepared = myAfternoon, mDateNeeded = myAfternoon, mStatus = "For Canvassing", mRemarks = "" };
            CanvassManager.Save(myCanvass);
            // A canvass is searched twice, once by prepared date and once by needed date, each
            // over a one-day range.
            Assert.Single(CanvassManager.GetList(new CanvassCriteria { mStartDatePrepared = myDay, mEndDatePrepared = myDay }), c => c.mId == myCanvass.mId);
            Assert.Single(CanvassManager.GetList(new CanvassCriteria { mStartDateNeeded = myDay, mEndDateNeeded = myDay }), c => c.mId == myCanvass.mId);
            ReopenedServiceRequest myRequest = new ReopenedServiceRequest { mDate = myAfternoon, mDateStarted = myDay, mDateFinished = myDay, mProblemDescription = "", mRemarks = "", mJobCompletionDetails = "" };
            ReopenedServiceRequestManager.Save(myRequest);
            Assert.Single(ReopenedServiceRequestManager.GetList(new ReopenedServiceRequestCriteria { mStartDate = myDay, mEndDate = myDay }), r => r.mId == myRequest.mId);
            // The replacement references the return saved above, so it is deleted before that
            // return at the end.
            ReplacementFromSupplier myReplacement = new ReplacementFromSupplier { mDate = myAfternoon, mReturnToSupplierId = myReturn.mId, mRemarks = "" };
            ReplacementFromSupplierManager.Save(myReplacement);
            Assert.Single(ReplacementFromSupplierManager.GetList(new ReplacementFromSupplierCriteria { mStartDate = myDay, mEndDate = myDay }), r => r.mId == myReplacement.mId);

            // A purchase request keeps only the day; the search's days come with a time of day, as a
            // date picker gives them.
            PurchaseRequest myRequestOfDay = new PurchaseRequest { mDate = myAfternoon, mDateRequired = myAfternoon, mCanvassId = "", mPurpose = "", mPaymentTerms = "", mBrowseBtnFrom = "", mRsmNumber = "" };
            PurchaseRequestManager.Save(myRequestOfDay);
            // Both criteria pairs pass 15:30 as start and end, yet the request, stored with the
            // bare day, must still be found. The search is therefore expected to compare by day,
            // not by exact time.
            foreach (PurchaseRequestCriteria myRequestsOfDay in new[] { new PurchaseRequestCriteria { mStartDatePrepared = myAfternoon, mEndDatePrepared = myAfternoon }, new PurchaseRequestCriteria { mStartDateNeeded = myAfternoon, mEndDateNeeded = myAfternoon } })
            {
                Assert.Single(PurchaseRequestManager.GetList(myRequestsOfDay), r => r.mId == myRequestOfDay.mId);
                Assert.Equal(PurchaseRequestManager.GetList(myRequestsOfDay).Count, PurchaseRequestManager.SelectCountForGetList(myRequestsOfDay));
            }

            // A sales quotation, a return to warehouse, a supplier quotation and a receiving report
            // are dated when they are saved: today.
            SalesQuotation mySalesQuotation = new SalesQuotation { mExpiryDate = DateTime.Today, mCustomerId = 1, mCurrencyById = 1 };
            // No date is set on the quotation; it gets today's on save and must turn up in today's
            // search.
            Database.ClosingMessages(() => SalesQuotationManager.Save(mySalesQuotation));
            Assert.Single(SalesQuotationManager.GetList(new SalesQuotationCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today }), q => q.mId == mySalesQuotation.mId);
            ReturnToWarehouse myReturnToWarehouse = new ReturnToWarehouse { mIssuanceId = 5, mRemarks = "" };
            ReturnToWarehouseManager.Save(myReturnToWarehouse);
            Assert.Single(ReturnToWarehouseManager.GetList(new ReturnToWarehouseCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today }), r => r.mId == myReturnToWarehouse.mId);
            Quotation myQuotation = new Quotation { mProductId = 5, mPreparedById = 1, mCheckedById = 2, mApprovedById = 3 };
            QuotationManager.Save(myQuotation);
            Assert.Single(QuotationManager.GetList(new QuotationCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today }), q => q.mId == myQuotation.mId);
            Receiving myReceiving = new Receiving { mInvoiceNo = myCode, mDrNo = "", mIedNo = "", mRemarks = "" };
            ReceivingManager.Save(myReceiving);
            // The receiving gets today's date on save, must be listed for today, and its count
            // must match the list.
            ReceivingCriteria myReceivingsToday = new ReceivingCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            Assert.Single(ReceivingManager.GetList(myReceivingsToday), r => r.mId == myReceiving.mId);
            Assert.Equal(ReceivingManager.GetList(myReceivingsToday).Count, ReceivingManager.SelectCountForGetList(myReceivingsToday));

            // The replacement is deleted before the return it references; every other document
            // here stands alone.
            SalesInvoiceManager.Delete(myInvoice);
            SalesQuotationManager.Delete(mySalesQuotation);
            SalesCreditMemoManager.Delete(myCredit);
            SalesDebitMemoManager.Delete(myDebit);
            ReplacementFromSupplierManager.Delete(myReplacement);
            ReturnToSupplierManager.Delete(myReturn);
            CustomerPOManager.Delete(myOrder);
            DeliveryReceiptsManager.Delete(myDelivery);
            CollectionReceiptsManager.Delete(myCollection);
            ProvisionForSuppliesAndMaterialsManager.Delete(myProvision);
            PurchaseRequestManager.Delete(myRequestOfDay);
            ExchangeRateManager.Delete(myRate);
            CanvassManager.Delete(myCanvass);
            ReopenedServiceRequestManager.Delete(myRequest);
            ReturnToWarehouseManager.Delete(myReturnToWarehouse);
            QuotationManager.Delete(myQuotation);
            ReceivingManager.Delete(myReceiving);
        }

        [Fact]
        public void PurchaseOrderIsMarkedReprinted()
        {
            // A bare order dated in the past that has never been printed.
            PurchaseOrder myOrder = new PurchaseOrder { mDate = myOldDay, mDeliveryDate = myOldDay, mShipmentDate = myOldDay, mGoodThruDate = myOldDay, mPurpose = "Stock" };
            int myId = PurchaseOrderManager.Save(myOrder);
            // A fresh order is not marked as reprinted.
            Assert.False(PurchaseOrderManager.GetItem(myId).mIsReprinted);

            // PrintUpdate returns the order id and sets the reprinted flag, which a reload then
            // shows.
            Assert.Equal(myId, PurchaseOrderManager.PrintUpdate(myOrder));
            Assert.True(PurchaseOrderManager.GetItem(myId).mIsReprinted);
            PurchaseOrderManager.Delete(myOrder);
        }

        [Fact]
        public void ReservationKeepsWhoReservedItWhenAndWhy()
        {
            // A receiving with one line, whose id is fetched to serve as the reservation's target.
            Receiving myReceiving = new Receiving
            {
                mInvoiceNo = Database.NewCode(), mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection { new ReceivingDetail { mProductId = 3, mProductName = "Bearing", mQuantity = 10m, mUnitName = "pc" } }
            };
            ReceivingManager.Save(myReceiving);
            ReceivingDetail myLine = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myReceiving.mId }));
            // The fields under test are who reserved the item, the date and time of the
            // reservation, and why.
            IssuanceReservation myReservation = new IssuanceReservation
            {
                mReceivingDetailId = myLine.mId, mJobOrderId = 3, mQuantity = 4, mRemarks = "for JO",
                mReservedBy = "clerk", mReservationDate = new DateTime(2030, 5, 6, 10, 30, 0), mReservationRemarks = "hold for line 2"
            };
            int myId = IssuanceReservationManager.Save(myReservation);

            // Both the plain item and the detail item must return those three fields unchanged,
            // time of day included.
            foreach (IssuanceReservation myFound in new[] { IssuanceReservationManager.GetItem(myId), IssuanceReservationManager.GetItemDetail(myId) })
            {
                Assert.Equal("clerk", myFound.mReservedBy);
                Assert.Equal(new DateTime(2030, 5, 6, 10, 30, 0), myFound.mReservationDate);
                Assert.Equal("hold for line 2", myFound.mReservationRemarks);
            }
            // The reservation is deleted before the receiving whose line it references.
            IssuanceReservationManager.Delete(myReservation);
            ReceivingManager.Delete(myReceiving);
        }

        [Fact]
        public void LinesAndSalesHeadersShowTheirNames()
        {
            string myCode = Database.NewCode();
            // A unit and a product in that unit, so that lines can show the unit's name through
            // the product.
            Unit myUnit = new Unit { mCode = myCode, mName = "Drum" };
            UnitManager.Save(myUnit);
            int myProductId = ProductDB.Save(new Product { mCode = myCode, mName = "Oil " + myCode, mUnitId = myUnit.mId });
            // Two people whose last name is the key. Documents are expected to show a name as
            // first name, a space, then last name.
            Personnel myPreparer = new Personnel { mFirstName = "Ana", mLastName = myCode };
            Personnel myApprover = new Personnel { mFirstName = "Ben", mLastName = myCode };
            PersonnelManager.Save(myPreparer);
            PersonnelManager.Save(myApprover);

            PurchaseRequest myRequest = new PurchaseRequest
            {
                mDate = myOldDay, mDateRequired = myOldDay, mCanvassId = "", mPurpose = "", mPaymentTerms = "", mBrowseBtnFrom = "", mRsmNumber = "",
                mPurchaseRequestDetailCollection = new PurchaseRequestDetailCollection { new PurchaseRequestDetail { mProductId = myProductId, mQuantity = 2m } }
            };
            PurchaseRequestManager.Save(myRequest);
            PurchaseRequestDetail myRequestLine = Assert.Single(PurchaseRequestDetailManager.GetList(new PurchaseRequestDetailCriteria { mPurchaseRequestId = myRequest.mId }));
            // A purchase request line must show the product's code and name and the name of its
            // unit.
            Assert.Equal(new[] { myCode, "Oil " + myCode, "Drum" }, new[] { myRequestLine.mProductCode, myRequestLine.mProductName, myRequestLine.mUnitName });

            Supplier mySupplier = new Supplier { mCode = myCode, mName = "Supplier " + myCode };
            SupplierManager.Save(mySupplier);
            PurchaseOrder myOrder = new PurchaseOrder { mDate = myOldDay, mDeliveryDate = myOldDay, mShipmentDate = myOldDay, mGoodThruDate = myOldDay, mPurpose = "Stock", mSupplierId = mySupplier.mId };
            PurchaseOrderManager.Save(myOrder);
            Receiving myReceiving = new Receiving
            {
                mPurchaseOrderId = myOrder.mId, mSupplierId = mySupplier.mId, mInvoiceNo = myCode, mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection { new ReceivingDetail { mProductId = myProductId, mQuantity = 2m } }
            };
            ReceivingManager.Save(myReceiving);
            ReceivingDetail myReceivedLine = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myReceiving.mId }));
            // GetItemReceivingDetail must add the number of the receiving's order, the supplier's
            // name and the product's code to the line.
            ReceivingDetail myBrowsedLine = ReceivingDetailManager.GetItemReceivingDetail(myReceivedLine.mId);
            Assert.Equal(new[] { PurchaseOrderManager.GetItem(myOrder.mId).mNumber, "Supplier " + myCode, myCode }, new[] { myBrowsedLine.mPurchaseOrderNo, myBrowsedLine.mSupplierName, myBrowsedLine.mProductCode });

            SalesInvoice myInvoice = new SalesInvoice { mDate = DateTime.Now, mDateReceived = DateTime.Now, mPreparedById = myPreparer.mId, mApprovedById = myApprover.mId };
            Database.ClosingMessages(() => SalesInvoiceManager.Save(myInvoice));
            SalesInvoice myStoredInvoice = SalesInvoiceManager.GetItem(myInvoice.mId);
            // The stored invoice shows the preparer's and approver's names, built from their
            // personnel rows.
            Assert.Equal(new[] { "Ana " + myCode, "Ben " + myCode }, new[] { myStoredInvoice.mPreparedByName, myStoredInvoice.mApprovedByName });
            SalesInvoiceDetail myInvoiceLine = new SalesInvoiceDetail { mSalesinvoiceId = myInvoice.mId, mProductId = myProductId, mQuantity = 1, mUnitPrice = 5m, mRemarks = "" };
            SalesInvoiceDetailManager.Save(myInvoiceLine);
            SalesInvoiceDetail myListedLine = Assert.Single(SalesInvoiceDetailManager.GetList(new SalesInvoiceDetailCriteria { mSalesinvoiceId = myInvoice.mId }));
            // The invoice line shows the product's name and its unit's name, not only their ids.
            Assert.Equal(new[] { "Oil " + myCode, "Drum" }, new[] { myListedLine.mProductName, myListedLine.mUnitName });

            SalesQuotation myQuotation = new SalesQuotation { mExpiryDate = DateTime.Today, mCustomerId = 1, mCurrencyById = 1, mPreparedById = myPreparer.mId };
            Database.ClosingMessages(() => SalesQuotationManager.Save(myQuotation));
            // The quotation shows the preparer's name, and its line the product's name.
            Assert.Equal("Ana " + myCode, SalesQuotationManager.GetItem(myQuotation.mId).mPreparedByName);
            SalesQuotationDetail myQuotationLine = new SalesQuotationDetail { mSalesQuotationId = myQuotation.mId, mProductId = myProductId, mQuantity = 1, mPrice = 5m };
            SalesQuotationDetailManager.Save(myQuotationLine);
            Assert.Equal("Oil " + myCode, Assert.Single(SalesQuotationDetailManager.GetList(new SalesQuotationDetailCriteria { mSalesQuotationId = myQuotation.mId })).mProductName);

            SalesCreditMemo myCredit = new SalesCreditMemo { mDate = DateTime.Now, mNumber = myCode, mPreparedById = myPreparer.mId, mApprovedById = myApprover.mId };
            Database.ClosingMessages(() => SalesCreditMemoManager.Save(myCredit));
            SalesCreditMemo myStoredCredit = SalesCreditMemoManager.GetItem(myCredit.mId);
            // Credit and debit memos build both names the same way as the invoice.
            Assert.Equal(new[] { "Ana " + myCode, "Ben " + myCode }, new[] { myStoredCredit.mPreparedByName, myStoredCredit.mApprovedByName });
            SalesDebitMemo myDebit = new SalesDebitMemo { mDate = DateTime.Now, mNumber = myCode, mPreparedById = myPreparer.mId, mApprovedById = myApprover.mId };
            Database.ClosingMessages(() => SalesDebitMemoManager.Save(myDebit));
            SalesDebitMemo myStoredDebit = SalesDebitMemoManager.GetItem(myDebit.mId);
            Assert.Equal(new[] { "Ana " + myCode, "Ben " + myCode }, new[] { myStoredDebit.mPreparedByName, myStoredDebit.mApprovedByName });

            // Cleanup removes lines before their headers, the receiving before its order, the
            // order before its supplier, and the documents before the people and unit they name.
            SalesInvoiceDetailManager.Delete(myInvoiceLine);
            SalesInvoiceManager.Delete(myInvoice);
            SalesQuotationDetailManager.Delete(myQuotationLine);
            SalesQuotationManager.Delete(myQuotation);
            SalesCreditMemoManager.Delete(myCredit);
            SalesDebitMemoManager.Delete(myDebit);
            PurchaseRequestManager.Delete(myRequest);
            ReceivingManager.Delete(myReceiving);
            PurchaseOrderManager.Delete(myOrder);
            SupplierManager.Delete(mySupplier);
            PersonnelManager.Delete(myPreparer);
            PersonnelManager.Delete(myApprover);
            UnitManager.Delete(myUnit);
        }
    }
}
