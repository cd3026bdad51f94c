using System;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// Searches that take their criteria, counts that agree with their lists, a setting saved twice,
    /// the quotation's customer rule, one-day searches and the names documents show, through the
    /// managers as a screen calls them, against the PostgreSQL database.
    /// </summary>
    public class BusinessJobTestsP
    {
        private static readonly DateTime myOldDay = new DateTime(2001, 2, 3);

        [Fact]
        public void SearchListsKeepWhatTheirCriteriaAskAndCountIt()
        {
            string myKey = Database.NewCode();
            Module myModule = new Module { mModuleId = 4, mTitle = "Machines " + myKey, mItemKey = myKey, mGroupKey = "Maintenance" };
            Module myOther = new Module { mModuleId = 4, mTitle = "Machines", mItemKey = Database.NewCode(), mGroupKey = "Maintenance" };
            ModuleManager.Save(myModule);
            ModuleManager.Save(myOther);
            foreach (ModuleCriteria myCriteria in new[] { new ModuleCriteria { mItemKey = myKey }, new ModuleCriteria { mTitle = "machines " + myKey } })
            {
                Assert.Equal(myModule.mId, Assert.Single(ModuleManager.GetList(myCriteria)).mId);
                Assert.Equal(1, ModuleManager.SelectCountForGetList(myCriteria));
            }

            MaterialRequest myRequest = new MaterialRequest { mNumber = "MR-" + myKey, mDate = myOldDay };
            MaterialRequest myOtherRequest = new MaterialRequest { mNumber = "MR-" + Database.NewCode(), mDate = myOldDay };
            MaterialRequestManager.Save(myRequest);
            MaterialRequestManager.Save(myOtherRequest);
            MaterialRequestCriteria myByNumber = new MaterialRequestCriteria { mNumber = myKey };
            Assert.Equal(myRequest.mId, Assert.Single(MaterialRequestManager.GetList(myByNumber)).mId);
            Assert.Equal(1, MaterialRequestManager.SelectCountForGetList(myByNumber));

            Status myStatus = new Status { mCode = myKey, mName = "Open" };
            Status myOtherStatus = new Status { mCode = Database.NewCode(), mName = "Open" };
            StatusManager.Save(myStatus);
            StatusManager.Save(myOtherStatus);
            StatusCriteria myByCode = new StatusCriteria { mCode = myKey };
            Assert.Equal(myStatus.mId, Assert.Single(StatusManager.GetList(myByCode)).mId);
            Assert.Equal(1, StatusManager.SelectCountForGetList(myByCode));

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

            int myOrderId = new Random(Guid.NewGuid().GetHashCode()).Next(1000000, int.MaxValue);
            PurchaseOrderPrintDetail myPrintout = new PurchaseOrderPrintDetail { mPurchaseOrderId = myOrderId, mDatetimePrinted = myOldDay, mPrintedBy = "Ana", mStatus = "Original" };
            PurchaseOrderPrintDetail myOtherPrintout = new PurchaseOrderPrintDetail { mPurchaseOrderId = myOrderId - 1, mDatetimePrinted = myOldDay, mPrintedBy = "Ben", mStatus = "Original" };
            PurchaseOrderPrintDetailManager.Save(myPrintout);
            PurchaseOrderPrintDetailManager.Save(myOtherPrintout);
            PurchaseOrderPrintDetailCriteria myOrderPrintouts = new PurchaseOrderPrintDetailCriteria { mPurchaseOrderId = myOrderId };
            Assert.Equal("Ana", Assert.Single(PurchaseOrderPrintDetailManager.GetList(myOrderPrintouts)).mPrintedBy);
            Assert.Equal(1, PurchaseOrderPrintDetailManager.SelectCountForGetList(myOrderPrintouts));

            // A new memo's save writes a notification through NotificationLogsDB.SaveNotif, so the
            // memos are put in directly; their lines are saved through their managers.
            int myCreditId = (int)Database.Scalar("INSERT INTO sales_credit_memo (date, number) VALUES (localtimestamp, @p0) RETURNING id", Database.NewCode());
            int myOtherCreditId = (int)Database.Scalar("INSERT INTO sales_credit_memo (date, number) VALUES (localtimestamp, @p0) RETURNING id", Database.NewCode());
            SalesCreditMemoDetail myCreditLine = new SalesCreditMemoDetail { mSalesCreditMemoId = myCreditId, mQuantity = 1, mAmount = 10 };
            SalesCreditMemoDetail myOtherCreditLine = new SalesCreditMemoDetail { mSalesCreditMemoId = myOtherCreditId, mQuantity = 1, mAmount = 20 };
            SalesCreditMemoDetailManager.Save(myCreditLine);
            SalesCreditMemoDetailManager.Save(myOtherCreditLine);
            SalesCreditMemoDetailCriteria myCreditLines = new SalesCreditMemoDetailCriteria { mSalesCreditMemoId = myCreditId };
            Assert.Equal(10m, Assert.Single(SalesCreditMemoDetailManager.GetList(myCreditLines)).mAmount);
            Assert.Equal(1, SalesCreditMemoDetailManager.SelectCountForGetList(myCreditLines));

            int myDebitId = (int)Database.Scalar("INSERT INTO sales_debit_memo (date, number) VALUES (localtimestamp, @p0) RETURNING id", Database.NewCode());
            int myOtherDebitId = (int)Database.Scalar("INSERT INTO sales_debit_memo (date, number) VALUES (localtimestamp, @p0) RETURNING id", Database.NewCode());
            SalesDebitMemoDetail myDebitLine = new SalesDebitMemoDetail { mSalesDebitMemoId = myDebitId, mQuantity = 1, mAmount = 30 };
            SalesDebitMemoDetail myOtherDebitLine = new SalesDebitMemoDetail { mSalesDebitMemoId = myOtherDebitId, mQuantity = 1, mAmount = 40 };
            SalesDebitMemoDetailManager.Save(myDebitLine);
            SalesDebitMemoDetailManager.Save(myOtherDebitLine);
            SalesDebitMemoDetailCriteria myDebitLines = new SalesDebitMemoDetailCriteria { mSalesDebitMemoId = myDebitId };
            Assert.Equal(30m, Assert.Single(SalesDebitMemoDetailManager.GetList(myDebitLines)).mAmount);
            Assert.Equal(1, SalesDebitMemoDetailManager.SelectCountForGetList(myDebitLines));

            MaterialRequestDetailManager.Delete(myLine);
            MaterialRequestDetailManager.Delete(myOtherLine);
            MaterialRequestManager.Delete(myRequest);
            MaterialRequestManager.Delete(myOtherRequest);
            PurchaseOrderPrintDetailManager.Delete(myPrintout);
            PurchaseOrderPrintDetailManager.Delete(myOtherPrintout);
            SalesCreditMemoDetailManager.Delete(myCreditLine);
            SalesCreditMemoDetailManager.Delete(myOtherCreditLine);
            SalesCreditMemoManager.Delete(new SalesCreditMemo { mId = myCreditId });
            SalesCreditMemoManager.Delete(new SalesCreditMemo { mId = myOtherCreditId });
            SalesDebitMemoDetailManager.Delete(myDebitLine);
            SalesDebitMemoDetailManager.Delete(myOtherDebitLine);
            SalesDebitMemoManager.Delete(new SalesDebitMemo { mId = myDebitId });
            SalesDebitMemoManager.Delete(new SalesDebitMemo { mId = myOtherDebitId });
        }

        [Fact]
        public void CountsAgreeWithTheirListsUnderTheirDates()
        {
            string myCode = Database.NewCode();
            ServiceCompletion myCompletion = new ServiceCompletion { mDate = DateTime.Today, mDateStarted = DateTime.Today, mDateFinished = DateTime.Today, mRemarks = "" };
            ServiceCompletion myOldCompletion = new ServiceCompletion { mDate = myOldDay, mDateStarted = myOldDay, mDateFinished = myOldDay, mRemarks = "" };
            ServiceCompletionManager.Save(myCompletion);
            ServiceCompletionManager.Save(myOldCompletion);
            ServiceCompletionCriteria myCompletionsToday = new ServiceCompletionCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            ServiceCompletionCollection myCompletions = ServiceCompletionManager.GetList(myCompletionsToday);
            Assert.Contains(myCompletions, c => c.mId == myCompletion.mId);
            Assert.Equal(myCompletions.Count, ServiceCompletionManager.SelectCountForGetList(myCompletionsToday));

            ReopenedServiceRequest myRequest = new ReopenedServiceRequest { mDate = DateTime.Today, mDateStarted = DateTime.Today, mDateFinished = DateTime.Today, mProblemDescription = "", mRemarks = "", mJobCompletionDetails = "" };
            ReopenedServiceRequest myOldRequest = new ReopenedServiceRequest { mDate = myOldDay, mDateStarted = myOldDay, mDateFinished = myOldDay, mProblemDescription = "", mRemarks = "", mJobCompletionDetails = "" };
            ReopenedServiceRequestManager.Save(myRequest);
            ReopenedServiceRequestManager.Save(myOldRequest);
            ReopenedServiceRequestCriteria myRequestsToday = new ReopenedServiceRequestCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            ReopenedServiceRequestCollection myRequests = ReopenedServiceRequestManager.GetList(myRequestsToday);
            Assert.Contains(myRequests, r => r.mId == myRequest.mId);
            Assert.Equal(myRequests.Count, ReopenedServiceRequestManager.SelectCountForGetList(myRequestsToday));

            // A new return's or report's save writes a notification through
            // NotificationLogsDB.SaveNotif, so they are put in directly, one today and one long ago.
            const string myReturnSql = "INSERT INTO return_to_supplier (date, number, purchase_order_no, supplier_id, pull_out_date) VALUES (@p1::timestamp, @p0, @p0, 3, localtimestamp) RETURNING id";
            int myReturnId = (int)Database.Scalar(myReturnSql, myCode, DateTime.Now.ToString("s"));
            int myOldReturnId = (int)Database.Scalar(myReturnSql, myCode, myOldDay.ToString("s"));
            ReturnToSupplierCriteria myReturnsToday = new ReturnToSupplierCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            ReturnToSupplierCollection myReturns = ReturnToSupplierManager.GetList(myReturnsToday);
            Assert.Contains(myReturns, r => r.mId == myReturnId);
            Assert.Equal(myReturns.Count, ReturnToSupplierManager.SelectCountForGetList(myReturnsToday));

            const string myReportSql = "INSERT INTO non_confirming_materials (number, date, receiving_no) VALUES (@p0, @p1::timestamp, 'RR-9') RETURNING id";
            int myReportId = (int)Database.Scalar(myReportSql, myCode, DateTime.Now.ToString("s"));
            int myOldReportId = (int)Database.Scalar(myReportSql, myCode, myOldDay.ToString("s"));
            NonConfirmingMaterialsCriteria myReportsToday = new NonConfirmingMaterialsCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            NonConfirmingMaterialsCollection myReports = NonConfirmingMaterialsManager.GetList(myReportsToday);
            Assert.Contains(myReports, r => r.mId == myReportId);
            Assert.Equal(myReports.Count, NonConfirmingMaterialsManager.SelectCountForGetList(myReportsToday));

            ServiceCompletionManager.Delete(myCompletion);
            ServiceCompletionManager.Delete(myOldCompletion);
            ReopenedServiceRequestManager.Delete(myRequest);
            ReopenedServiceRequestManager.Delete(myOldRequest);
            ReturnToSupplierManager.Delete(new ReturnToSupplier { mId = myReturnId });
            ReturnToSupplierManager.Delete(new ReturnToSupplier { mId = myOldReturnId });
            NonConfirmingMaterialsManager.Delete(new NonConfirmingMaterials { mId = myReportId });
            NonConfirmingMaterialsManager.Delete(new NonConfirmingMaterials { mId = myOldReportId });
        }

        [Fact]
        public void CountsAgreeWithTheirListsUnderTheirFlags()
        {
            string myCode = Database.NewCode();

            // A posted document's save writes a notification through NotificationLogsDB.SaveNotif,
            // so the posted ones (and the sales documents) are put in directly.
            int myPostedCompletionId = (int)Database.Scalar("INSERT INTO service_completion (date, number, post) VALUES (localtimestamp, @p0, true) RETURNING id", myCode);
            ServiceCompletion myOpenCompletion = new ServiceCompletion { mDate = DateTime.Today, mDateStarted = DateTime.Today, mDateFinished = DateTime.Today, mRemarks = "" };
            ServiceCompletionManager.Save(myOpenCompletion);
            ServiceCompletionCriteria myForRsr = new ServiceCompletionCriteria { mForRsr = true, mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            ServiceCompletionCollection myCompletions = ServiceCompletionManager.GetList(myForRsr);
            Assert.Contains(myCompletions, c => c.mId == myPostedCompletionId);
            Assert.DoesNotContain(myCompletions, c => c.mId == myOpenCompletion.mId);
            Assert.Equal(myCompletions.Count, ServiceCompletionManager.SelectCountForGetList(myForRsr));

            int myPostedReceivingId = (int)Database.Scalar("INSERT INTO syba_receiving (number, post) VALUES (@p0, true) RETURNING id", myCode);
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
            Assert.Contains(myReceivings, r => r.mId == myPostedReceivingId);
            Assert.DoesNotContain(myReceivings, r => r.mId == myReceiving.mId);
            Assert.Equal(myReceivings.Count, ReceivingManager.SelectCountForGetList(myForDm));

            ReceivingDetailCriteria myOrderLine = new ReceivingDetailCriteria { mReceivingId = myReceiving.mId, mPurchaseOrderDetailId = 72 };
            Assert.Equal("Dye", Assert.Single(ReceivingDetailManager.GetList(myOrderLine)).mProductName);
            Assert.Equal(1, ReceivingDetailManager.SelectCountForGetList(myOrderLine));

            ReceivingDetail myResin = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myReceiving.mId, mPurchaseOrderDetailId = 71 }));
            ReceiptsMaterialBarcode myAssigned = new ReceiptsMaterialBarcode { mReceivingDetailId = myResin.mId, mNumber = myCode, mPackNo = 1, mQuantity = 10, mPackaging = 1, mGenerateCode = "GC-" + myCode, mSerialNo = "" };
            ReceiptsMaterialBarcode myUnassigned = new ReceiptsMaterialBarcode { mReceivingDetailId = myResin.mId, mNumber = myCode, mPackNo = 2, mQuantity = 10, mPackaging = 1, mGenerateCode = "", mSerialNo = "" };
            ReceiptsMaterialBarcodeManager.Save(myAssigned);
            ReceiptsMaterialBarcodeManager.Save(myUnassigned);
            ReceiptsMaterialBarcodeCriteria myIsAssigned = new ReceiptsMaterialBarcodeCriteria { mIsBarcoded = true };
            ReceiptsMaterialBarcodeCollection myBarcodes = ReceiptsMaterialBarcodeManager.GetList(myIsAssigned);
            Assert.Contains(myBarcodes, b => b.mId == myAssigned.mId);
            Assert.DoesNotContain(myBarcodes, b => b.mId == myUnassigned.mId);
            Assert.Equal(myBarcodes.Count, ReceiptsMaterialBarcodeManager.SelectCountForGetList(myIsAssigned));

            const string myStatementSql = "INSERT INTO sales_billing_statement (date, number, post) VALUES (localtimestamp, @p0, @p1::boolean) RETURNING id";
            int myPostedStatementId = (int)Database.Scalar(myStatementSql, myCode, "true");
            int myOpenStatementId = (int)Database.Scalar(myStatementSql, myCode, "false");
            SalesBillingStatementCriteria myForSi = new SalesBillingStatementCriteria { mForSi = true, mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            SalesBillingStatementCollection myStatements = SalesBillingStatementManager.GetList(myForSi);
            Assert.Contains(myStatements, s => s.mId == myPostedStatementId);
            Assert.DoesNotContain(myStatements, s => s.mId == myOpenStatementId);
            Assert.Equal(myStatements.Count, SalesBillingStatementManager.SelectCountForGetList(myForSi));

            const string myInvoiceSql = "INSERT INTO sales_invoice (date, date_received, number, post) VALUES (localtimestamp, localtimestamp, @p0, @p1::boolean) RETURNING id";
            int myPostedInvoiceId = (int)Database.Scalar(myInvoiceSql, myCode, "true");
            int myOpenInvoiceId = (int)Database.Scalar(myInvoiceSql, myCode, "false");
            foreach (SalesInvoiceCriteria myBrowse in new[] { new SalesInvoiceCriteria { mForSic = true }, new SalesInvoiceCriteria { mForDm = true }, new SalesInvoiceCriteria { mForCm = true } })
            {
                SalesInvoiceCollection myInvoices = SalesInvoiceManager.GetList(myBrowse);
                Assert.Contains(myInvoices, i => i.mId == myPostedInvoiceId);
                Assert.DoesNotContain(myInvoices, i => i.mId == myOpenInvoiceId);
                Assert.Equal(myInvoices.Count, SalesInvoiceManager.SelectCountForGetList(myBrowse));
            }

            Issuance myPostedIssuance = new Issuance { mIssuanceType = "Production", mRemarks = "", mPost = true };
            Issuance myOpenIssuance = new Issuance { mIssuanceType = "Production", mRemarks = "" };
            IssuanceManager.Save(myPostedIssuance);
            IssuanceManager.Save(myOpenIssuance);
            IssuanceCriteria myPostedOne = new IssuanceCriteria { mId = myPostedIssuance.mId, mForIs = true };
            Assert.Equal(myPostedIssuance.mId, Assert.Single(IssuanceManager.GetList(myPostedOne)).mId);
            Assert.Equal(1, IssuanceManager.SelectCountForGetList(myPostedOne));
            IssuanceCriteria myOpenOne = new IssuanceCriteria { mId = myOpenIssuance.mId, mForIs = true };
            Assert.Empty(IssuanceManager.GetList(myOpenOne));
            Assert.Equal(0, IssuanceManager.SelectCountForGetList(myOpenOne));

            ServiceCompletionManager.Delete(new ServiceCompletion { mId = myPostedCompletionId });
            ServiceCompletionManager.Delete(myOpenCompletion);
            ReceiptsMaterialBarcodeManager.Delete(myAssigned);
            ReceiptsMaterialBarcodeManager.Delete(myUnassigned);
            ReceivingManager.Delete(myReceiving);
            ReceivingManager.Delete(new Receiving { mId = myPostedReceivingId });
            SalesBillingStatementManager.Delete(new SalesBillingStatement { mId = myPostedStatementId });
            SalesBillingStatementManager.Delete(new SalesBillingStatement { mId = myOpenStatementId });
            SalesInvoiceManager.Delete(new SalesInvoice { mId = myPostedInvoiceId });
            SalesInvoiceManager.Delete(new SalesInvoice { mId = myOpenInvoiceId });
            IssuanceManager.Delete(myPostedIssuance);
            IssuanceManager.Delete(myOpenIssuance);
        }

        [Fact]
        public void SystemConfigurationSavedTwiceIsOneRowAndAudited()
        {
            string myField = Database.NewCode();
            SystemConfiguration mySetting = new SystemConfiguration { mMetaField = myField, mMetaValue = "10", mIsUsed = true, mUserId = 11 };
            int myId = SystemConfigurationManager.Save(mySetting);
            mySetting.mMetaValue = "12";
            Assert.Equal(myId, SystemConfigurationManager.Save(mySetting));

            Assert.Equal("12", Assert.Single(SystemConfigurationManager.GetList(new SystemConfigurationCriteria()), s => s.mMetaField == myField).mMetaValue);
            int myTable = (int)Audit.enumAuditableTable.SystemConfiguration;
            Assert.Equal(1, Database.Scalar("SELECT count(*)::int FROM audit WHERE table_id = @p0 AND row_id = @p1 AND action_id = 1 AND user_id = 11", myTable, myId));
            Assert.Equal("mMetaValue:10>12", Database.Scalar(
                "SELECT field_name || ':' || old_value || '>' || new_value FROM audit WHERE table_id = @p0 AND row_id = @p1 AND action_id = 2",
                myTable, myId));

            Assert.Equal(myId, SystemConfigurationManager.Delete(mySetting));
            Assert.Null(SystemConfigurationManager.GetItem(myId));
        }

        [Fact]
        public void QuotationWithoutACustomerIsRefused()
        {
            SalesQuotation myQuotation = new SalesQuotation { mDate = DateTime.Today, mExpiryDate = DateTime.Today, mNumber = Database.NewCode(), mCurrencyById = 1 };

            Exception myRefusal = null;
            Assert.Equal(0, Database.ClosingMessages(() => myRefusal = Record.Exception(() => SalesQuotationManager.Save(myQuotation))));
            Assert.IsType<InvalidSaveOperationException>(myRefusal);
            Assert.Equal("Please select customer", myQuotation.GetValidationMessage());
            myQuotation.mCustomerId = 1;
            Assert.True(myQuotation.Validate());
        }

        [Fact]
        public void OneDaySearchFindsThatDaysDocument()
        {
            string myCode = Database.NewCode();
            DateTime myDay = new DateTime(2090, 1, 1).AddDays(new Random(Guid.NewGuid().GetHashCode()).Next(3000));
            DateTime myAfternoon = myDay.AddHours(15.5);
            string myAt = myAfternoon.ToString("s");

            // Saving a new one of these writes a notification through NotificationLogsDB.SaveNotif,
            // so they are put in directly, dated that afternoon.
            int myInvoiceId = (int)Database.Scalar("INSERT INTO sales_invoice (date, date_received, number) VALUES (@p1::timestamp, @p1::timestamp, @p0) RETURNING id", myCode, myAt);
            Assert.Single(SalesInvoiceManager.GetList(new SalesInvoiceCriteria { mStartDate = myDay, mEndDate = myDay }), i => i.mId == myInvoiceId);
            int mySalesQuotationId = (int)Database.Scalar("INSERT INTO sales_quotation (date, expiry_date, number, customer_id, currency_by_id) VALUES (@p1::timestamp, @p1::timestamp, @p0, 1, 1) RETURNING id", myCode, myAt);
            Assert.Single(SalesQuotationManager.GetList(new SalesQuotationCriteria { mStartDate = myDay, mEndDate = myDay }), q => q.mId == mySalesQuotationId);
            int myCreditId = (int)Database.Scalar("INSERT INTO sales_credit_memo (date, number) VALUES (@p1::timestamp, @p0) RETURNING id", myCode, myAt);
            Assert.Single(SalesCreditMemoManager.GetList(new SalesCreditMemoCriteria { mStartDate = myDay, mEndDate = myDay }), m => m.mId == myCreditId);
            int myDebitId = (int)Database.Scalar("INSERT INTO sales_debit_memo (date, number) VALUES (@p1::timestamp, @p0) RETURNING id", myCode, myAt);
            Assert.Single(SalesDebitMemoManager.GetList(new SalesDebitMemoCriteria { mStartDate = myDay, mEndDate = myDay }), m => m.mId == myDebitId);
            int myReturnId = (int)Database.Scalar("INSERT INTO return_to_supplier (date, number, purchase_order_no, supplier_id, pull_out_date) VALUES (@p1::timestamp, @p0, @p0, 3, @p1::timestamp) RETURNING id", myCode, myAt);
            Assert.Single(ReturnToSupplierManager.GetList(new ReturnToSupplierCriteria { mStartDate = myDay, mEndDate = myDay }), r => r.mId == myReturnId);
            int myOrderId = (int)Database.Scalar("INSERT INTO customer_po (date, number) VALUES (@p1::timestamp, @p0) RETURNING id", myCode, myAt);
            Assert.Single(CustomerPOManager.GetList(new CustomerPOCriteria { mStartDate = myDay, mEndDate = myDay }), o => o.mId == myOrderId);
            int myDeliveryId = (int)Database.Scalar("INSERT INTO delivery_receipts (date, number) VALUES (@p1::timestamp, @p0) RETURNING id", myCode, myAt);
            Assert.Single(DeliveryReceiptsManager.GetList(new DeliveryReceiptsCriteria { mStartDate = myDay, mEndDate = myDay }), r => r.mId == myDeliveryId);
            int myCollectionId = (int)Database.Scalar("INSERT INTO collection_receipts (date, number) VALUES (@p1::timestamp, @p0) RETURNING id", myCode, myAt);
            Assert.Single(CollectionReceiptsManager.GetList(new CollectionReceiptsCriteria { mStartDate = myDay, mEndDate = myDay }), r => r.mId == myCollectionId);

            ExchangeRate myRate = new ExchangeRate { mDate = myAfternoon, mCurrencyFromId = 1, mCurrencyToId = 2, mAmount = 1m, mValueFrom = 1m, mValueTo = 56m, mConvertedValue = 56m, mRemarks = "" };
            ExchangeRateManager.Save(myRate);
            Assert.Single(ExchangeRateManager.GetList(new ExchangeRateCriteria { mStartDate = myDay, mEndDate = myDay }), r => r.mId == myRate.mId);
            Canvass myCanvass = new Canvass { mDatePrepared = myAfternoon, mDateNeeded = myAfternoon, mStatus = "For Canvassing", mRemarks = "" };
            CanvassManager.Save(myCanvass);
            Assert.Single(CanvassManager.GetList(new CanvassCriteria { mStartDatePrepared = myDay, mEndDatePrepared = myDay }), c => c.mId == myCanvass.mId);
            Assert.Single(CanvassManager.GetList(new CanvassCriteria { mStartDateNeeded = myDay, mEndDateNeeded = myDay }), c => c.mId == myCanvass.mId);
            ReopenedServiceRequest myRequest = new ReopenedServiceRequest { mDate = myAfternoon, mDateStarted = myDay, mDateFinished = myDay, mProblemDescription = "", mRemarks = "", mJobCompletionDetails = "" };
            ReopenedServiceRequestManager.Save(myRequest);
            Assert.Single(ReopenedServiceRequestManager.GetList(new ReopenedServiceRequestCriteria { mStartDate = myDay, mEndDate = myDay }), r => r.mId == myRequest.mId);
            ReplacementFromSupplier myReplacement = new ReplacementFromSupplier { mDate = myAfternoon, mReturnToSupplierId = myReturnId, mRemarks = "" };
            ReplacementFromSupplierManager.Save(myReplacement);
            Assert.Single(ReplacementFromSupplierManager.GetList(new ReplacementFromSupplierCriteria { mStartDate = myDay, mEndDate = myDay }), r => r.mId == myReplacement.mId);

            // A return to warehouse and a supplier quotation are dated when they are saved: today.
            ReturnToWarehouse myReturnToWarehouse = new ReturnToWarehouse { mIssuanceId = 5, mRemarks = "" };
            ReturnToWarehouseManager.Save(myReturnToWarehouse);
            Assert.Single(ReturnToWarehouseManager.GetList(new ReturnToWarehouseCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today }), r => r.mId == myReturnToWarehouse.mId);
            Quotation myQuotation = new Quotation { mProductId = 5, mPreparedById = 1, mCheckedById = 2, mApprovedById = 3 };
            QuotationManager.Save(myQuotation);
            Assert.Single(QuotationManager.GetList(new QuotationCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today }), q => q.mId == myQuotation.mId);

            SalesInvoiceManager.Delete(new SalesInvoice { mId = myInvoiceId });
            SalesQuotationManager.Delete(new SalesQuotation { mId = mySalesQuotationId });
            SalesCreditMemoManager.Delete(new SalesCreditMemo { mId = myCreditId });
            SalesDebitMemoManager.Delete(new SalesDebitMemo { mId = myDebitId });
            ReplacementFromSupplierManager.Delete(myReplacement);
            ReturnToSupplierManager.Delete(new ReturnToSupplier { mId = myReturnId });
            CustomerPOManager.Delete(new CustomerPO { mId = myOrderId });
            DeliveryReceiptsManager.Delete(new DeliveryReceipts { mId = myDeliveryId });
            CollectionReceiptsManager.Delete(new CollectionReceipts { mId = myCollectionId });
            ExchangeRateManager.Delete(myRate);
            CanvassManager.Delete(myCanvass);
            ReopenedServiceRequestManager.Delete(myRequest);
            ReturnToWarehouseManager.Delete(myReturnToWarehouse);
            QuotationManager.Delete(myQuotation);
        }

        [Fact]
        public void PurchaseOrderIsMarkedReprinted()
        {
            PurchaseOrder myOrder = new PurchaseOrder { mDate = myOldDay, mDeliveryDate = myOldDay, mShipmentDate = myOldDay, mGoodThruDate = myOldDay, mPurpose = "Stock" };
            int myId = PurchaseOrderManager.Save(myOrder);
            Assert.False(PurchaseOrderManager.GetItem(myId).mIsReprinted);

            Assert.Equal(myId, PurchaseOrderManager.PrintUpdate(myOrder));
            Assert.True(PurchaseOrderManager.GetItem(myId).mIsReprinted);
            PurchaseOrderManager.Delete(myOrder);
        }

        [Fact]
        public void ReservationKeepsWhoReservedItWhenAndWhy()
        {
            Receiving myReceiving = new Receiving
            {
                mInvoiceNo = Database.NewCode(), mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection { new ReceivingDetail { mProductId = 3, mProductName = "Bearing", mQuantity = 10m, mUnitName = "pc" } }
            };
            ReceivingManager.Save(myReceiving);
            ReceivingDetail myLine = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myReceiving.mId }));
            IssuanceReservation myReservation = new IssuanceReservation
            {
                mReceivingDetailId = myLine.mId, mJobOrderId = 3, mQuantity = 4, mRemarks = "for JO",
                mReservedBy = "clerk", mReservationDate = new DateTime(2030, 5, 6, 10, 30, 0), mReservationRemarks = "hold for line 2"
            };
            int myId = IssuanceReservationManager.Save(myReservation);

            foreach (IssuanceReservation myFound in new[] { IssuanceReservationManager.GetItem(myId), IssuanceReservationManager.GetItemDetail(myId) })
            {
                Assert.Equal("clerk", myFound.mReservedBy);
                Assert.Equal(new DateTime(2030, 5, 6, 10, 30, 0), myFound.mReservationDate);
                Assert.Equal("hold for line 2", myFound.mReservationRemarks);
            }
            IssuanceReservationManager.Delete(myReservation);
            ReceivingManager.Delete(myReceiving);
        }

        [Fact]
        public void LinesAndSalesHeadersShowTheirNames()
        {
            string myCode = Database.NewCode();
            Unit myUnit = new Unit { mCode = myCode, mName = "Drum" };
            UnitManager.Save(myUnit);
            // Products are written by nothing the program calls (ProductDB has no manager).
            int myProductId = (int)Database.Scalar("INSERT INTO syba_product (code, name, unit_id) VALUES (@p0, @p1, @p2) RETURNING id", myCode, "Oil " + myCode, myUnit.mId);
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
            Assert.Equal(new[] { myCode, "Oil " + myCode, "Drum" }, new[] { myRequestLine.mProductCode, myRequestLine.mProductName, myRequestLine.mUnitName });

            // A new sales document's save writes a notification through NotificationLogsDB.SaveNotif,
            // so the headers are put in directly; their lines are saved through their managers.
            int myInvoiceId = (int)Database.Scalar("INSERT INTO sales_invoice (date, date_received, number, prepared_by_id, approved_by_id) VALUES (localtimestamp, localtimestamp, @p0, @p1, @p2) RETURNING id", myCode, myPreparer.mId, myApprover.mId);
            SalesInvoice myInvoice = SalesInvoiceManager.GetItem(myInvoiceId);
            Assert.Equal(new[] { "Ana " + myCode, "Ben " + myCode }, new[] { myInvoice.mPreparedByName, myInvoice.mApprovedByName });
            SalesInvoiceDetail myInvoiceLine = new SalesInvoiceDetail { mSalesinvoiceId = myInvoiceId, mProductId = myProductId, mQuantity = 1, mUnitPrice = 5m, mRemarks = "" };
            SalesInvoiceDetailManager.Save(myInvoiceLine);
            SalesInvoiceDetail myListedLine = Assert.Single(SalesInvoiceDetailManager.GetList(new SalesInvoiceDetailCriteria { mSalesinvoiceId = myInvoiceId }));
            Assert.Equal(new[] { "Oil " + myCode, "Drum" }, new[] { myListedLine.mProductName, myListedLine.mUnitName });

            int myQuotationId = (int)Database.Scalar("INSERT INTO sales_quotation (date, expiry_date, number, customer_id, currency_by_id, prepared_by_id) VALUES (localtimestamp, localtimestamp, @p0, 1, 1, @p1) RETURNING id", myCode, myPreparer.mId);
            Assert.Equal("Ana " + myCode, SalesQuotationManager.GetItem(myQuotationId).mPreparedByName);
            SalesQuotationDetail myQuotationLine = new SalesQuotationDetail { mSalesQuotationId = myQuotationId, mProductId = myProductId, mQuantity = 1, mPrice = 5m };
            SalesQuotationDetailManager.Save(myQuotationLine);
            Assert.Equal("Oil " + myCode, Assert.Single(SalesQuotationDetailManager.GetList(new SalesQuotationDetailCriteria { mSalesQuotationId = myQuotationId })).mProductName);

            int myCreditId = (int)Database.Scalar("INSERT INTO sales_credit_memo (date, number, prepared_by_id, approved_by_id) VALUES (localtimestamp, @p0, @p1, @p2) RETURNING id", myCode, myPreparer.mId, myApprover.mId);
            SalesCreditMemo myCredit = SalesCreditMemoManager.GetItem(myCreditId);
            Assert.Equal(new[] { "Ana " + myCode, "Ben " + myCode }, new[] { myCredit.mPreparedByName, myCredit.mApprovedByName });
            int myDebitId = (int)Database.Scalar("INSERT INTO sales_debit_memo (date, number, prepared_by_id, approved_by_id) VALUES (localtimestamp, @p0, @p1, @p2) RETURNING id", myCode, myPreparer.mId, myApprover.mId);
            SalesDebitMemo myDebit = SalesDebitMemoManager.GetItem(myDebitId);
            Assert.Equal(new[] { "Ana " + myCode, "Ben " + myCode }, new[] { myDebit.mPreparedByName, myDebit.mApprovedByName });

            SalesInvoiceDetailManager.Delete(myInvoiceLine);
            SalesInvoiceManager.Delete(myInvoice);
            SalesQuotationDetailManager.Delete(myQuotationLine);
            SalesQuotationManager.Delete(new SalesQuotation { mId = myQuotationId });
            SalesCreditMemoManager.Delete(myCredit);
            SalesDebitMemoManager.Delete(myDebit);
            PurchaseRequestManager.Delete(myRequest);
            PersonnelManager.Delete(myPreparer);
            PersonnelManager.Delete(myApprover);
            UnitManager.Delete(myUnit);
        }
    }
}
