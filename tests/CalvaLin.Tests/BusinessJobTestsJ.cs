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
    public class BusinessJobTestsJ
    {
        /// <summary>
        /// A supplier, a person and a purchase order of that supplier with one receiving report;
        /// returns the order's id, its number in myCode's form.
        /// </summary>
        private static int NewReceivedOrder(string myCode, out int mySupplierId, out int myPersonId)
        {
            mySupplierId = (int)Database.Scalar("INSERT INTO supplier (code, name) VALUES (@p0, @p1) RETURNING id", myCode, "Supplier " + myCode);
            myPersonId = (int)Database.Scalar("INSERT INTO personnel (first_name, last_name) VALUES ('Ana', @p0) RETURNING id", myCode);
            int myOrderId = (int)Database.Scalar("INSERT INTO syba_purchaseorder (number, supplier_id) VALUES (@p0, @p1) RETURNING id", "PO-" + myCode, mySupplierId);
            Database.Scalar("INSERT INTO syba_receiving (number, purchase_order_id) VALUES (@p0, @p1) RETURNING id", "RR-" + myCode, myOrderId);
            return myOrderId;
        }

        [Fact]
        public void PurchaseCreditMemoIsChangedListedAndDeleted()
        {
            string myCode = Database.NewCode();
            int myOrderId = NewReceivedOrder(myCode, out int mySupplierId, out int myPersonId);
            PurchaseCreditMemo myNew = new PurchaseCreditMemo
            {
                mDate = DateTime.Now, mNumber = "PCM-" + myCode, mSupplierId = mySupplierId, mPurchaseOrderId = myOrderId, mAmount = 150, mPreparedById = myPersonId
            };
            Assert.Equal(1, Database.ClosingMessages(() => PurchaseCreditMemoManager.Save(myNew)));
            int myId = myNew.mId;
            PurchaseCreditMemo myMemo = PurchaseCreditMemoManager.GetItem(myId);
            Assert.Equal("Supplier " + myCode, myMemo.mSupplierIdName);
            Assert.Equal("Ana " + myCode, myMemo.mPreparedByName);
            Assert.Equal("PO-" + myCode, myMemo.mPurchaseOrderNumber);
            Assert.Equal("RR-" + myCode, myMemo.mReceivingNo);

            myMemo.mAmount = 120;
            Assert.Equal(1, Database.ClosingMessages(() => PurchaseCreditMemoManager.Save(myMemo)));
            PurchaseCreditMemoCriteria myToday = new PurchaseCreditMemoCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            Assert.Equal(120m, Assert.Single(PurchaseCreditMemoManager.GetList(myToday), m => m.mId == myId).mAmount);
            Assert.Equal(PurchaseCreditMemoManager.GetList(myToday).Count, PurchaseCreditMemoManager.SelectCountForGetList(myToday));

            Assert.Equal(myId, PurchaseCreditMemoManager.Delete(myMemo));
            Assert.Null(PurchaseCreditMemoManager.GetItem(myId));
        }

        [Fact]
        public void PurchaseDebitMemoIsChangedListedAndDeleted()
        {
            string myCode = Database.NewCode();
            int myOrderId = NewReceivedOrder(myCode, out int mySupplierId, out int myPersonId);
            PurchaseDebitMemo myNew = new PurchaseDebitMemo
            {
                mDate = DateTime.Now, mNumber = "PDM-" + myCode, mSupplierId = mySupplierId, mPurchaseOrderId = myOrderId, mAmount = 150, mPreparedById = myPersonId
            };
            Assert.Equal(1, Database.ClosingMessages(() => PurchaseDebitMemoManager.Save(myNew)));
            int myId = myNew.mId;
            PurchaseDebitMemo myMemo = PurchaseDebitMemoManager.GetItem(myId);
            Assert.Equal("Supplier " + myCode, myMemo.mSupplierIdName);
            Assert.Equal("PO-" + myCode, myMemo.mPurchaseOrderIdNumber);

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
            int myPersonId = (int)Database.Scalar("INSERT INTO personnel (last_name, signature_img) VALUES (@p0, decode('0a0b0c', 'hex')) RETURNING id", myCode);
            int myOrderId = (int)Database.Scalar("INSERT INTO syba_purchaseorder (number, prepared_by_id, noted_by_id) VALUES (@p0, @p1, @p1) RETURNING id", "PO-" + myCode, myPersonId);

            PurchaseOrder myOrder = Assert.Single(PurchaseOrderManager.GetListPurchaseOrderSignatories(), o => o.mId == myOrderId);
            Assert.Equal(new byte[] { 10, 11, 12 }, myOrder.mPreparedBySignature);
            Assert.Equal(new byte[] { 10, 11, 12 }, myOrder.mNotedBySignature);
            Assert.Null(myOrder.mApprovedBySignature);
        }
    }
}
