/*
 * Purchase memo headers are tested on a purchase order that NewReceivedOrder builds with a
 * supplier, a person and one receiving report, so a memo read back can be checked for the names
 * and numbers it pulls from those rows. Each memo save runs inside Database.ClosingMessages and
 * must show one message, for the insert as for the update. The signatory test saves a person with
 * signature bytes and checks that GetListPurchaseOrderSignatories hands them back for the order's
 * preparer and noter.
 */
using System;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The business layer's calls of purchase credit and debit memo headers and of the purchase
    /// orders' signatories, through the managers as a screen calls them, against the PostgreSQL
    /// database.
    /// </summary>
    public class MemoHeaderAndSignatoryJobTests
    {
        /// <summary>
        /// A supplier, a person and a purchase order of that supplier with one receiving report;
        /// returns the order's id, and the report's number in myRrNumber.
        /// </summary>
        private static int NewReceivedOrder(string myCode, out int mySupplierId, out int myPersonId, out string myRrNumber)
        {
            // Every id comes from a Save return value; the order refers to the supplier, and the
            // receiving report to the order.
            mySupplierId = SupplierManager.Save(new Supplier { mCode = myCode, mName = "Supplier " + myCode });
            myPersonId = PersonnelManager.Save(new Personnel { mFirstName = "Ana", mLastName = myCode });
            int myOrderId = PurchaseOrderManager.Save(new PurchaseOrder { mDate = DateTime.Today, mSupplierId = mySupplierId });
            int myReceivingId = ReceivingManager.Save(new Receiving { mPurchaseOrderId = myOrderId, mInvoiceNo = "", mDrNo = "", mIedNo = "", mRemarks = "" });
            // The receiving report's number is read back, as the test never sets it.
            myRrNumber = ReceivingManager.GetItem(myReceivingId).mNumber;
            return myOrderId;
        }

        [Fact]
        public void PurchaseCreditMemoIsChangedListedAndDeleted()
        {
            string myCode = Database.NewCode();
            int myOrderId = NewReceivedOrder(myCode, out int mySupplierId, out int myPersonId, out string myRrNumber);
            PurchaseCreditMemo myNew = new PurchaseCreditMemo
            {
                mDate = DateTime.Now, mNumber = "PCM-" + myCode, mSupplierId = mySupplierId, mPurchaseOrderId = myOrderId, mAmount = 150, mPreparedById = myPersonId
            };
            // The message count shows the insert ran; mId is then taken from the entity Save
            // filled in.
            Assert.Equal(1, Database.ClosingMessages(() => PurchaseCreditMemoManager.Save(myNew)));
            int myId = myNew.mId;
            PurchaseCreditMemo myMemo = PurchaseCreditMemoManager.GetItem(myId);
            // Supplier name, the preparer's first and last names, order number and report number
            // all come from rows made by NewReceivedOrder.
            Assert.Equal("Supplier " + myCode, myMemo.mSupplierIdName);
            Assert.Equal("Ana " + myCode, myMemo.mPreparedByName);
            Assert.Equal(PurchaseOrderManager.GetItem(myOrderId).mNumber, myMemo.mPurchaseOrderNumber);
            // The report number matches although the memo was given only the order's id.
            Assert.Equal(myRrNumber, myMemo.mReceivingNo);

            myMemo.mAmount = 120;
            // Changing the amount to 120 and saving again is an update and also shows one message.
            Assert.Equal(1, Database.ClosingMessages(() => PurchaseCreditMemoManager.Save(myMemo)));
            PurchaseCreditMemoCriteria myToday = new PurchaseCreditMemoCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            // mDate was DateTime.Now, so a range of today on both ends finds the memo.
            Assert.Equal(120m, Assert.Single(PurchaseCreditMemoManager.GetList(myToday), m => m.mId == myId).mAmount);
            Assert.Equal(PurchaseCreditMemoManager.GetList(myToday).Count, PurchaseCreditMemoManager.SelectCountForGetList(myToday));

            Assert.Equal(myId, PurchaseCreditMemoManager.Delete(myMemo));
            Assert.Null(PurchaseCreditMemoManager.GetItem(myId));
        }

        [Fact]
        public void PurchaseDebitMemoIsChangedListedAndDeleted()
        {
            string myCode = Database.NewCode();
            // The report number is not needed here, so it is discarded.
            int myOrderId = NewReceivedOrder(myCode, out int mySupplierId, out int myPersonId, out _);
            PurchaseDebitMemo myNew = new PurchaseDebitMemo
            {
                mDate = DateTime.Now, mNumber = "PDM-" + myCode, mSupplierId = mySupplierId, mPurchaseOrderId = myOrderId, mAmount = 150, mPreparedById = myPersonId
            };
            Assert.Equal(1, Database.ClosingMessages(() => PurchaseDebitMemoManager.Save(myNew)));
            int myId = myNew.mId;
            PurchaseDebitMemo myMemo = PurchaseDebitMemoManager.GetItem(myId);
            Assert.Equal("Supplier " + myCode, myMemo.mSupplierIdName);
            Assert.Equal(PurchaseOrderManager.GetItem(myOrderId).mNumber, myMemo.mPurchaseOrderIdNumber);

            // mParticulars is the field this update changes.
            myMemo.mParticulars = "Damaged";
            Assert.Equal(1, Database.ClosingMessages(() => PurchaseDebitMemoManager.Save(myMemo)));
            PurchaseDebitMemoCriteria myToday = new PurchaseDebitMemoCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            Assert.Equal("Damaged", Assert.Single(PurchaseDebitMemoManager.GetList(myToday), m => m.mId == myId).mParticulars);
            Assert.Equal(PurchaseDebitMemoManager.GetList(myToday).Count, PurchaseDebitMemoManager.SelectCountForGetList(myToday));

            Assert.Equal(myId, PurchaseDebitMemoManager.Delete(myMemo));
            Assert.Null(PurchaseDebitMemoManager.GetItem(myId));
        }

        [Fact]
        public void PurchaseOrderSignatoriesCarryThePeoplesSignatures()
        {
            string myCode = Database.NewCode();
            // The same person is both preparer and noter, so both signatures must come back as
            // these bytes.
            int myPersonId = PersonnelManager.Save(new Personnel { mLastName = myCode, mSignatureImg = new byte[] { 10, 11, 12 } });
            int myOrderId = PurchaseOrderManager.Save(new PurchaseOrder { mDate = DateTime.Today, mPreparedById = myPersonId, mNotedById = myPersonId });

            // The signatories list takes no criteria, so the order is found by its id.
            PurchaseOrder myOrder = Assert.Single(PurchaseOrderManager.GetListPurchaseOrderSignatories(), o => o.mId == myOrderId);
            Assert.Equal(new byte[] { 10, 11, 12 }, myOrder.mPreparedBySignature);
            Assert.Equal(new byte[] { 10, 11, 12 }, myOrder.mNotedBySignature);
            // No approver was given, so that signature comes back null.
            Assert.Null(myOrder.mApprovedBySignature);
        }
    }
}
