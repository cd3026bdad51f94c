/*
 * Tests data-layer calls that the managers do not wrap: ProductDB, the ReceiptsDB inventory and
 * receipt reports, the receiving browses and viewers, the purchase request chain's histories, and
 * the barcode remaining quantity. Each test builds its own rows through the managers, keyed by a
 * fresh code from Database.NewCode, and picks them out of the shared report results by id, code or
 * number. Most expected figures are worked out from the quantities and costs the test saved. The
 * helper sets up a single product with beginning stock, one receipt and one issuance, and two
 * tests share it.
 */
using System;
using System.Globalization;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The data layer's calls that no manager wraps: products through ProductDB, the inventory and
    /// receipts reports, the receiving browse and viewers, the purchase request chain's browse and
    /// histories, and the remaining quantity of a barcoded item; called as their screens call
    /// them, against the PostgreSQL database.
    /// </summary>
    public class UnwrappedDataLayerJobTests
    {
        /// <summary>
        /// A product of a new unit (beginning 10 at 2.00, reorder level 20) in a category that is
        /// not inventoriable, received 5 at 3.00 on a new report of a new supplier, and 4 of that
        /// line issued to a new department, which asked for 6 in a material request.
        /// </summary>
        private static Product NewReceivedAndIssuedProduct(out int myLineId, out string myRrNumber, out Department myDepartment)
        {
            // One fresh code is used for the unit, category, product, supplier, invoice,
            // department and material request, so each test's rows can be found in reports that
            // hold everyone's data.
            string myCode = Database.NewCode();
            Unit myUnit = new Unit { mCode = myCode, mName = "box " + myCode };
            UnitManager.Save(myUnit);
            InventoryCategory myCategory = new InventoryCategory { mCode = myCode, mName = "Supplies", mIsInventoriable = false };
            InventoryCategoryManager.Save(myCategory);
            Product myProduct = new Product
            {
                mCode = myCode, mName = "Glue " + myCode, mUnitId = myUnit.mId, mInventoryTypeId = myCategory.mId,
                mItemType = "Inventory", mBeginningQty = 10m, mUnitCost = 2m, mReorderLevel = 20m, mRemarks = "", mShortName = ""
            };
            // ProductDB.Save returns the new id, and the id is written back onto the product so
            // that the lines below can refer to it.
            myProduct.mId = ProductDB.Save(myProduct);

            Supplier mySupplier = new Supplier { mCode = myCode, mName = "Supplier " + myCode, mTin = "" };
            SupplierManager.Save(mySupplier);
            Receiving myReceiving = new Receiving
            {
                mSupplierId = mySupplier.mId, mInvoiceNo = myCode, mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection
                {
                    new ReceivingDetail { mProductId = myProduct.mId, mQuantity = 5m, mPrice = 3m, mDescription = "" }
                }
            };
            // The receiving's number and its one line id are read back. The number identifies the
            // receipt in the receiving report, and the line id ties the issuance and the
            // inspection to that receipt.
            int myReceivingId = ReceivingManager.Save(myReceiving);
            myRrNumber = ReceivingManager.GetItem(myReceivingId).mNumber;
            myLineId = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myReceivingId })).mId;

            myDepartment = new Department { mCode = myCode, mName = "Plant " + myCode };
            DepartmentManager.Save(myDepartment);
            // The material request asks for 6 while only 4 are issued. The issuance report later
            // shows 6 requested and 2 still ongoing (6 − 4).
            int myRequestId = MaterialRequestManager.Save(new MaterialRequest { mNumber = myCode, mDate = DateTime.Today, mDepartmentId = myDepartment.mId, mPriorityLevel = "High" });
            MaterialRequestDetailManager.Save(new MaterialRequestDetail { mMaterialRequestId = myRequestId, mProductId = myProduct.mId, mQuantity = 6m, mRemarks = "" });
            // The issuance names the receiving line through mReceivingDetailId, so that line's
            // remaining stock drops from 5 to 1.
            IssuanceManager.Save(new Issuance
            {
                mDepartmentId = myDepartment.mId, mIssuanceType = "Production", mRemarks = "",
                mIssuanceDetailCollection = new IssuanceDetailCollection
                {
                    new IssuanceDetail { mProductId = myProduct.mId, mReceivingDetailId = myLineId, mQuantity = 4m, mJoMachine = "Press" }
                }
            });
            return myProduct;
        }

        [Fact]
        public void ProductIsSavedFoundSearchedStagedAndDeleted()
        {
            string myCode = Database.NewCode();
            Unit myUnit = new Unit { mCode = myCode, mName = "pack " + myCode };
            UnitManager.Save(myUnit);
            Product myProduct = new Product
            {
                mCode = myCode, mName = "Tape " + myCode, mUnitId = myUnit.mId, mItemType = "Non-Inventory",
                mBeginningQty = 7m, mUnitPrice = 4.5m, mRemarks = "", mShortName = "TP"
            };
            // Saving with no id inserts the product and returns its id. GetItem then joins in the
            // unit's name, shows on hand equal to the beginning 7, and gives the status For
            // Approval with today's date.
            int myId = ProductDB.Save(myProduct);
            Product myStored = ProductDB.GetItem(myId);
            Assert.Equal("pack " + myCode, myStored.mUnitName);
            Assert.Equal(7, myStored.mOnhandQty);
            Assert.Equal("For Approval", myStored.mStatus);
            Assert.Equal(DateTime.Today, myStored.mDate.Date);

            myProduct.mId = myId;
            myProduct.mName = "Duct tape " + myCode;
            // Saving again with mId set updates the same row and returns the same id.
            Assert.Equal(myId, ProductDB.Save(myProduct));
            Assert.Equal("Duct tape " + myCode, Assert.Single(ProductDB.GetList(new ProductCriteria { mId = myId })).mName);
            // The item type filter "non-inventory" matches the stored "Non-Inventory", so the
            // comparison does not depend on case. The Inventory filter leaves the product out.
            Assert.Contains(ProductDB.GetList(new ProductCriteria { mFilterByItemType = "non-inventory" }), p => p.mId == myId);
            Assert.DoesNotContain(ProductDB.GetList(new ProductCriteria { mFilterByItemType = "Inventory" }), p => p.mId == myId);
            // The count narrowed to this id and to today's prepared dates is exactly 1. With an
            // empty criteria, the count must equal the length of the full list.
            Assert.Equal(1, ProductDB.SelectCountForGetList(new ProductCriteria { mId = myId, mStartDatePrepared = DateTime.Today, mEndDatePrepared = DateTime.Today }));
            Assert.Equal(ProductDB.GetList(new ProductCriteria()).Count, ProductDB.SelectCountForGetList(new ProductCriteria()));
            Assert.Equal(7, Assert.Single(ProductDB.GetListSearchMaterials(new ProductCriteria()), p => p.mId == myId).mOnhandQty);

            // An imported row is staged as the file gives it, and staged again under its id.
            Product myImported = new Product { mItemCodeByString = myCode, mDescriptionByString = "Imported tape", mBeginningQtyByString = "12" };
            // The staging save returns the staged row's id. Saving again with that id set rewrites
            // the same row, which the raw query then reads back by item code.
            int myStagedId = ProductDB.SaveImportProductToTempTbl(myImported);
            myImported.mId = myStagedId;
            myImported.mDescriptionByString = "Imported duct tape";
            Assert.Equal(myStagedId, ProductDB.SaveImportProductToTempTbl(myImported));
            Assert.Equal("Imported duct tape", Database.Scalar("SELECT \"Description\" FROM syba_producttemptableforimportitems WHERE \"ItemCode\" = @p0", myCode));

            // Delete reports true when it removes the row and false when no row is left, and
            // GetItem returns null for a deleted id.
            Assert.True(ProductDB.Delete(myId));
            Assert.Null(ProductDB.GetItem(myId));
            Assert.False(ProductDB.Delete(myId));
        }

        [Fact]
        public void InventoryReportsFollowTheReceiptsAndIssuances()
        {
            Product myProduct = NewReceivedAndIssuedProduct(out int myLineId, out string myRrNumber, out Department myDepartment);
            DateTime myToday = DateTime.Today;
            // The month is passed by its English name. InvariantCulture keeps that name from
            // changing with the machine's culture.
            string myMonth = myToday.ToString("MMMM", CultureInfo.InvariantCulture);
            ReceiptsCriteria myThisMonth = new ReceiptsCriteria { mSelectedYear = myToday.Year, mSelectedMonth = myMonth };

            Receipts myTracking = Assert.Single(ReceiptsDB.GetListReceiptsInventory(myThisMonth), r => r.mProductId == myProduct.mId);
            // The figures come from the helper's numbers. Beginning is 10 × 2.00 = 20 and the
            // receipt is 5 × 3.00 = 15. Available is 10 + 5 = 15 units at 20 + 15 = 35, and ending
            // is 15 − 4 issued = 11.
            Assert.Equal(10m, myTracking.mBeginningQty);
            Assert.Equal(20m, myTracking.mBeginningTotalCost);
            Assert.Equal(15m, myTracking.mReceivedTotalCost);
            Assert.Equal(15m, myTracking.mAvailableIssuanceQty);
            Assert.Equal(35m, myTracking.mAvailableIssuanceTotalCost);
            Assert.Equal(4m, myTracking.mIssuanceQty);
            Assert.Equal(11m, myTracking.mEndingQty);

            // With 11 on hand against a reorder level of 20, the product appears in the reorder
            // list.
            Receipts myReorder = Assert.Single(ReceiptsDB.GetListReceiptsInventoryItemsForReorder(new ReceiptsCriteria()), r => r.mId == myProduct.mId);
            Assert.Equal(11m, myReorder.mOnhandQty);
            // The receipt summary's average cost is 3. That is 15 / 5 over the received line
            // alone, with the beginning cost of 2.00 left out.
            Assert.Equal(3m, Assert.Single(ReceiptsDB.GetListReceiptSummary(new ReceiptsCriteria()), r => r.mCode == myProduct.mCode).mAverageCost);

            // This criteria is narrowed to today, the product's code and the department's name, so
            // the issuance report holds only this test's issuance.
            ReceiptsCriteria myOfToday = new ReceiptsCriteria { mStartDate = myToday, mEndDate = myToday, mItemCode = myProduct.mCode, mName = myDepartment.mName };
            Receipts myReceived = Assert.Single(ReceiptsDB.GetListReceivingReport(myOfToday), r => r.mRrNumber == myRrNumber);
            Assert.Equal(5m, myReceived.mQuantity);
            // Remaining stock on the receiving line is 5 received − 4 issued from it = 1.
            Assert.Equal(1m, myReceived.mRemainingStocks);
            Receipts myIssued = Assert.Single(ReceiptsDB.GetListIssuanceReport(myOfToday));
            Assert.Equal(4m, myIssued.mQuantity);
            Assert.Equal(6m, myIssued.mQtyMaterialReq);
            Assert.Equal(2m, myIssued.mQtyOngoingReq);
            ReceiptsCollection myMovements = ReceiptsDB.GetListReceiptsInventoryDetail(myOfToday);
            // The detail report lists each movement as its own row, tagged Receiving or Issuance.
            Assert.Equal(5m, Assert.Single(myMovements, r => r.mInventoryData == "Receiving").mReceivedQty);
            Assert.Equal(4m, Assert.Single(myMovements, r => r.mInventoryData == "Issuance").mIssuedQty);
            Assert.Equal(4m, Assert.Single(ProductItemHistoryDataDB.GetListIssuanceHistory(new ProductItemHistoryDataCriteria { mId = myProduct.mId })).mQty);

            // The product's category is not inventoriable: its receipt is a non-inventory item.
            Assert.Equal(5m, Assert.Single(ReceiptsDB.GetListNonInventoryItems(new ReceiptsCriteria()), r => r.mReceivingDetailId == myLineId).mInventoryQty);
            Assert.Equal(myRrNumber, Assert.Single(ReceivingDetailDB.GetNonInventoryList(), d => d.mId == myLineId).mReceivingNo);

            // The line waits for inspection, then shows the inspection saved for it.
            Assert.Equal("", Assert.Single(ReceiptsDB.GetListMaterialInspectionMonitoring(myOfToday), r => r.mReceivingDetailId == myLineId).mStatus);
            ReceiptsManager.SaveMaterialInspection(new Receipts { mReceivingDetailId = myLineId, mStatus = "Passed", mRemarks = "", mRecommendation = "Accept" });
            Assert.Equal("Accept", Assert.Single(ReceiptsDB.GetListMaterialInspectionMonitoring(myOfToday), r => r.mReceivingDetailId == myLineId).mInspection);
            Assert.Equal("Passed", ReceiptsManager.GetItemReceiptsInventory(myLineId).mStatus);

            // The month's tracking is kept as its logs, and its ending becomes next month's beginning.
            ReceiptsDB.ExecuteProductBeginningEntryStoredProcedure(new DateTime(myToday.Year, myToday.Month, 1), myToday);
            Assert.True(ReceiptsDB.AreProductBeginningEntriesExist(myToday.Year, myMonth));
            // With mIsInsertToBeginning set, reading the month's tracking also stores its endings
            // as the next month's beginnings. So next month begins with 11 units at this month's
            // ending cost.
            myThisMonth.mIsInsertToBeginning = true;
            ReceiptsDB.GetListReceiptsInventoryAndSaveForBeginning(myThisMonth);
            DateTime myNext = myToday.AddMonths(1);
            ReceiptsCriteria myNextMonth = new ReceiptsCriteria { mSelectedYear = myNext.Year, mSelectedMonth = myNext.ToString("MMMM", CultureInfo.InvariantCulture) };
            Receipts myCarried = Assert.Single(ReceiptsDB.GetListReceiptsInventory(myNextMonth), r => r.mProductId == myProduct.mId);
            Assert.Equal(11m, myCarried.mBeginningQty);
            Assert.Equal(myTracking.mEndingTotalCost, myCarried.mBeginningTotalCost);

            // The procedure finds the product by the text "code - name" and sets its beginning
            // quantity to 12.
            ReceiptsDB.UpdateProductBeginningEntryFromStoredProcedure(12, myProduct.mCode + " - " + myProduct.mName);
            Assert.Equal(12m, ProductDB.GetItem(myProduct.mId).mBeginningQty);
        }

        [Fact]
        public void RemainingQuantitySumsWhatWasIssuedOfTheCode()
        {
            Product myProduct = NewReceivedAndIssuedProduct(out int myLineId, out string myRrNumber, out Department myDepartment);
            // The remaining quantity for the code comes out as 4, the quantity issued. A code that
            // has no rows gives 0.
            Assert.Equal(4, ReceiptsMaterialBarcodeDB.GetRemainingQuantity(myProduct.mCode));
            Assert.Equal(0, ReceiptsMaterialBarcodeDB.GetRemainingQuantity(Database.NewCode()));
        }

        [Fact]
        public void PostedReceiptIsBrowsedUntilALandedCostTakesIt()
        {
            string myCode = Database.NewCode();
            Supplier mySupplier = new Supplier { mCode = myCode, mName = "Supplier " + myCode, mTin = "TIN-" + myCode };
            SupplierManager.Save(mySupplier);
            // The order's transaction type is Import, which is the type the landed-cost browse
            // filters on.
            PurchaseOrder myOrder = new PurchaseOrder
            {
                mDate = DateTime.Today, mDeliveryDate = DateTime.Today.AddDays(7), mShipmentDate = DateTime.Today, mGoodThruDate = DateTime.Today,
                mSupplierId = mySupplier.mId, mTransactionType = "Import", mPaymentTerms = "60 days", mPurpose = ""
            };
            int myOrderId = PurchaseOrderManager.Save(myOrder);
            Receiving myReceiving = new Receiving
            {
                mPurchaseOrderId = myOrderId, mSupplierId = mySupplier.mId, mInvoiceNo = "SI-" + myCode, mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection { new ReceivingDetail { mProductName = "Motor", mQuantity = 2m, mUnitName = "unit", mDescription = "" } }
            };
            int myReceivingId = ReceivingManager.Save(myReceiving);
            int myLineId = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myReceivingId })).mId;
            // mForLc narrows the browse to lines that are still open for a landed cost. Before
            // posting, the new line is not among them.
            ReceivingDetailCriteria myForLandedCost = new ReceivingDetailCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today, mForLc = true, mTransactionType = "Import" };
            Assert.DoesNotContain(ReceivingDetailDB.GetReceivingDetailData(myForLandedCost), d => d.mId == myLineId);

            // Posted, the line is open for a landed cost.
            Receiving myStored = ReceivingManager.GetItem(myReceivingId);
            // Posting the stored receiving is what opens its line to the landed-cost browse. That
            // browse then shows the order's number, the supplier's TIN and the product name.
            myStored.mPost = true;
            Database.ClosingMessages(() => ReceivingManager.Save(myStored));
            ReceivingDetail myOpen = Assert.Single(ReceivingDetailDB.GetReceivingDetailData(myForLandedCost), d => d.mId == myLineId);
            Assert.Equal(PurchaseOrderManager.GetItem(myOrderId).mNumber, myOpen.mPurchaseOrderNo);
            Assert.Equal("TIN-" + myCode, myOpen.mTinNo);
            Assert.Equal("Motor", myOpen.mProductName);

            LandedCost myLandedCost = new LandedCost
            {
                mNumber = "LC-" + myCode, mReceivingId = myReceivingId,
                mLandedCostDetailCollection = new LandedCostDetailCollection { new LandedCostDetail { mReceivingDetailId = myLineId, mQuantity = 2m, mDescription = "" } }
            };
            // Once a landed cost takes the line, the line leaves the mForLc browse but stays in
            // the browse without that flag.
            Database.ClosingMessages(() => LandedCostManager.Save(myLandedCost));
            Assert.DoesNotContain(ReceivingDetailDB.GetReceivingDetailData(myForLandedCost), d => d.mId == myLineId);
            myForLandedCost.mForLc = false;
            Assert.Contains(ReceivingDetailDB.GetReceivingDetailData(myForLandedCost), d => d.mId == myLineId);

            // The received line's inspection time limit, and the order among the imports.
            ReceivingCriteria myToday = new ReceivingCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today, mTransactionType = "import" };
            Assert.Equal("", Assert.Single(ReceivingDB.GetInspectionTimeLimitData(myToday), r => r.mId == myLineId).mInspectionTimeLimit);
            // The inspection time limit is saved against the receiving line's id, passed as mId,
            // and it starts out empty.
            ReceivingManager.SaveInspectionTimeLimit(new Receiving { mId = myLineId, mInspectionTimeLimit = "48 hours" });
            Assert.Equal("48 hours", Assert.Single(ReceivingDB.GetInspectionTimeLimitData(myToday), r => r.mId == myLineId).mInspectionTimeLimit);
            // The transaction viewer lists the order by its id, showing the payment terms and the
            // delivery date as the date required.
            Receiving myViewed = Assert.Single(ReceivingDB.GetTransactionViewerData(myToday), r => r.mId == myOrderId);
            Assert.Equal("60 days", myViewed.mPayments);
            Assert.Equal(DateTime.Today.AddDays(7), myViewed.mDateRequired);
        }

        [Fact]
        public void PurchaseRequestLineIsBrowsedAndFollowedThroughOrderAndReceipt()
        {
            string myCode = Database.NewCode();
            Personnel myApprover = new Personnel { mFirstName = "Rosa", mLastName = myCode };
            PersonnelManager.Save(myApprover);
            Supplier mySupplier = new Supplier { mCode = myCode, mName = "Supplier " + myCode, mTin = "" };
            SupplierManager.Save(mySupplier);
            Product myProduct = new Product { mCode = myCode, mName = "Valve " + myCode, mRemarks = "", mShortName = "" };
            myProduct.mId = ProductDB.Save(myProduct);
            // A fixed date lets every browse below be narrowed to that single day.
            DateTime myDate = new DateTime(2032, 3, 4);
            PurchaseRequest myRequest = new PurchaseRequest
            {
                mDate = myDate, mDateRequired = myDate.AddDays(10), mCanvassId = "", mApprovedById = myApprover.mId, mRequestedById = myApprover.mId,
                mSupplierId = mySupplier.mId, mPurpose = "", mPaymentTerms = "30 days", mBrowseBtnFrom = "RSM-" + myCode, mRsmNumber = "",
                mPurchaseRequestDetailCollection = new PurchaseRequestDetailCollection { new PurchaseRequestDetail { mProductId = myProduct.mId, mQuantity = 10m } }
            };
            // The request is saved, then read back and saved again posted, before its line is
            // ordered.
            int myRequestId = PurchaseRequestManager.Save(myRequest);
            PurchaseRequest myStoredRequest = PurchaseRequestManager.GetItem(myRequestId);
            myStoredRequest.mPost = true;
            Database.ClosingMessages(() => PurchaseRequestManager.Save(myStoredRequest));
            int myRequestLineId = Assert.Single(PurchaseRequestDetailManager.GetList(new PurchaseRequestDetailCriteria { mPurchaseRequestId = myRequestId })).mId;

            // 6 of the 10 are ordered, 4 of those received.
            int myOrderId = PurchaseOrderManager.Save(new PurchaseOrder
            {
                mDate = myDate, mDeliveryDate = myDate, mShipmentDate = myDate, mGoodThruDate = myDate, mSupplierId = mySupplier.mId, mPurpose = "",
                mPurchaseOrderDetailCollection = new PurchaseOrderDetailCollection
                {
                    new PurchaseOrderDetail { mPurchaseRequestDetailId = myRequestLineId, mPurchaseRequestId = myRequestId, mProductId = myProduct.mId, mQuantity = 6, mPrice = 12.5m }
                }
            });
            int myOrderLineId = Assert.Single(PurchaseOrderDetailManager.GetList(new PurchaseOrderDetailCriteria { mPurchaseOrderId = myOrderId })).mId;
            ReceivingManager.Save(new Receiving
            {
                mPurchaseOrderId = myOrderId, mInvoiceNo = myCode, mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection { new ReceivingDetail { mPurchaseOrderDetailId = myOrderLineId, mProductId = myProduct.mId, mQuantity = 4m, mDescription = "" } }
            });

            // The request's mBrowseBtnFrom value works as the stored procedure filter, which picks
            // out this one request line.
            PurchasingItemDetailCriteria myBrowse = new PurchasingItemDetailCriteria { mStartDate = myDate, mEndDate = myDate, mStoreProcedureFilter = "RSM-" + myCode };
            PurchasingItemDetail myOpenLine = Assert.Single(PurchasingItemDetailDB.GetList(myBrowse));
            Assert.Equal(6m, myOpenLine.mPoQuantity);
            Assert.Equal("Supplier " + myCode, myOpenLine.mSupplierName);
            Assert.Equal(myStoredRequest.mNumber, PurchasingItemDetailDB.GetItem(myRequestLineId).mTransactionNumber);

            ProductItemHistoryData myViewed = Assert.Single(ProductItemHistoryDataDB.GetListTransactionViewer(new ProductItemHistoryDataCriteria { ApprovedById = myApprover.mId }));
            // The transaction viewer found by approver shows the 10 requested. Ongoing is 10 − 6
            // ordered = 4, and the requester's name is first name plus last name.
            Assert.Equal(10m, myViewed.mQty);
            Assert.Equal(4m, myViewed.mOnGoing);
            Assert.Equal("Rosa " + myCode, myViewed.mRequestedByName);
            ProductItemHistoryData myStatus = Assert.Single(ProductItemHistoryDataDB.GetListPurchasingTransactionStatus(new ProductItemHistoryDataCriteria()), h => h.mProductName == myProduct.mName);
            Assert.Equal(6m, myStatus.mPOQty);
            Assert.Equal(4m, myStatus.mRRQty);
            ProductItemHistoryDataCriteria myOpenOn = new ProductItemHistoryDataCriteria { mStartDate = myDate, mEndDate = myDate };
            // On the request line, 10 − 6 ordered = 4 is still open. On the order line, 6 − 4
            // received = 2 is open. Setting isClose drops the order line from the close-PO list.
            Assert.Equal(4m, Assert.Single(ProductItemHistoryDataDB.GetListClosePR(myOpenOn), h => h.mId == myRequestLineId).mOnGoing);
            Assert.Equal(2m, Assert.Single(ProductItemHistoryDataDB.GetListClosePO(myOpenOn), h => h.mId == myOrderLineId).mOnGoing);
            myOpenOn.isClose = true;
            Assert.DoesNotContain(ProductItemHistoryDataDB.GetListClosePO(myOpenOn), h => h.mId == myOrderLineId);
            // The item history renders the order price 12.5 as text.
            Assert.Equal("12.5", Assert.Single(ProductItemHistoryDataDB.GetListPurchaseItemHistory(new ProductItemHistoryDataCriteria()), h => h.mDescription == myProduct.mName).mUnitPriceWithCurrency);

            // The order printed twice, then marked reprinted: the second printout is the reprinted copy.
            PurchaseOrderPrintDetailManager.Save(new PurchaseOrderPrintDetail { mPurchaseOrderId = myOrderId, mDatetimePrinted = myDate, mPrintedBy = "Ana " + myCode, mStatus = "Active Report" });
            PurchaseOrderPrintDetailManager.Save(new PurchaseOrderPrintDetail { mPurchaseOrderId = myOrderId, mDatetimePrinted = myDate.AddHours(1), mPrintedBy = "Ben " + myCode, mStatus = "Active Report" });
            Assert.Equal(myOrderId, PurchaseOrderManager.PrintUpdate(PurchaseOrderManager.GetItem(myOrderId)));
            ProductItemHistoryDataCollection myPrintouts = ProductItemHistoryDataDB.GetListCancelPO(new ProductItemHistoryDataCriteria { ViewType = "All" });
            Assert.Equal("Active Report", Assert.Single(myPrintouts, h => h.mName == "Ana " + myCode).mStatus);
            Assert.Equal("Active Report - Reprinted Copy", Assert.Single(myPrintouts, h => h.mName == "Ben " + myCode).mStatus);
        }
    }
}
