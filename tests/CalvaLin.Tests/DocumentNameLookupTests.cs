/*
 * Builds one set of linked records (three personnel, a unit, a currency, a product, a supplier and
 * a customer), saves a chain of documents that point at them, and reads each document back through
 * its manager to check the joined names, numbers and signatures. One code from Database.NewCode
 * serves as every code and last name, so each expected string is built from it, and the single-row
 * asserts match only this run's rows. Documents feed later ones: the customer order's line goes
 * into the delivery receipt, the receipt into the sales invoice, and the invoice into the
 * collection receipt, so the steps must run in this order.
 */
using System;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The names, numbers and signatures that cancelled NCMs, canvasses, customer orders, delivery
    /// receipts, collection receipts and quotations read from the personnel, products, units,
    /// currencies, suppliers, customers and documents they point at, through the managers as a
    /// screen calls them, against the PostgreSQL database.
    /// </summary>
    public class DocumentNameLookupTests
    {
        [Fact]
        public void SalesAndCanvassDocumentsShowTheirNames()
        {
            // This code is the code, the last name and the name suffix for every record below, so
            // "Ana " + myCode is the preparer's full name as the stored documents report it.
            string myCode = Database.NewCode();
            DateTime myDate = new DateTime(2031, 3, 14);
            // Only the preparer gets a signature; the checker's stays unset, so the canvass check
            // can tell a stored signature from a missing one.
            byte[] mySignature = { 7, 8, 9 };
            Personnel myPreparer = new Personnel { mFirstName = "Ana", mLastName = myCode, mDesignation = "Buyer", mSignatureImg = mySignature };
            Personnel myChecker = new Personnel { mFirstName = "Ben", mLastName = myCode, mDesignation = "Supervisor" };
            Personnel myApprover = new Personnel { mFirstName = "Cora", mLastName = myCode, mDesignation = "Manager" };
            // Save's result is ignored here, and the test relies on it filling in mId on the
            // object passed, because every later reference to a person uses that mId.
            PersonnelManager.Save(myPreparer);
            PersonnelManager.Save(myChecker);
            PersonnelManager.Save(myApprover);
            int myUnitId = UnitManager.Save(new Unit { mCode = myCode, mName = "Box " + myCode });
            int myCurrencyId = CurrencyManager.Save(new Currency { mCode = myCode, mName = "Peso " + myCode });
            // The product points at the unit and currency just saved, and the order, receipt and
            // invoice lines below read that unit's and currency's names through it.
            int myProductId = ProductDB.Save(new Product { mCode = myCode, mName = "Item " + myCode, mUnitId = myUnitId, mCurrencyId = myCurrencyId });
            Supplier mySupplier = new Supplier { mCode = myCode, mName = "Supplier " + myCode };
            // As with personnel, mySupplier.mId is read after this call, so Save must set it on
            // the object.
            SupplierManager.Save(mySupplier);
            int myCustomerId = CustomerManager.Save(new BusinessEntities.Customer { mCode = myCode, mName = "Customer " + myCode, mAddress = "Cebu", mTinNo = "TIN-" + myCode });

            // A request to cancel an NCM shows the NCM's number and its line's product.
            NonConfirmingMaterials myReport = new NonConfirmingMaterials
            {
                mDate = myDate, mReceivingNo = myCode,
                mNonConfirmingMaterialsDetailCollection = new NonConfirmingMaterialsDetailCollection
                {
                    new NonConfirmingMaterialsDetail { mProductId = myProductId, mBatchQuantity = 3m, mInventoryUnit = "box" }
                }
            };
            // The test gives the report no number, so the number checked below is the one the save
            // assigns, and the save also writes the new mId back onto myReport.
            Database.ClosingMessages(() => NonConfirmingMaterialsManager.Save(myReport));
            // The cancel request points at the NCM by the mId that the save wrote back onto
            // myReport.
            CanceledNcm myCancel = new CanceledNcm { mNcmId = myReport.mId, mDate = myDate, mRemarks = "", mStatus = "For Approval" };
            // CanceledNcmManager.Save returns the new id, which goes straight into GetItem, so the
            // asserts read the row as stored with its joined fields.
            CanceledNcm myStoredCancel = CanceledNcmManager.GetItem(CanceledNcmManager.Save(myCancel));
            // The NCM number is compared with a fresh read of the NCM rather than a fixed string,
            // since the save generated it; only its "NCM-" prefix is fixed.
            Assert.Equal(NonConfirmingMaterialsManager.GetItem(myReport.mId).mNumber, myStoredCancel.mNcmNo);
            Assert.StartsWith("NCM-", myStoredCancel.mNcmNo);
            // The product code and name come from the NCM's single line, which names myProductId.
            Assert.Equal(myCode, myStoredCancel.mProductCode);
            Assert.Equal("Item " + myCode, myStoredCancel.mProductName);

            // A canvass shows its people, their designations and signatures, its purchase request's
            // number; its line the product's code, the unit and the preparer; its quote the supplier.
            int myRequestId = PurchaseRequestManager.Save(new PurchaseRequest { mDate = myDate, mDateRequired = myDate, mCanvassId = "", mPurpose = "", mPaymentTerms = "", mBrowseBtnFrom = "", mRsmNumber = "" });
            // The checker is also the requester, and the approver is also the disapprover, so the
            // name asserts expect "Ben" and "Cora" twice each.
            Canvass myCanvass = new Canvass
            {
                mDatePrepared = myDate, mDateNeeded = myDate, mStatus = "For Canvassing", mRemarks = "",
                mRequestedById = myChecker.mId, mPreparedById = myPreparer.mId, mCheckedById = myChecker.mId,
                mApprovedById = myApprover.mId, mDisapprovedById = myApprover.mId, mPurchaseRequestId = myRequestId,
                mCanvassDetailCollection = new CanvassDetailCollection
                {
                    new CanvassDetail { mProductId = myProductId, mProductName = "Item " + myCode, mQuantity = 5m, mUnitId = myUnitId }
                }
            };
            int myCanvassId = CanvassManager.Save(myCanvass);
            Canvass myStoredCanvass = CanvassManager.GetItem(myCanvassId);
            Assert.Equal("Ben " + myCode, myStoredCanvass.mRequestedByName);
            Assert.Equal("Ana " + myCode, myStoredCanvass.mPreparedByName);
            Assert.Equal("Ben " + myCode, myStoredCanvass.mCheckedByName);
            Assert.Equal("Cora " + myCode, myStoredCanvass.mApprovedByName);
            Assert.Equal("Cora " + myCode, myStoredCanvass.mDisapprovedByName);
            // Designations come from each person's mDesignation, read through the canvass's
            // preparer, checker and approver ids.
            Assert.Equal("Buyer", myStoredCanvass.PreparedByDesignation);
            Assert.Equal("Supervisor", myStoredCanvass.CheckedByDesignation);
            Assert.Equal("Manager", myStoredCanvass.ApprovedByDesignation);
            Assert.Equal(PurchaseRequestManager.GetItem(myRequestId).mNumber, myStoredCanvass.mPurchaseRequestNo);
            Assert.StartsWith("PR-", myStoredCanvass.mPurchaseRequestNo);
            // GetListCanvassSignatories is called without a filter, so this canvass is picked out
            // by id; its preparer's bytes must match exactly, and the checker's signature, never
            // set, comes back null.
            Canvass mySigned = Assert.Single(CanvassManager.GetListCanvassSignatories(), c => c.mId == myCanvassId);
            Assert.Equal(mySignature, mySigned.mPreparedBySignature);
            Assert.Null(mySigned.mCheckedBySignature);
            // The canvass was saved with one line, so the by-canvass list must hold exactly that
            // line; its preparer name matches the canvass's preparer.
            CanvassDetail myCanvassLine = Assert.Single(CanvassDetailManager.GetList(new CanvassDetailCriteria { mCanvassId = myCanvassId }));
            Assert.Equal(myCode, myCanvassLine.mProductCode);
            Assert.Equal("Box " + myCode, myCanvassLine.mUnitName);
            Assert.Equal("Ana " + myCode, myCanvassLine.mPreparedByName);
            // The supplier quote is saved against the stored line's id but listed by the canvass
            // id, so the list reaches the canvass through the line.
            CanvassDetailSupplierManager.Save(new CanvassDetailSupplier { mCanvassDetailId = myCanvassLine.mId, mSupplierId = mySupplier.mId, mPrice = 2m, mSupplierQuantity = 5m });
            Assert.Equal("Supplier " + myCode, Assert.Single(CanvassDetailSupplierManager.GetList(new CanvassDetailSupplierCriteria { mCanvassId = myCanvassId })).mSupplierName);

            // A customer's order shows who received and checked it; its line the product's code,
            // name, unit and currency.
            CustomerPO myOrder = new CustomerPO
            {
                mNumber = "PO-" + myCode, mDate = myDate, mRemarks = "", mCustomerId = myCustomerId,
                mReceivedById = myPreparer.mId, mCheckedById = myChecker.mId,
                mCustomerPODetailCollection = new CustomerPODetailCollection
                {
                    new CustomerPODetail { mProductId = myProductId, mQuantity = 2, mUnitPrice = 3m }
                }
            };
            // Unlike the generated numbers above, the order number is set by the test; the save
            // writes mId back, and that id is used for the read and the line lookup.
            Database.ClosingMessages(() => CustomerPOManager.Save(myOrder));
            CustomerPO myStoredOrder = CustomerPOManager.GetItem(myOrder.mId);
            Assert.Equal("Ana " + myCode, myStoredOrder.mReceivedByName);
            Assert.Equal("Ben " + myCode, myStoredOrder.mCheckedByName);
            CustomerPODetail myOrderLine = Assert.Single(CustomerPODetailManager.GetList(new CustomerPODetailCriteria { mCustomerPOId = myOrder.mId }));
            // On order lines the product code is in mCode and the currency's name is in mCurrency.
            Assert.Equal(myCode, myOrderLine.mCode);
            Assert.Equal("Item " + myCode, myOrderLine.mProductName);
            Assert.Equal("Box " + myCode, myOrderLine.mUnitName);
            Assert.Equal("Peso " + myCode, myOrderLine.mCurrency);

            // A delivery receipt shows its people; its line the product's name, unit and currency.
            DeliveryReceipts myReceipt = new DeliveryReceipts
            {
                mDate = myDate, mDateReceived = myDate, mRemarks = "", mCustomerId = myCustomerId, mCustomerPoId = myOrder.mId,
                mDeliveredById = myChecker.mId, mPreparedById = myPreparer.mId, mApprovedById = myApprover.mId, mCheckedById = myChecker.mId,
                mDeliveryReceiptsDetailCollection = new DeliveryReceiptsDetailCollection
                {
                    new DeliveryReceiptsDetail { mCustomerPODetailId = myOrderLine.mId, mProductId = myProductId, mQuantity = 2, mUnitPrice = 3m }
                }
            };
            // The receipt's header points at the order and its line at the order line read back
            // above, so this save depends on the order being saved first.
            Database.ClosingMessages(() => DeliveryReceiptsManager.Save(myReceipt));
            DeliveryReceipts myStoredReceipt = DeliveryReceiptsManager.GetItem(myReceipt.mId);
            Assert.Equal("Ben " + myCode, myStoredReceipt.mDeliveredByName);
            Assert.Equal("Ana " + myCode, myStoredReceipt.mPreparedByName);
            Assert.Equal("Cora " + myCode, myStoredReceipt.mApprovedByName);
            Assert.Equal("Ben " + myCode, myStoredReceipt.mCheckedByName);
            DeliveryReceiptsDetail myReceiptLine = Assert.Single(DeliveryReceiptsDetailManager.GetList(new DeliveryReceiptsDetailCriteria { mDeliveryreceiptsId = myReceipt.mId }));
            Assert.Equal("Item " + myCode, myReceiptLine.mProductName);
            Assert.Equal("Box " + myCode, myReceiptLine.mUnitName);
            Assert.Equal("Peso " + myCode, myReceiptLine.mCurrency);
            // Besides the currency's name, the line carries the currency id, which must equal the
            // id CurrencyManager.Save returned for the product's currency.
            Assert.Equal(myCurrencyId, myReceiptLine.mCurrencyId);

            // A collection receipt for the invoice of that delivery shows the invoice's customer,
            // its people and the preparer's signature; its line the invoice's and delivery's numbers
            // and the invoice's amount.
            SalesInvoice myInvoice = new SalesInvoice
            {
                mDate = myDate, mDateReceived = myDate, mCustomerId = myCustomerId, mDeliveryReceiptsId = myReceipt.mId, mPost = true,
                mSalesInvoiceDetailCollection = new SalesInvoiceDetailCollection
                {
                    new SalesInvoiceDetail { mProductId = myProductId, mQuantity = 2, mUnitPrice = 3m }
                }
            };
            // The invoice points at the delivery receipt and has mPost set; its one line, quantity
            // 2 at unit price 3, gives the 6 collected below.
            Database.ClosingMessages(() => SalesInvoiceManager.Save(myInvoice));
            // Header and line both name the invoice through mAccountsReceivableId, and the
            // customer's name, address and TIN are read through that invoice's customer.
            CollectionReceipts myCollection = new CollectionReceipts
            {
                mDate = myDate, mCheckNo = "", mAccountsReceivableId = myInvoice.mId,
                mPreparedById = myPreparer.mId, mCheckedById = myChecker.mId, mApprovedById = myApprover.mId,
                mCollectionReceiptsDetailCollection = new CollectionReceiptsDetailCollection
                {
                    new CollectionReceiptsDetail { mAccountsReceivableId = myInvoice.mId, mAmount = 6m, mAmountPaid = 6m }
                }
            };
            Database.ClosingMessages(() => CollectionReceiptsManager.Save(myCollection));
            CollectionReceipts myStoredCollection = CollectionReceiptsManager.GetItem(myCollection.mId);
            Assert.Equal("Customer " + myCode, myStoredCollection.mCustomerName);
            Assert.Equal("Cebu", myStoredCollection.mAddress);
            Assert.Equal("TIN-" + myCode, myStoredCollection.mTinNo);
            Assert.Equal("Ana " + myCode, myStoredCollection.mPreparedByName);
            Assert.Equal("Ben " + myCode, myStoredCollection.mCheckedByName);
            Assert.Equal("Cora " + myCode, myStoredCollection.mApprovedByName);
            // The preparer's signature is the same bytes saved on the personnel record.
            Assert.Equal(mySignature, myStoredCollection.mPreparedBySignature);
            CollectionReceiptsDetail myPayment = Assert.Single(CollectionReceiptsDetailManager.GetList(new CollectionReceiptsDetailCriteria { mCollectionReceiptsId = myCollection.mId }));
            // mSiOrNo is the invoice number that the save assigned, mTrxNo is expected to hold
            // that same value, and mDrNo is the delivery receipt's number read back above.
            Assert.Equal(SalesInvoiceManager.GetItem(myInvoice.mId).mNumber, myPayment.mSiOrNo);
            Assert.Equal(myPayment.mSiOrNo, myPayment.mTrxNo);
            Assert.Equal(myStoredReceipt.mNumber, myPayment.mDrNo);
            // 6 equals the invoice line's 2 × 3, which is also the collection line's mAmount.
            Assert.Equal(6m, myPayment.mSiAmount);

            // A quotation shows its product and people; its line the supplier.
            Quotation myQuotation = new Quotation
            {
                mProductId = myProductId, mPreparedById = myPreparer.mId, mCheckedById = myChecker.mId, mApprovedById = myApprover.mId, mTransactionNo = "",
                mQuotationDetailCollection = new QuotationDetailCollection { new QuotationDetail { mSupplierId = mySupplier.mId, mPrice = 2m } }
            };
            // Save returns the quotation's id; the product name is read through mProductId, and
            // the single detail's supplier name through mSupplierId.
            int myQuotationId = QuotationManager.Save(myQuotation);
            Quotation myStoredQuotation = QuotationManager.GetItem(myQuotationId);
            Assert.Equal("Item " + myCode, myStoredQuotation.mProductName);
            Assert.Equal("Ana " + myCode, myStoredQuotation.mPreparedByName);
            Assert.Equal("Ben " + myCode, myStoredQuotation.mCheckedByName);
            Assert.Equal("Cora " + myCode, myStoredQuotation.mApprovedByName);
            Assert.Equal("Supplier " + myCode, Assert.Single(QuotationDetailManager.GetList(new QuotationDetailCriteria { mQuotationId = myQuotationId })).mSupplierName);
        }
    }
}
