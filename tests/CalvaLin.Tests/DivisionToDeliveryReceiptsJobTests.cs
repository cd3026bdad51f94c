/*
 * Runs each manager of this group through add, read, change, list, count and delete against the
 * database. Each test makes its rows findable by a fresh code from Database.NewCode or a fresh
 * date from NewDate, so GetList and SelectCountForGetList filtered by that code or a one-day date
 * range are expected to return only the test's row. Where a test has detail lines, they are read,
 * changed and deleted through their own managers before the header is deleted, and every test ends
 * by checking that GetItem returns null for the deleted id. Saves that show a message box run
 * inside Database.ClosingMessages, which closes them and returns their count.
 */
using System;
using System.Windows.Forms;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The business layer's public calls of the first group of managers (Division to
    /// DeliveryReceipts), as a screen calls them, against the PostgreSQL database.
    /// </summary>
    public class DivisionToDeliveryReceiptsJobTests
    {
        /// <summary>
        /// A date no other test uses, to find the rows a test saved by their date
        /// </summary>
        private static DateTime NewDate()
        {
            // Adds 0 to 4,999,999 minutes to 1 January 2090, giving a minute somewhere in roughly
            // the next nine and a half years; for example, Next returning 1440 gives 2 January
            // 2090 at midnight. Seeding Random from a new GUID keeps two calls made in the same
            // instant from drawing the same number.
            return new DateTime(2090, 1, 1).AddMinutes(new Random(Guid.NewGuid().GetHashCode()).Next(5000000));
        }

        [Fact]
        public void DivisionIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            // The code is unique per run, so filtering by it isolates this division from rows left
            // by other runs.
            Division myDivision = new Division { mCode = myCode, mName = "Div " + myCode, mUserId = 5 };

            // Save returns the new id; GetItem with it reads the stored name back.
            int myId = DivisionManager.Save(myDivision);
            Assert.Equal("Div " + myCode, DivisionManager.GetItem(myId).mName);

            myDivision.mName = "Renamed " + myCode;
            // A second Save of the same object changes the row instead of adding one, as the
            // single-result and count checks below confirm.
            DivisionManager.Save(myDivision);

            DivisionCriteria myByCode = new DivisionCriteria { mCode = myCode };
            Assert.Equal("Renamed " + myCode, Assert.Single(DivisionManager.GetList(myByCode)).mName);
            Assert.Equal(1, DivisionManager.SelectCountForGetList(myByCode));

            // Delete returns the id of the deleted row, and GetItem then finds nothing.
            Assert.Equal(myId, DivisionManager.Delete(myDivision));
            Assert.Null(DivisionManager.GetItem(myId));
        }

        [Fact]
        public void ExchangeRateWithADetailIsAddedFoundChangedAndDeleted()
        {
            DateTime myDate = NewDate();
            ExchangeRate myRate = new ExchangeRate
            {
                mDate = myDate, mCurrencyFromId = 1, mCurrencyToId = 2, mAmount = 1m, mValueFrom = 1m,
                mValueTo = 56.25m, mConvertedValue = 56.25m, mIsDaily = true, mRemarks = "first"
            };

            // The rate is saved first because the detail refers to it by the returned id.
            int myId = ExchangeRateManager.Save(myRate);
            Assert.Equal(56.25m, ExchangeRateManager.GetItem(myId).mValueTo);

            myRate.mRemarks = "second";
            ExchangeRateManager.Save(myRate);

            // Start and end are the same unique date, so only this rate should be listed.
            ExchangeRateCriteria myByDate = new ExchangeRateCriteria { mStartDate = myDate, mEndDate = myDate };
            Assert.Equal("second", Assert.Single(ExchangeRateManager.GetList(myByDate)).mRemarks);
            Assert.Equal(1, ExchangeRateManager.SelectCountForGetList(myByDate));

            ExchangeRateDetail myDetail = new ExchangeRateDetail { mExchangeRateId = myId, mFromValue = 1m, mToValue = 56.5m };
            // The detail is saved on its own through its manager, not through a collection on the
            // rate.
            int myDetailId = ExchangeRateDetailManager.Save(myDetail);
            myDetail.mToValue = 57m;
            ExchangeRateDetailManager.Save(myDetail);
            ExchangeRateDetailCriteria myOfRate = new ExchangeRateDetailCriteria { mExchangeRateId = myId };
            Assert.Equal(57m, Assert.Single(ExchangeRateDetailManager.GetList(myOfRate)).mToValue);
            Assert.Equal(1, ExchangeRateDetailManager.SelectCountForGetList(myOfRate));
            // The detail is deleted before its rate.
            Assert.Equal(myDetailId, ExchangeRateDetailManager.Delete(myDetail));
            Assert.Null(ExchangeRateDetailManager.GetItem(myDetailId));

            Assert.Equal(myId, ExchangeRateManager.Delete(myRate));
            Assert.Null(ExchangeRateManager.GetItem(myId));
        }

        [Fact]
        public void CanceledNcmIsAddedListedChangedAndDeleted()
        {
            // The request is saved with status "For Approval" and later changed to "Approved" with
            // the approval flag and date set.
            CanceledNcm myRequest = new CanceledNcm { mNcmId = 9, mDate = NewDate(), mRemarks = "wrong lot", mStatus = "For Approval" };

            int myId = CanceledNcmManager.Save(myRequest);
            Assert.Equal("wrong lot", CanceledNcmManager.GetItem(myId).mRemarks);

            myRequest.mStatus = "Approved";
            myRequest.mIsApproved = true;
            myRequest.mApprovedDisapprovedDate = myRequest.mDate;
            CanceledNcmManager.Save(myRequest);

            // Empty criteria list every request, so the test picks its own row by id and compares
            // the list length with the count for the same criteria.
            CanceledNcmCollection myRequests = CanceledNcmManager.GetList(new CanceledNcmCriteria());
            Assert.Equal("Approved", Assert.Single(myRequests, r => r.mId == myId).mStatus);
            Assert.Equal(myRequests.Count, CanceledNcmManager.SelectCountForGetList(new CanceledNcmCriteria()));

            Assert.Equal(myId, CanceledNcmManager.Delete(myRequest));
            Assert.Null(CanceledNcmManager.GetItem(myId));
        }

        [Fact]
        public void CanvassWithALineAndAQuoteIsAddedFoundChangedPrintedAndDeleted()
        {
            DateTime myDate = NewDate();
            Canvass myCanvass = new Canvass
            {
                mDatePrepared = myDate, mDateNeeded = myDate.AddDays(7), mStatus = "For Canvassing", mRemarks = "first",
                mUserId = 4, mCanvassDetailCollection = new CanvassDetailCollection
                {
                    new CanvassDetail { mProductId = 3, mProductName = "Bolt M8", mQuantity = 100m }
                }
            };

            // Header and one line are saved together; the stored header's item list reads back as
            // the line's product name.
            int myId = CanvassManager.Save(myCanvass);
            Canvass myStored = CanvassManager.GetItem(myId);
            Assert.Equal("Bolt M8", myStored.mListOfItem);
            CanvassDetail myLine = Assert.Single(CanvassDetailManager.GetList(new CanvassDetailCriteria { mCanvassId = myId }));
            // The line carries the same number as its header.
            Assert.Equal(myStored.mNumber, myLine.mNumber);

            myCanvass.mRemarks = "second";
            // With no detail collection on the second save, the line saved first is not sent
            // again; the new quote refers to it by myLine.mId.
            myCanvass.mCanvassDetailCollection = null;
            myCanvass.mCanvassDetailSupplierCollection = new CanvassDetailSupplierCollection
            {
                new CanvassDetailSupplier { mCanvassDetailId = myLine.mId, mSupplierId = 8, mPrice = 2.5m, mSupplierQuantity = 100m }
            };
            // Saving the canvass with a quote shows exactly one message box.
            Assert.Equal(1, Database.ClosingMessages(() => CanvassManager.Save(myCanvass)));

            CanvassCriteria myByDate = new CanvassCriteria { mStartDatePrepared = myDate, mEndDatePrepared = myDate };
            Assert.Equal("second", Assert.Single(CanvassManager.GetList(myByDate)).mRemarks);
            Assert.Equal(1, CanvassManager.SelectCountForGetList(myByDate));
            CanvassDetailSupplierCriteria myQuotesOf = new CanvassDetailSupplierCriteria { mCanvassId = myId };
            CanvassDetailSupplier myQuote = Assert.Single(CanvassDetailSupplierManager.GetList(myQuotesOf));
            // The amount is not set in the test: 250 is the price 2.5 times the supplier quantity
            // 100.
            Assert.Equal(250m, myQuote.mAmount);
            Assert.Equal(1, CanvassDetailSupplierManager.SelectCountForGetList(myQuotesOf));

            Assert.Equal(myId, CanvassManager.PrintUpdate(myCanvass));
            Assert.True(CanvassManager.GetItem(myId).mIsReprinted);
            // PrintUpdate must leave an audit row for this canvass whose old and new values of
            // mIsReprinted, joined with '>', read "False>True"; @p0 is the table id and @p1 the
            // row id.
            Assert.Equal("False>True", Database.Scalar("SELECT old_value || '>' || new_value FROM audit WHERE table_id = @p0 AND row_id = @p1 AND field_name = 'mIsReprinted'",
                (int)Audit.enumAuditableTable.Canvass, myId));

            // The quote goes first, then the line it refers to, then the header; the zero count
            // confirms the canvass has no lines left.
            Assert.Equal(myQuote.mId, CanvassDetailSupplierManager.Delete(myQuote));
            Assert.Equal(myLine.mId, CanvassDetailManager.Delete(myLine));
            Assert.Equal(0, CanvassDetailManager.SelectCountForGetList(new CanvassDetailCriteria { mCanvassId = myId }));
            Assert.Equal(myId, CanvassManager.Delete(myCanvass));
            Assert.Null(CanvassManager.GetItem(myId));
        }

        [Fact]
        public void CanvassAliasCodeIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            // The alias is found later by its unique alias code; the canvass id is fixed.
            CanvassDetailAliasCode myAlias = new CanvassDetailAliasCode { mAliascode = myCode, mAliasdescription = "first", mCanvassId = 1 };

            int myId = CanvassDetailAliasCodeManager.Save(myAlias);
            Assert.Equal(myCode, CanvassDetailAliasCodeManager.GetItem(myId).mAliascode);

            myAlias.mAliasdescription = "second";
            CanvassDetailAliasCodeManager.Save(myAlias);

            CanvassDetailAliasCodeCriteria myByCode = new CanvassDetailAliasCodeCriteria { mAliascode = myCode };
            Assert.Equal("second", Assert.Single(CanvassDetailAliasCodeManager.GetList(myByCode)).mAliasdescription);
            Assert.Equal(1, CanvassDetailAliasCodeManager.SelectCountForGetList(myByCode));

            Assert.Equal(myId, CanvassDetailAliasCodeManager.Delete(myAlias));
            Assert.Null(CanvassDetailAliasCodeManager.GetItem(myId));
        }

        [Fact]
        public void CustomerPOWithALineIsFoundChangedAndDeleted()
        {
            DateTime myDate = NewDate();
            CustomerPO myOrder = new CustomerPO
            {
                mNumber = "PO-" + Database.NewCode(), mDate = myDate, mRemarks = "rush",
                mCustomerPODetailCollection = new CustomerPODetailCollection
                {
                    new CustomerPODetail { mProductId = 5, mQuantity = 4, mUnitPrice = 2.5m }
                }
            };
            // The return of Save is discarded inside the lambda, so the id is read from
            // myOrder.mId, which the test expects Save to have set.
            Assert.Equal(1, Database.ClosingMessages(() => CustomerPOManager.Save(myOrder)));
            int myId = myOrder.mId;

            CustomerPOCriteria myByDate = new CustomerPOCriteria { mStartDate = myDate, mEndDate = myDate };
            Assert.Equal("rush", Assert.Single(CustomerPOManager.GetList(myByDate)).mRemarks);
            Assert.Equal(1, CustomerPOManager.SelectCountForGetList(myByDate));
            // With the mForDr flag on as well, the test checks only that the list and count agree,
            // not a particular number of rows.
            CustomerPOCriteria myForDrByDate = new CustomerPOCriteria { mForDr = true, mStartDate = myDate, mEndDate = myDate };
            Assert.Equal(CustomerPOManager.GetList(myForDrByDate).Count, CustomerPOManager.SelectCountForGetList(myForDrByDate));
            CustomerPODetailCriteria myLinesOf = new CustomerPODetailCriteria { mCustomerPOId = myId };
            CustomerPODetail myLine = Assert.Single(CustomerPODetailManager.GetList(myLinesOf));
            // 10 is quantity 4 times unit price 2.5; the amount is not set in the test.
            Assert.Equal(10m, myLine.mAmount);
            Assert.Equal(1, CustomerPODetailManager.SelectCountForGetList(myLinesOf));

            myLine.mQuantity = 6;
            CustomerPODetailManager.Save(myLine);
            // After the quantity changes to 6, the stored amount becomes 6 times 2.5, which is 15.
            Assert.Equal(15m, CustomerPODetailManager.GetItem(myLine.mId).mAmount);
            Assert.Equal(myLine.mId, CustomerPODetailManager.Delete(myLine));
            Assert.Equal(myId, CustomerPOManager.Delete(myOrder));
            Assert.Null(CustomerPOManager.GetItem(myId));
        }

        [Fact]
        public void DeliveryReceiptWithALineIsFoundChangedAndDeleted()
        {
            DateTime myDate = NewDate();
            DeliveryReceipts myReceipt = new DeliveryReceipts
            {
                mDate = myDate, mRemarks = "gate 2",
                mDeliveryReceiptsDetailCollection = new DeliveryReceiptsDetailCollection
                {
                    new DeliveryReceiptsDetail { mProductId = 5, mQuantity = 3, mUnitPrice = 4m }
                }
            };
            // As with the customer order, the id is taken from the object after Save, and one
            // message box is expected.
            Assert.Equal(1, Database.ClosingMessages(() => DeliveryReceiptsManager.Save(myReceipt)));
            int myId = myReceipt.mId;

            DeliveryReceiptsCriteria myByDate = new DeliveryReceiptsCriteria { mStartDate = myDate, mEndDate = myDate };
            Assert.Equal("gate 2", Assert.Single(DeliveryReceiptsManager.GetList(myByDate)).mRemarks);
            Assert.Equal(1, DeliveryReceiptsManager.SelectCountForGetList(myByDate));
            DeliveryReceiptsDetailCriteria myLinesOf = new DeliveryReceiptsDetailCriteria { mDeliveryreceiptsId = myId };
            DeliveryReceiptsDetail myLine = Assert.Single(DeliveryReceiptsDetailManager.GetList(myLinesOf));
            // 12 is quantity 3 times unit price 4.
            Assert.Equal(12m, myLine.mAmount);
            Assert.Equal(1, DeliveryReceiptsDetailManager.SelectCountForGetList(myLinesOf));

            myLine.mRemarks = "short by one";
            DeliveryReceiptsDetailManager.Save(myLine);
            // Changing only the line's remarks through its own manager is read back from the
            // database.
            Assert.Equal("short by one", DeliveryReceiptsDetailManager.GetItem(myLine.mId).mRemarks);
            Assert.Equal(myLine.mId, DeliveryReceiptsDetailManager.Delete(myLine));
            Assert.Equal(myId, DeliveryReceiptsManager.Delete(myReceipt));
            Assert.Null(DeliveryReceiptsManager.GetItem(myId));
        }

        [Fact]
        public void CollectionReceiptWithALineIsFoundChangedAndDeleted()
        {
            DateTime myDate = NewDate();
            CollectionReceipts myReceipt = new CollectionReceipts
            {
                mDate = myDate, mCheckNo = "CHK-77",
                mCollectionReceiptsDetailCollection = new CollectionReceiptsDetailCollection
                {
                    new CollectionReceiptsDetail { mAccountsReceivableId = 6, mAmount = 100m, mAmountPaid = 60m, mBalance = 40m }
                }
            };
            // The receipt id is read from the object after a save that shows one message box.
            Assert.Equal(1, Database.ClosingMessages(() => CollectionReceiptsManager.Save(myReceipt)));
            int myId = myReceipt.mId;

            CollectionReceiptsCriteria myByDate = new CollectionReceiptsCriteria { mStartDate = myDate, mEndDate = myDate };
            Assert.Equal("CHK-77", Assert.Single(CollectionReceiptsManager.GetList(myByDate)).mCheckNo);
            Assert.Equal(1, CollectionReceiptsManager.SelectCountForGetList(myByDate));
            CollectionReceiptsDetailCriteria myLinesOf = new CollectionReceiptsDetailCriteria { mCollectionReceiptsId = myId };
            CollectionReceiptsDetail myLine = Assert.Single(CollectionReceiptsDetailManager.GetList(myLinesOf));
            Assert.Equal(1, CollectionReceiptsDetailManager.SelectCountForGetList(myLinesOf));

            // Paying the full 100 leaves a balance of 0; both values are set by the test, and the
            // stored balance is checked.
            myLine.mAmountPaid = 100m;
            myLine.mBalance = 0m;
            CollectionReceiptsDetailManager.Save(myLine);
            Assert.Equal(0m, CollectionReceiptsDetailManager.GetItem(myLine.mId).mBalance);
            Assert.Equal(myLine.mId, CollectionReceiptsDetailManager.Delete(myLine));
            // The line is deleted before its receipt.
            Assert.Equal(myId, CollectionReceiptsManager.Delete(myReceipt));
            Assert.Null(CollectionReceiptsManager.GetItem(myId));
        }
    }
}
