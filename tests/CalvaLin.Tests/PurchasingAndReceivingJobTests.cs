/*
 * Exercises the purchasing, quotation, receiving, barcode, purchase request, inspection and
 * inventory tracking managers against the database, one document per test. Each test saves a
 * document, reads it back through GetItem and GetList, changes and saves it again, then deletes
 * it. The tests rely on Save returning the new row's id and on Delete returning the id it removed.
 * Wherever a list is checked, SelectCountForGetList with the same criteria is expected to equal
 * the list's count.
 */
using System;
using System.Windows.Forms;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The purchasing and receiving managers' jobs, called as their screens call them, against the
    /// PostgreSQL database.
    /// </summary>
    public class PurchasingAndReceivingJobTests
    {
        [Fact]
        public void PurchasingIsAddedFoundChangedAndDeleted()
        {
            // A fresh code for this run. Filtering by it is expected to match only the row saved
            // here, which is what Assert.Single needs.
            string myCode = Database.NewCode();
            Purchasing myPurchasing = new Purchasing { mCode = myCode, mName = "Local " + myCode };

            // Save returns the new id. Saving the same object again after renaming it is expected
            // to update that row, since the code filter then finds exactly one row carrying the
            // new name.
            int myId = PurchasingManager.Save(myPurchasing);
            Assert.Equal("Local " + myCode, PurchasingManager.GetItem(myId).mName);

            myPurchasing.mName = "Import " + myCode;
            PurchasingManager.Save(myPurchasing);

            PurchasingCriteria myByCode = new PurchasingCriteria { mCode = myCode };
            Assert.Equal("Import " + myCode, Assert.Single(PurchasingManager.GetList(myByCode)).mName);
            Assert.Equal(1, PurchasingManager.SelectCountForGetList(myByCode));

            // Delete returns the id it removed, and afterwards GetItem yields null rather than
            // throwing.
            Assert.Equal(myId, PurchasingManager.Delete(myPurchasing));
            Assert.Null(PurchasingManager.GetItem(myId));
        }

        [Fact]
        public void QuotationKeepsItsSupplierLines()
        {
            // Two supplier lines, of which only supplier 8's is marked as awarded, so the
            // awarded-line predicate below can pick it out.
            Quotation myQuotation = new Quotation
            {
                mProductId = 5, mPreparedById = 1, mCheckedById = 2, mApprovedById = 3,
                mQuotationDetailCollection = new QuotationDetailCollection
                {
                    new QuotationDetail { mSupplierId = 7, mPrice = 12.50m, mPercentage = 10m },
                    new QuotationDetail { mSupplierId = 8, mPrice = 11.75m, mAward = true }
                }
            };
            int myId = QuotationManager.Save(myQuotation);
            Assert.Equal(5, QuotationManager.GetItem(myId).mProductId);

            QuotationDetailCriteria myLinesOf = new QuotationDetailCriteria { mQuotationId = myId };
            QuotationDetailCollection myLines = QuotationDetailManager.GetList(myLinesOf);
            // Assert.Single with a predicate requires exactly one awarded line among the lines
            // stored for this quotation.
            Assert.Equal(11.75m, Assert.Single(myLines, l => l.mAward).mPrice);
            Assert.Equal(2, QuotationDetailManager.SelectCountForGetList(myLinesOf));

            // This second save posts the quotation, carries no line collection and puts the
            // unawarded line (supplier 7) in the deleted collection. Afterwards only supplier 8's
            // line is expected to remain.
            myQuotation.mPost = true;
            myQuotation.mQuotationDetailCollection = null;
            myQuotation.mDeletedQuotationDetailCollection = new QuotationDetailCollection { myLines.Find(l => !l.mAward) };
            QuotationManager.Save(myQuotation);
            Assert.Equal(8, Assert.Single(QuotationDetailManager.GetList(myLinesOf)).mSupplierId);

            // Once posted, the quotation is expected in the list filtered by mForPr, and the count
            // query must agree with that list.
            QuotationCriteria myForPr = new QuotationCriteria { mForPr = true };
            Assert.Contains(QuotationManager.GetList(myForPr), q => q.mId == myId);
            Assert.Equal(QuotationManager.GetList(myForPr).Count, QuotationManager.SelectCountForGetList(myForPr));

            Assert.Equal(myId, QuotationManager.Delete(myQuotation));
            Assert.Null(QuotationManager.GetItem(myId));
        }

        [Fact]
        public void ReceivingKeepsItsLinesIsReprintedAndDeleted()
        {
            // A fresh invoice number, so the stored report can be matched back to this run.
            string myInvoice = Database.NewCode();
            Receiving myReceiving = new Receiving
            {
                mPurchaseOrderId = 4, mSupplierId = 6, mInvoiceNo = myInvoice, mDrNo = "DR-1", mIedNo = "",
                mPreparedById = 1, mRemarks = "first", mUserId = 2,
                mReceivingDetailCollection = new ReceivingDetailCollection
                {
                    new ReceivingDetail { mProductId = 9, mProductName = "Bolt", mQuantity = 4m, mPrice = 2.5m, mUnitName = "pc" }
                }
            };
            int myId = ReceivingManager.Save(myReceiving);
            // Re-read so that myStored carries fields assigned on save, such as mNumber; this
            // object is the one saved again below.
            Receiving myStored = ReceivingManager.GetItem(myId);
            Assert.Equal(myInvoice, myStored.mInvoiceNo);
            ReceivingDetail myLine = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myId }));
            // The line amount is quantity times price: 4 × 2.5 = 10.
            Assert.Equal(10m, myLine.mAmount);
            // GetItemReceivingDetail puts the parent report's number on the line as mReceivingNo.
            Assert.Equal(myStored.mNumber, ReceivingDetailManager.GetItemReceivingDetail(myLine.mId).mReceivingNo);

            // Saving a stored report tells the user it changed.
            myStored.mRemarks = "second";
            myStored.mUserId = 2;
            // ClosingMessages runs the save and yields a count, which is expected to be exactly 1
            // when a stored report is saved.
            Assert.Equal(1, Database.ClosingMessages(() => ReceivingManager.Save(myStored)));
            // PrintUpdate returns the report's id and sets mIsReprinted. The re-read also shows
            // the remarks from the save just before.
            Assert.Equal(myId, ReceivingManager.PrintUpdate(myStored));
            Receiving myReprinted = ReceivingManager.GetItem(myId);
            Assert.Equal("second", myReprinted.mRemarks);
            Assert.True(myReprinted.mIsReprinted);

            // Empty criteria list every report, so this run's report must be among them.
            ReceivingCriteria myAll = new ReceivingCriteria();
            Assert.Contains(ReceivingManager.GetList(myAll), r => r.mId == myId);
            Assert.Equal(ReceivingManager.GetList(myAll).Count, ReceivingManager.SelectCountForGetList(myAll));

            // Deleting the report is also expected to remove its line, so the line's GetItem
            // returns null as well.
            Assert.Equal(myId, ReceivingManager.Delete(myStored));
            Assert.Null(ReceivingManager.GetItem(myId));
            Assert.Null(ReceivingDetailManager.GetItem(myLine.mId));
        }

        [Fact]
        public void ReceivedMaterialGetsABarcodeChangedListedAndDeleted()
        {
            // A report with no order or supplier. Only the line's product name and quantity matter
            // to the barcode below.
            Receiving myReceiving = new Receiving
            {
                mInvoiceNo = Database.NewCode(), mDrNo = "", mIedNo = "IED-7", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection
                {
                    new ReceivingDetail { mProductId = 3, mProductName = "Resin", mQuantity = 20m, mUnitName = "kg" }
                }
            };
            int myReceivingId = ReceivingManager.Save(myReceiving);
            // The barcode refers to the receiving line, so the line's id has to be read first.
            ReceivingDetail myLine = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myReceivingId }));

            ReceiptsMaterialBarcode myBarcode = new ReceiptsMaterialBarcode
            {
                mReceivingDetailId = myLine.mId, mNumber = Database.NewCode(), mPackNo = 1, mQuantity = 20,
                mPackaging = 2, mGenerateCode = "", mSerialNo = "S-1", mExpiryDate = new DateTime(2030, 1, 31)
            };
            // The stored barcode takes mName from its receiving line's product name and mRrNumber
            // from the parent report's number. The expiry date round-trips unchanged.
            int myId = ReceiptsMaterialBarcodeManager.Save(myBarcode);
            ReceiptsMaterialBarcode myStored = ReceiptsMaterialBarcodeManager.GetItem(myId);
            Assert.Equal("Resin", myStored.mName);
            Assert.Equal(ReceivingManager.GetItem(myReceivingId).mNumber, myStored.mRrNumber);
            Assert.Equal(new DateTime(2030, 1, 31), myStored.mExpiryDate);

            // Filling in the generate code and saving the same object again updates it. It is then
            // expected among the barcoded rows in a window from yesterday to tomorrow.
            myBarcode.mGenerateCode = "GC-" + myBarcode.mNumber;
            ReceiptsMaterialBarcodeManager.Save(myBarcode);
            ReceiptsMaterialBarcodeCriteria myAssigned = new ReceiptsMaterialBarcodeCriteria
            {
                mStartDate = DateTime.Today.AddDays(-1), mEndDate = DateTime.Today.AddDays(1), mIsBarcoded = true
            };
            Assert.Equal("GC-" + myBarcode.mNumber, Assert.Single(ReceiptsMaterialBarcodeManager.GetList(myAssigned), b => b.mId == myId).mGenerateCode);
            // A window wide enough for any stored barcode, used only to check that the list count
            // and the count query agree.
            ReceiptsMaterialBarcodeCriteria myAll = new ReceiptsMaterialBarcodeCriteria { mStartDate = new DateTime(1900, 1, 1), mEndDate = new DateTime(2100, 1, 1) };
            Assert.Equal(ReceiptsMaterialBarcodeManager.GetList(myAll).Count, ReceiptsMaterialBarcodeManager.SelectCountForGetList(myAll));

            Assert.Equal(myId, ReceiptsMaterialBarcodeManager.Delete(myBarcode));
            Assert.Null(ReceiptsMaterialBarcodeManager.GetItem(myId));
            // The parent report is deleted after its barcode.
            ReceivingManager.Delete(myReceiving);
        }

        [Fact]
        public void PurchaseRequestKeepsItsLinesIsReprintedAndDeleted()
        {
            // The department is saved first so that its id can go on the request and its name can
            // be read back through it.
            Department myDepartment = new Department { mCode = Database.NewCode(), mName = "Production" };
            DepartmentManager.Save(myDepartment);
            PurchaseRequest myRequest = new PurchaseRequest
            {
                mDate = new DateTime(2025, 2, 3), mDateRequired = new DateTime(2025, 2, 20), mCanvassId = "",
                mDepartmentById = myDepartment.mId, mPurpose = "Stock", mPaymentTerms = "30 days",
                mBrowseBtnFrom = "", mRsmNumber = "", mUserId = 4,
                mPurchaseRequestDetailCollection = new PurchaseRequestDetailCollection
                {
                    new PurchaseRequestDetail { mProductId = 11, mProductName = "Gloves", mQuantity = 50m },
                    new PurchaseRequestDetail { mProductId = 12, mProductName = "Masks", mQuantity = 80m }
                }
            };
            int myId = PurchaseRequestManager.Save(myRequest);
            PurchaseRequest myStored = PurchaseRequestManager.GetItem(myId);
            // The request looks up the department name from mDepartmentById. The required date
            // round-trips.
            Assert.Equal("Production", myStored.mDepartmentByName);
            Assert.Equal(new DateTime(2025, 2, 20), myStored.mDateRequired);

            PurchaseRequestDetailCriteria myLinesOf = new PurchaseRequestDetailCriteria { mPurchaseRequestId = myId };
            PurchaseRequestDetailCollection myLines = PurchaseRequestDetailManager.GetList(myLinesOf);
            Assert.Equal(2, PurchaseRequestDetailManager.SelectCountForGetList(myLinesOf));

            // Saving a stored request tells the user it changed.
            myStored.mPurpose = "Restock";
            myStored.mUserId = 4;
            // Product 12's line goes in the deleted collection, so after the save only the gloves
            // line is left.
            myStored.mDeletedPurchaseRequestDetailCollection = new PurchaseRequestDetailCollection { myLines.Find(l => l.mProductId == 12) };
            Assert.Equal(1, Database.ClosingMessages(() => PurchaseRequestManager.Save(myStored)));
            Assert.Equal("Gloves", Assert.Single(PurchaseRequestDetailManager.GetList(myLinesOf)).mProductName);
            // PrintUpdate returns the id and sets mIsReprinted, which the re-read confirms.
            Assert.Equal(myId, PurchaseRequestManager.PrintUpdate(myStored));
            Assert.True(PurchaseRequestManager.GetItem(myId).mIsReprinted);

            // Start and end needed-dates on the same day still include a request needed that day,
            // so the filter is inclusive at both ends.
            PurchaseRequestCriteria myNeeded = new PurchaseRequestCriteria { mStartDateNeeded = new DateTime(2025, 2, 20), mEndDateNeeded = new DateTime(2025, 2, 20) };
            Assert.Equal("Restock", Assert.Single(PurchaseRequestManager.GetList(myNeeded), r => r.mId == myId).mPurpose);
            Assert.Equal(PurchaseRequestManager.GetList(myNeeded).Count, PurchaseRequestManager.SelectCountForGetList(myNeeded));

            Assert.Equal(myId, PurchaseRequestManager.Delete(myStored));
            Assert.Null(PurchaseRequestManager.GetItem(myId));
            // The department is removed after the request that refers to it.
            DepartmentManager.Delete(myDepartment);
        }

        [Fact]
        public void ReceivedLineIsInspectedChangedAndDisabled()
        {
            Receiving myReceiving = new Receiving
            {
                mInvoiceNo = Database.NewCode(), mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection { new ReceivingDetail { mProductName = "Cable", mQuantity = 3m } }
            };
            // A bare report whose single line is then inspected.
            int myReceivingId = ReceivingManager.Save(myReceiving);
            int myLineId = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myReceivingId })).mId;

            Receipts myInspection = new Receipts { mReceivingId = myReceivingId, mReceivingDetailId = myLineId, mStatus = "Passed", mRemarks = "", mRecommendation = "Accept", mUserId = 5 };
            // SaveMaterialInspection returns the receiving line's id. The inspection is read,
            // changed and deleted by that line id, not by an id of its own.
            Assert.Equal(myLineId, ReceiptsManager.SaveMaterialInspection(myInspection));
            Receipts myStored = ReceiptsManager.GetItem(myLineId);
            // The inspection reads its name from the line's product name and mRrNumber from the
            // report's number.
            Assert.Equal("Cable", myStored.mName);
            Assert.Equal(ReceivingManager.GetItem(myReceivingId).mNumber, myStored.mRrNumber);

            myStored.mStatus = "Rejected";
            // Saving again with the same line id is expected to replace the status in place.
            ReceiptsManager.SaveMaterialInspection(myStored);
            Assert.Equal("Rejected", ReceiptsManager.GetItem(myLineId).mStatus);

            // Delete also returns the line id. The report itself is deleted afterwards.
            Assert.Equal(myLineId, ReceiptsManager.Delete(myStored));
            Assert.Null(ReceiptsManager.GetItem(myLineId));
            ReceivingManager.Delete(myReceiving);
        }

        [Fact]
        public void InventoryTrackingRowIsSavedAndChanged()
        {
            string myCode = Database.NewCode();
            // The row is given a product, a year and a month name, and its mCode ends up in the
            // item_codeanddescription column.
            Receipts myRow = new Receipts { mProductId = 21, mSelectedYear = 2025, mSelectedMonth = "March", mCode = myCode, mBeginningQty = 5m };
            // The returned id is the row's id in syba_productbeginningentry, which is checked here
            // with SQL.
            int myId = ReceiptsManager.SaveInventoryTrackingLogs(myRow);
            Assert.Equal(myCode, Database.Scalar("SELECT item_codeanddescription FROM syba_productbeginningentry WHERE id = @p0", myId));

            myRow.mRemarks = "counted";
            // Saving the same object again returns the same id, so that row is updated rather than
            // a new one added.
            Assert.Equal(myId, ReceiptsManager.SaveInventoryTrackingLogs(myRow));
            Assert.Equal("counted", Database.Scalar("SELECT remarks FROM syba_productbeginningentry WHERE id = @p0", myId));
            // No manager delete is called for this row, so it is removed with SQL.
            Database.Scalar("DELETE FROM syba_productbeginningentry WHERE id = @p0", myId);
        }

        [Fact]
        public void ReportControlNumbersListTheReceivingReports()
        {
            Receiving myReceiving = new Receiving { mInvoiceNo = Database.NewCode(), mDrNo = "", mIedNo = "", mRemarks = "" };
            int myId = ReceivingManager.Save(myReceiving);

            // control_no_from_table names the table whose control numbers are listed. The report
            // saved above must appear there with its number.
            PurchasingReportsCriteria myCriteria = new PurchasingReportsCriteria { control_no_from_table = "syBa_Receiving" };
            Assert.Equal(ReceivingManager.GetItem(myId).mNumber, Assert.Single(PurchasingReportsManager.GetListControlNoFrom(myCriteria), r => r.mId == myId).mNumber);
            ReceivingManager.Delete(myReceiving);
        }
    }
}
