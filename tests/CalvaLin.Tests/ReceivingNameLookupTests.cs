/*
 * Builds one linked chain of documents and checks that each one reads the numbers, names, prices
 * and signatures of the documents it points to. Personnel, a supplier and a product come first. A
 * canvass with a selected supplier quote feeds a purchase request, the request's line feeds a
 * purchase order line, and that feeds a receiving line with a barcode and a reservation.
 * Separately, a customer's delivery receipt, billing statement and posted invoice feed a statement
 * of account line. Later documents take ids set by earlier saves, so the order of saves matters,
 * and cleanup deletes each document before the ones it refers to.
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
    /// The numbers, names, prices and signatures that receiving reports, their lines and barcodes,
    /// purchase requests and statement of account lines read from the documents they name, saved
    /// through the managers and read back as a screen reads them.
    /// </summary>
    public class ReceivingNameLookupTests
    {
        [Fact]
        public void ReceivingBarcodeAndRequestListsShowTheirNames()
        {
            string myCode = Database.NewCode();
            // The three people differ in designation and signature: the preparer has two bytes,
            // the checker one and the approver none. The checker also serves as requester and as
            // poster below, which is why the checker's name appears twice in the expected arrays.
            Personnel myPreparer = new Personnel { mFirstName = "Ana", mLastName = myCode, mDesignation = "Clerk", mSignatureImg = new byte[] { 1, 2 } };
            Personnel myChecker = new Personnel { mFirstName = "Ben", mLastName = myCode, mDesignation = "Buyer", mSignatureImg = new byte[] { 3 } };
            Personnel myApprover = new Personnel { mFirstName = "Cy", mLastName = myCode, mDesignation = "Manager" };
            PersonnelManager.Save(myPreparer);
            PersonnelManager.Save(myChecker);
            PersonnelManager.Save(myApprover);
            Supplier mySupplier = new Supplier { mCode = myCode, mName = "Supplier " + myCode };
            SupplierManager.Save(mySupplier);
            // The product is saved through the data layer directly, and that call returns its id.
            int myProductId = ProductDB.Save(new Product { mCode = myCode, mName = "Item " + myCode });

            // A canvass quote, a request made from the canvass and an order of 6 made from the request.
            Canvass myCanvass = new Canvass
            {
                mDatePrepared = DateTime.Today, mDateNeeded = DateTime.Today, mStatus = "Approved",
                mCanvassDetailCollection = new CanvassDetailCollection { new CanvassDetail { mProductId = myProductId, mQuantity = 10m } }
            };
            // The first canvass save stores the line, whose id the supplier quote then needs.
            int myCanvassId = CanvassManager.Save(myCanvass);
            CanvassDetail myCanvassLine = Assert.Single(CanvassDetailManager.GetList(new CanvassDetailCriteria { mCanvassId = myCanvassId }));
            // The second save carries no line collection, only a selected quote for that line at
            // 2.5 for 10 units.
            myCanvass.mCanvassDetailCollection = null;
            myCanvass.mCanvassDetailSupplierCollection = new CanvassDetailSupplierCollection
            {
                new CanvassDetailSupplier { mCanvassDetailId = myCanvassLine.mId, mSupplierId = mySupplier.mId, mPrice = 2.5m, mCurrencyId = 7, mSupplierQuantity = 10m, mSupplierSelected = true }
            };
            // ClosingMessages runs the save; the count of messages is not checked here.
            Database.ClosingMessages(() => CanvassManager.Save(myCanvass));
            CanvassDetailSupplier myQuote = Assert.Single(CanvassDetailSupplierManager.GetList(new CanvassDetailSupplierCriteria { mCanvassId = myCanvassId }));
            // mCanvassId is a string on the request, hence the ToString.
            PurchaseRequest myRequest = new PurchaseRequest
            {
                mDate = DateTime.Today, mDateRequired = DateTime.Today, mCanvassId = myCanvassId.ToString(), mPurpose = "", mPaymentTerms = "", mBrowseBtnFrom = "", mRsmNumber = "",
                mRequestedById = myChecker.mId, mPreparedById = myPreparer.mId, mCheckedById = myChecker.mId, mApprovedById = myApprover.mId,
                mPurchaseRequestDetailCollection = new PurchaseRequestDetailCollection
                {
                    new PurchaseRequestDetail { mProductId = myProductId, mQuantity = 10m, mCanvassDetailSupplierId = myQuote.mId }
                }
            };
            // Save sets myRequest.mId, which the line lookup and the order both use.
            PurchaseRequestManager.Save(myRequest);
            PurchaseRequestDetail myRequestLine = Assert.Single(PurchaseRequestDetailManager.GetList(new PurchaseRequestDetailCriteria { mPurchaseRequestId = myRequest.mId }));
            // The order line points at the request line and orders 6 of the 10 requested.
            PurchaseOrder myOrder = new PurchaseOrder
            {
                mDate = DateTime.Today, mDeliveryDate = DateTime.Today, mShipmentDate = DateTime.Today, mGoodThruDate = DateTime.Today, mPurpose = "Stock",
                mSupplierId = mySupplier.mId, mPurchaseRequestId = myRequest.mId,
                mPurchaseOrderDetailCollection = new PurchaseOrderDetailCollection
                {
                    new PurchaseOrderDetail { mProductId = myProductId, mQuantity = 6, mPrice = 2.5m, mPurchaseRequestDetailId = myRequestLine.mId }
                }
            };
            PurchaseOrderManager.Save(myOrder);
            string myOrderNo = PurchaseOrderManager.GetItem(myOrder.mId).mNumber;
            int myOrderLineId = Assert.Single(PurchaseOrderDetailManager.GetList(new PurchaseOrderDetailCriteria { mPurchaseOrderId = myOrder.mId })).mId;

            PurchaseRequest myStoredRequest = PurchaseRequestManager.GetItem(myRequest.mId);
            // The request resolves both its canvass number and the number of the order made from
            // it.
            Assert.Equal(new[] { CanvassManager.GetItem(myCanvassId).mNumber, myOrderNo }, new[] { myStoredRequest.mCanvassNo, myStoredRequest.mPurchaseOrderNo });
            // Each name is first and last name joined by a space, in the order requested by,
            // prepared by, checked by, approved by.
            Assert.Equal(new[] { "Ben " + myCode, "Ana " + myCode, "Ben " + myCode, "Cy " + myCode },
                new[] { myStoredRequest.mRequestedByName, myStoredRequest.mPreparedByName, myStoredRequest.mCheckedByName, myStoredRequest.mApprovedByName });
            Assert.Equal(new[] { "Clerk", "Buyer", "Manager" },
                new[] { myStoredRequest.PreparedByDesignation, myStoredRequest.CheckedByDesignation, myStoredRequest.ApprovedByDesignation });
            // Signatures come from a separate signatories list. This request's row there must
            // carry the preparer's and the checker's bytes.
            PurchaseRequest mySigned = Assert.Single(PurchaseRequestManager.GetListPurchaseRequestSignatories(), r => r.mId == myRequest.mId);
            Assert.Equal(new byte[] { 1, 2 }, mySigned.mPreparedBySignature);
            Assert.Equal(new byte[] { 3 }, mySigned.mCheckedBySignature);
            PurchaseRequestDetail myOrderedLine = Assert.Single(PurchaseRequestDetailManager.GetList(new PurchaseRequestDetailCriteria { mPurchaseRequestId = myRequest.mId }));
            // The request line shows the ordered quantity of 6 from the order line, and the price
            // of 2.5 and the currency id from the selected quote.
            Assert.Equal(new[] { 6m, 2.5m }, new[] { myOrderedLine.mPoQuantity, myOrderedLine.mCanvassDetailSupplierPrice });
            Assert.Equal(7, myOrderedLine.mCanvassDetailCurrencyId);

            // A receiving report of 4 of the order's 6, its barcode and a reservation of 3 of it.
            Receiving myReceiving = new Receiving
            {
                mPurchaseOrderId = myOrder.mId, mSupplierId = mySupplier.mId, mInvoiceNo = myCode, mDrNo = "", mIedNo = "", mRemarks = "",
                mPreparedById = myPreparer.mId, mCheckedById = myChecker.mId, mApprovedById = myApprover.mId, mPostedById = myChecker.mId,
                mReceivingDetailCollection = new ReceivingDetailCollection
                {
                    new ReceivingDetail { mPurchaseOrderDetailId = myOrderLineId, mProductId = myProductId, mProductName = "Item " + myCode, mQuantity = 4m, mPrice = 2.5m, mUnitName = "pc" }
                }
            };
            // Receives 4 of the 6 ordered, against the order line.
            ReceivingManager.Save(myReceiving);
            Receiving myStoredReceiving = ReceivingManager.GetItem(myReceiving.mId);
            // The report looks up the order number and supplier name from its ids, and the names
            // and signatures from its personnel ids.
            Assert.Equal(new[] { myOrderNo, "Supplier " + myCode }, new[] { myStoredReceiving.mPurchaseOrderNo, myStoredReceiving.mSupplierName });
            Assert.Equal(new[] { "Ana " + myCode, "Ben " + myCode, "Cy " + myCode, "Ben " + myCode },
                new[] { myStoredReceiving.mPreparedByName, myStoredReceiving.mCheckedByName, myStoredReceiving.mApprovedByName, myStoredReceiving.mPostedByName });
            Assert.Equal(new byte[] { 1, 2 }, myStoredReceiving.mPreparedBySignature);
            Assert.Equal(new byte[] { 3 }, myStoredReceiving.mCheckedBySignature);
            ReceivingDetail myReceivedLine = Assert.Single(ReceivingDetailManager.GetList(new ReceivingDetailCriteria { mReceivingId = myReceiving.mId }));
            Assert.Equal(myCode, myReceivedLine.mProductCode);
            // The ordered 6 comes from the order line. The ongoing quantity is what remains: 6 − 4
            // = 2.
            Assert.Equal(new[] { 6m, 2m }, new[] { myReceivedLine.mOrderedQty, myReceivedLine.mOngoingQty });

            ReceiptsMaterialBarcode myBarcode = new ReceiptsMaterialBarcode
            {
                mReceivingDetailId = myReceivedLine.mId, mNumber = myCode, mPackNo = 1, mQuantity = 4, mPackaging = 1, mGenerateCode = "", mSerialNo = ""
            };
            ReceiptsMaterialBarcodeManager.Save(myBarcode);
            // Reserves 3 of the 4 received on the same receiving line.
            IssuanceReservation myReservation = new IssuanceReservation { mReceivingDetailId = myReceivedLine.mId, mJobOrderId = 1, mQuantity = 3, mRemarks = "" };
            IssuanceReservationManager.Save(myReservation);
            ReceiptsMaterialBarcode myStoredBarcode = ReceiptsMaterialBarcodeManager.GetItem(myBarcode.mId);
            // The barcode follows its receiving line up to the order number, the supplier name and
            // the product code. It shows the reservation's 3 as mReservedQty.
            Assert.Equal(new[] { myOrderNo, "Supplier " + myCode, myCode }, new[] { myStoredBarcode.mPoNumber, myStoredBarcode.mSupplier, myStoredBarcode.mCode });
            Assert.Equal(3, myStoredBarcode.mReservedQty);

            // A statement of account line taken from an invoice item whose delivery receipt is billed.
            int myCustomerId = CustomerManager.Save(new Customer { mCode = myCode, mName = "Customer " + myCode });
            DeliveryReceipts myDelivery = new DeliveryReceipts { mDate = DateTime.Now, mCustomerId = myCustomerId };
            Database.ClosingMessages(() => DeliveryReceiptsManager.Save(myDelivery));
            // The billing statement and the invoice below point at the same delivery receipt. That
            // shared link is how the statement line reaches the billing number.
            SalesBillingStatement myBilling = new SalesBillingStatement { mDate = DateTime.Now, mDeliveryReceiptsId = myDelivery.mId };
            Database.ClosingMessages(() => SalesBillingStatementManager.Save(myBilling));
            SalesInvoice myInvoice = new SalesInvoice
            {
                mDate = DateTime.Now, mDateReceived = DateTime.Now, mCustomerId = myCustomerId, mDeliveryReceiptsId = myDelivery.mId, mPost = true,
                mSalesInvoiceDetailCollection = new SalesInvoiceDetailCollection { new SalesInvoiceDetail { mProductId = myProductId, mQuantity = 2, mUnitPrice = 5m } }
            };
            Database.ClosingMessages(() => SalesInvoiceManager.Save(myInvoice));
            string myInvoiceNo = SalesInvoiceManager.GetItem(myInvoice.mId).mNumber;
            int myInvoiceLineId = Assert.Single(SalesInvoiceDetailManager.GetList(new SalesInvoiceDetailCriteria { mSalesinvoiceId = myInvoice.mId })).mId;
            // The statement line's mArOutstandingBalId holds the invoice line's id; 2 units at 5
            // give an amount of 10.
            StatementOfAccounts myStatement = new StatementOfAccounts
            {
                mCustomerId = myCustomerId,
                mStatementOfAccountsDetailCollection = new StatementOfAccountsDetailCollection
                {
                    new StatementOfAccountsDetail { mArOutstandingBalId = myInvoiceLineId, mProductId = myProductId, mQuantity = 2m, mUnitPrice = 5m, mAmount = 10m }
                }
            };
            StatementOfAccountsManager.Save(myStatement);
            StatementOfAccountsDetail myStatementLine = Assert.Single(StatementOfAccountsDetailManager.GetList(new StatementOfAccountsDetailCriteria { mSoaId = myStatement.mId }));
            // The line resolves the billing number and carries the invoice number as both its
            // reference and its document number.
            Assert.Equal(new[] { SalesBillingStatementManager.GetItem(myBilling.mId).mNumber, myInvoiceNo, myInvoiceNo },
                new[] { myStatementLine.mBillingNo, myStatementLine.mRefNo, myStatementLine.mDocNo });
            // GetItem resolves the document number the same way GetList does.
            Assert.Equal(myInvoiceNo, StatementOfAccountsDetailManager.GetItem(myStatementLine.mId).mDocNo);

            // Cleanup runs in reverse of creation, each document before those it refers to.
            StatementOfAccountsManager.Delete(myStatement);
            SalesInvoiceManager.Delete(myInvoice);
            SalesBillingStatementManager.Delete(myBilling);
            IssuanceReservationManager.Delete(myReservation);
            ReceiptsMaterialBarcodeManager.Delete(myBarcode);
            ReceivingManager.Delete(myReceiving);
            PurchaseOrderManager.Delete(myOrder);
            PurchaseRequestManager.Delete(myRequest);
            CanvassDetailSupplierManager.Delete(myQuote);
            CanvassDetailManager.Delete(myCanvassLine);
            CanvassManager.Delete(myCanvass);
            SupplierManager.Delete(mySupplier);
        }
    }
}
