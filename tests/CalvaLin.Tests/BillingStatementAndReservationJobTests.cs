/*
 * Runs sales billing statements, their lines and issuance reservations through the managers
 * against the database. Each test saves a record, reads it back, changes it, lists it by criteria
 * and checks that the list and SelectCountForGetList agree, then deletes it and expects GetItem to
 * return null. Customers and suppliers get fresh codes from Database.NewCode. Statement saves are
 * wrapped in Database.ClosingMessages, and where its result is asserted it is expected to be 1.
 */
using System;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The business layer's calls of sales billing statements and their lines and of issuance
    /// reservations, through the managers as a screen calls them, against the PostgreSQL database.
    /// </summary>
    public class BillingStatementAndReservationJobTests
    {
        [Fact]
        public void SalesBillingStatementIsChangedWithItsLinesListedAndDeleted()
        {
            // The code serves as both code and name, so the statement's customer name can be
            // checked against it.
            string myCode = Database.NewCode();
            int myCustomerId = CustomerManager.Save(new BusinessEntities.Customer { mCode = myCode, mName = myCode });
            DeliveryReceipts myReceipt = new DeliveryReceipts { mDate = DateTime.Now, mCustomerId = myCustomerId };
            // The delivery receipt is saved first so that the id Save puts on myReceipt can link
            // the statement to it.
            Database.ClosingMessages(() => DeliveryReceiptsManager.Save(myReceipt));
            SalesBillingStatement myNew = new SalesBillingStatement { mDate = DateTime.Now, mDeliveryReceiptsId = myReceipt.mId, mRemarks = "new" };
            // The save is expected to return 1 and to set myNew.mId, which later reads use.
            Assert.Equal(1, Database.ClosingMessages(() => SalesBillingStatementManager.Save(myNew)));
            int myId = myNew.mId;
            SalesBillingStatement myStatement = SalesBillingStatementManager.GetItem(myId);
            // mDRNo and mCustomerName are not set before saving; GetItem is expected to fill them
            // from the linked receipt and its customer.
            Assert.Equal(DeliveryReceiptsManager.GetItem(myReceipt.mId).mNumber, myStatement.mDRNo);
            Assert.Equal(myCode, myStatement.mCustomerName);

            myStatement.mRemarks = "with lines";
            // Lines are added by filling the line collection and saving the header again.
            myStatement.mSalesBillingStatementDetailCollection = new SalesBillingStatementDetailCollection
            {
                new SalesBillingStatementDetail { mProductId = 4, mQuantity = 3, mPrice = 2.5m, mNetOfDiscount = 7.5m, mSalesChargeAmount = 1, mRemarks = "first" }
            };
            Assert.Equal(1, Database.ClosingMessages(() => SalesBillingStatementManager.Save(myStatement)));
            // A range of today finds the statement because it was dated DateTime.Now.
            SalesBillingStatementCriteria myToday = new SalesBillingStatementCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            SalesBillingStatementCollection myStatements = SalesBillingStatementManager.GetList(myToday);
            Assert.Equal("with lines", Assert.Single(myStatements, s => s.mId == myId).mRemarks);
            // The count query with the same criteria must match the list's length.
            Assert.Equal(myStatements.Count, SalesBillingStatementManager.SelectCountForGetList(myToday));

            SalesBillingStatementDetailCriteria myLines = new SalesBillingStatementDetailCriteria { mSalesbillingStatementId = myId };
            SalesBillingStatementDetail myLine = Assert.Single(SalesBillingStatementDetailManager.GetList(myLines));
            // 8.5 matches the net of discount 7.5 plus the sales charge 1.
            Assert.Equal(8.5m, myLine.mTotalAmount);
            // Lines are deleted by passing them in the deleted collection on the next header save,
            // with the added collection cleared.
            myStatement.mSalesBillingStatementDetailCollection = null;
            myStatement.mDeletedSalesBillingStatementDetailCollection = new SalesBillingStatementDetailCollection { myLine };
            Database.ClosingMessages(() => SalesBillingStatementManager.Save(myStatement));
            Assert.Equal(0, SalesBillingStatementDetailManager.SelectCountForGetList(myLines));

            // Delete is expected to return the deleted id.
            Assert.Equal(myId, SalesBillingStatementManager.Delete(myStatement));
            Assert.Null(SalesBillingStatementManager.GetItem(myId));
        }

        [Fact]
        public void SalesBillingStatementLineIsSavedChangedListedAndDeleted()
        {
            // A header with only a date gives the line a statement to belong to.
            SalesBillingStatement myStatement = new SalesBillingStatement { mDate = DateTime.Now };
            Database.ClosingMessages(() => SalesBillingStatementManager.Save(myStatement));
            int myStatementId = myStatement.mId;
            SalesBillingStatementDetail myLine = new SalesBillingStatementDetail { mSalesbillingStatementId = myStatementId, mProductId = 2, mQuantity = 2, mPrice = 10, mRemarks = "line" };
            // A line saved on its own through its manager; Save returns the new id.
            int myId = SalesBillingStatementDetailManager.Save(myLine);
            // The stored amount 20 is quantity 2 times price 10.
            Assert.Equal(20m, SalesBillingStatementDetailManager.GetItem(myId).mAmount);

            // Saving the same object with quantity 5 must update the row: the list then holds one
            // line, with amount 50 (5 × 10).
            myLine.mQuantity = 5;
            SalesBillingStatementDetailManager.Save(myLine);
            SalesBillingStatementDetailCriteria myLines = new SalesBillingStatementDetailCriteria { mSalesbillingStatementId = myStatementId };
            Assert.Equal(50m, Assert.Single(SalesBillingStatementDetailManager.GetList(myLines)).mAmount);
            Assert.Equal(1, SalesBillingStatementDetailManager.SelectCountForGetList(myLines));

            Assert.Equal(myId, SalesBillingStatementDetailManager.Delete(myLine));
            Assert.Null(SalesBillingStatementDetailManager.GetItem(myId));
        }

        [Fact]
        public void IssuanceReservationIsSavedWithItsReceivedItemChangedListedAndDeleted()
        {
            string myCode = Database.NewCode();
            // SupplierManager.Save returns the new supplier's id.
            int mySupplierId = SupplierManager.Save(new Supplier { mCode = myCode, mName = myCode });
            // A receiving with one line of 10 pieces gives a received line to reserve from.
            int myReceivingId = ReceivingManager.Save(new Receiving
            {
                mSupplierId = mySupplierId, mInvoiceNo = "", mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection { new ReceivingDetail { mProductName = "Bearing", mUnitName = "pc", mQuantity = 10m } }
            });
            // The received line's id is read back from its list by receiving id.
            int myLineId = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myReceivingId })).mId;
            IssuanceReservation myReservation = new IssuanceReservation { mReceivingDetailId = myLineId, mJobOrderId = 3, mQuantity = 4, mRemarks = "for JO" };
            int myId = IssuanceReservationManager.Save(myReservation);
            IssuanceReservation myFound = IssuanceReservationManager.GetItem(myId);
            // GetItem is expected to join the receiving number, supplier name, product name and
            // unit onto the reservation.
            Assert.Equal(new[] { ReceivingManager.GetItem(myReceivingId).mNumber, myCode, "Bearing", "pc" }, new[] { myFound.mRrNumber, myFound.mSupplier, myFound.mName, myFound.mUnit });
            // 6 available is the 10 received less the 4 reserved.
            Assert.Equal(6, myFound.mAvailableQtyReserve);

            myReservation.mQuantity = 7;
            myReservation.mReservedBy = "clerk";
            IssuanceReservationManager.Save(myReservation);
            // With the reservation raised to 7, 10 − 7 leaves 3, and GetItemDetail is expected to
            // give it too.
            Assert.Equal(3, IssuanceReservationManager.GetItemDetail(myId).mAvailableQtyReserve);
            // mIsReserved together with a range of today is expected to find the changed
            // reservation.
            IssuanceReservationCriteria myReserved = new IssuanceReservationCriteria { mIsReserved = true, mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            IssuanceReservationCollection myReservations = IssuanceReservationManager.GetList(myReserved);
            // mReservedQty carries the reserved quantity, 7 after the change.
            Assert.Equal(7, Assert.Single(myReservations, r => r.mId == myId).mReservedQty);
            Assert.Equal(myReservations.Count, IssuanceReservationManager.SelectCountForGetList(myReserved));

            Assert.Equal(myId, IssuanceReservationManager.Delete(myReservation));
            Assert.Null(IssuanceReservationManager.GetItem(myId));
        }
    }
}
