/*
 * Drives the business managers end to end against the database: each test builds an entity, often
 * with its detail lines, saves it, reads it back by id, through a criteria list and through that
 * list's count, then changes it and deletes it, and ends by expecting GetItem to return null.
 * Saves that show a message box are run inside Database.ClosingMessages, which closes each box and
 * counts them, and each such save is expected to show exactly one. Codes from Database.NewCode set
 * each run's rows apart. Every list check compares the list length with SelectCountForGetList for
 * the same criteria, so both queries must filter alike.
 */
using System;
using System.Windows.Forms;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The business layer's calls for role access, returns to supplier and warehouse, replacements
    /// and the sales documents, through their managers, against the PostgreSQL database.
    /// </summary>
    public class ReturnAndSalesDocumentJobTests
    {
        [Fact]
        public void RoleAccessIsSavedWithItsRightsChangedListedAndDeleted()
        {
            // A fresh code for each run, so the role saved here differs from any left by an
            // earlier run.
            string myCode = Database.NewCode();
            // The single detail row carries no role id; the test expects Save to store it under
            // the new role, because the detail criteria below finds it by the id that Save
            // returns.
            RoleAccess myRole = new RoleAccess
            {
                mCode = myCode, mRole = "Clerk",
                mRoleAccessDetailCollection = new RoleAccessDetailCollection
                {
                    new RoleAccessDetail { mModulesId = 4, mSelect = true, mPrint = true }
                }
            };

            // Save returns the new row's id. The same object is saved again further down, and the
            // listed row with this id then reads Supervisor, so a second Save on an object is
            // expected to update its row.
            int myId = RoleAccessManager.Save(myRole);
            Assert.Equal("Clerk", RoleAccessManager.GetItem(myId).mRole);
            RoleAccessDetailCriteria myRights = new RoleAccessDetailCriteria { mRoleAccessId = myId };
            RoleAccessDetail myRight = Assert.Single(RoleAccessDetailManager.GetList(myRights));
            // mDelete was never set, so it must come back false while the two flags that were set
            // come back true.
            Assert.True(myRight.mSelect && myRight.mPrint && !myRight.mDelete);
            Assert.Equal(1, RoleAccessDetailManager.SelectCountForGetList(myRights));

            myRole.mRole = "Supervisor";
            RoleAccessManager.Save(myRole);
            RoleAccessCollection myRoles = RoleAccessManager.GetList(new RoleAccessCriteria());
            Assert.Equal("Supervisor", Assert.Single(myRoles, r => r.mId == myId).mRole);
            // With empty criteria the count has to equal the length of the full list, so both
            // queries must take the same rows when no filter is given.
            Assert.Equal(myRoles.Count, RoleAccessManager.SelectCountForGetList(new RoleAccessCriteria()));

            // Delete returns the id of the removed row; the detail row is deleted before its role.
            Assert.Equal(myRight.mId, RoleAccessDetailManager.Delete(myRight));
            Assert.Equal(myId, RoleAccessManager.Delete(myRole));
            Assert.Null(RoleAccessManager.GetItem(myId));
        }

        [Fact]
        public void ReturnToWarehouseIsSavedWithItsItemsChangedListedAndDeleted()
        {
            // A return to warehouse points at an issuance, so one is saved first with a single
            // line of 4 units of product 9.
            Issuance myIssuance = new Issuance
            {
                mIssuanceType = "Production",
                mIssuanceDetailCollection = new IssuanceDetailCollection { new IssuanceDetail { mProductId = 9, mQuantity = 4m } }
            };
            int myIssuanceId = IssuanceManager.Save(myIssuance);
            // The id of the saved issuance line ties the return line to what was issued.
            IssuanceDetail myIssued = Assert.Single(IssuanceDetailManager.GetList(new IssuanceDetailCriteria { mIssuanceId = myIssuanceId }));
            ReturnToWarehouse myReturn = new ReturnToWarehouse
            {
                mIssuanceId = myIssuanceId, mRemarks = "Unused",
                mReturnToWarehouseDetailCollection = new ReturnToWarehouseDetailCollection
                {
                    new ReturnToWarehouseDetail { mIssuanceDetailId = myIssued.mId, mProductId = 9, mQuantity = 2.5m }
                }
            };

            int myId = ReturnToWarehouseManager.Save(myReturn);
            Assert.Equal("Unused", ReturnToWarehouseManager.GetItem(myId).mRemarks);
            ReturnToWarehouseDetailCriteria myItems = new ReturnToWarehouseDetailCriteria { mReturnToWarehouseId = myId };
            ReturnToWarehouseDetail myItem = Assert.Single(ReturnToWarehouseDetailManager.GetList(myItems));
            Assert.Equal(2.5m, myItem.mQuantity);
            // mQuantityIssued is never set on the return line; the test expects the list to bring
            // back the 4 from the linked issuance line, while mQuantity keeps the 2.5 that was
            // returned.
            Assert.Equal(4m, myItem.mQuantityIssued);
            Assert.Equal(1, ReturnToWarehouseDetailManager.SelectCountForGetList(myItems));

            myReturn.mRemarks = "Damaged";
            // An update with no new lines and one line to remove: the line collection is null and
            // the deleted collection holds the listed line, after which the return is expected to
            // have no lines left.
            myReturn.mReturnToWarehouseDetailCollection = null;
            myReturn.mDeletedReturnToWarehouseDetailCollection = new ReturnToWarehouseDetailCollection { myItem };
            ReturnToWarehouseManager.Save(myReturn);
            Assert.Equal(0, ReturnToWarehouseDetailManager.SelectCountForGetList(myItems));
            // The range runs from today to tomorrow. mDate is never set on this return, so the
            // test expects the stored date to fall on today.
            ReturnToWarehouseCriteria myToday = new ReturnToWarehouseCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today.AddDays(1) };
            ReturnToWarehouseCollection myReturns = ReturnToWarehouseManager.GetList(myToday);
            Assert.Equal("Damaged", Assert.Single(myReturns, r => r.mId == myId).mRemarks);
            Assert.Equal(myReturns.Count, ReturnToWarehouseManager.SelectCountForGetList(myToday));

            // Only the return is deleted; the issuance saved for it stays in the database.
            Assert.Equal(myId, ReturnToWarehouseManager.Delete(myReturn));
            Assert.Null(ReturnToWarehouseManager.GetItem(myId));
        }

        [Fact]
        public void ReturnToSupplierItemsLabelsAndReplacementAreSavedListedAndDeleted()
        {
            string myPo = Database.NewCode();
            ReturnToSupplier myReturn = new ReturnToSupplier { mDate = DateTime.Now, mPurchaseOrderNo = myPo, mSupplierId = 3, mPullOutDate = DateTime.Now };
            // The id is read back from myReturn after Save, so Save is expected to write the new
            // id onto the object it was given.
            Assert.Equal(1, Database.ClosingMessages(() => ReturnToSupplierManager.Save(myReturn)));
            int myRtsId = myReturn.mId;
            Assert.Equal(myPo, ReturnToSupplierManager.GetItem(myRtsId).mPurchaseOrderNo);
            ReturnToSupplierCollection myReturns = ReturnToSupplierManager.GetList(new ReturnToSupplierCriteria());
            Assert.Contains(myReturns, r => r.mId == myRtsId);
            Assert.Equal(myReturns.Count, ReturnToSupplierManager.SelectCountForGetList(new ReturnToSupplierCriteria()));

            // One used and three unused units in the purchase unit "box"; the replacement line
            // below is checked against these values.
            ReturnToSupplierDetail myItem = new ReturnToSupplierDetail { mReturnToSupplierId = myRtsId, mProductId = 8, mUsedQuantity = 1, mUnusedQuantity = 3, mPurchaseUnit = "box", mRemarks = "torn" };
            ReturnToSupplierDetailManager.Save(myItem);
            ReturnToSupplierShippingLabel myLabel = new ReturnToSupplierShippingLabel { mReturnToSupplierId = myRtsId, mAddress = "Pasig", mContactPerson = "Ana" };
            // The label is saved, changed and saved again; the list then holds a single label
            // reading Ben, so the second Save is expected to update rather than add.
            ReturnToSupplierShippingLabelManager.Save(myLabel);
            myLabel.mContactPerson = "Ben";
            ReturnToSupplierShippingLabelManager.Save(myLabel);
            ReturnToSupplierShippingLabelCriteria myLabels = new ReturnToSupplierShippingLabelCriteria { mReturnToSupplierId = myRtsId };
            Assert.Equal("Ben", Assert.Single(ReturnToSupplierShippingLabelManager.GetList(myLabels)).mContactPerson);
            Assert.Equal(1, ReturnToSupplierShippingLabelManager.SelectCountForGetList(myLabels));
            ReturnToSupplierDetailCriteria myItems = new ReturnToSupplierDetailCriteria { mReturnToSupplierId = myRtsId };
            Assert.Equal("torn", Assert.Single(ReturnToSupplierDetailManager.GetList(myItems)).mRemarks);
            Assert.Equal(1, ReturnToSupplierDetailManager.SelectCountForGetList(myItems));

            // The replacement carries the return and its line only by id; supplier, return number,
            // quantity and unit are left unset on the object.
            ReplacementFromSupplier myReplacement = new ReplacementFromSupplier
            {
                mDate = DateTime.Today, mReturnToSupplierId = myRtsId, mRemarks = "Sent back",
                mReplacementFromSupplierDetailCollection = new ReplacementFromSupplierDetailCollection
                {
                    new ReplacementFromSupplierDetail { mReturnToSupplierDetailId = myItem.mId, mReason = "Defect" }
                }
            };
            int myId = ReplacementFromSupplierManager.Save(myReplacement);
            ReplacementFromSupplier mySaved = ReplacementFromSupplierManager.GetItem(myId);
            // The return number and supplier 3 are expected to come from the linked return to
            // supplier, since neither was set on the replacement.
            Assert.Equal(ReturnToSupplierManager.GetItem(myRtsId).mNumber, mySaved.mReturnToSupplierNo);
            Assert.Equal(3, mySaved.mSupplierId);
            ReplacementFromSupplierDetailCriteria myReplaced = new ReplacementFromSupplierDetailCriteria { mReplacementFromSupplierId = myId };
            ReplacementFromSupplierDetail myReplacedItem = Assert.Single(ReplacementFromSupplierDetailManager.GetList(myReplaced));
            // 4 matches the linked line's 1 used plus 3 unused units, and "box" its mPurchaseUnit;
            // neither value was set on the replacement line.
            Assert.Equal(4, myReplacedItem.mQuantity);
            Assert.Equal("box", myReplacedItem.mUnitName);
            Assert.Equal(1, ReplacementFromSupplierDetailManager.SelectCountForGetList(myReplaced));

            myReplacement.mRemarks = "Received";
            myReplacement.mReplacementFromSupplierDetailCollection = null;
            myReplacement.mDeletedReplacementFromSupplierDetailCollection = new ReplacementFromSupplierDetailCollection { myReplacedItem };
            ReplacementFromSupplierManager.Save(myReplacement);
            // Both dates are today here, unlike most tests, which end at tomorrow. The
            // replacement's mDate is DateTime.Today, with no time part, so a same-day range still
            // holds it.
            ReplacementFromSupplierCriteria myToday = new ReplacementFromSupplierCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            ReplacementFromSupplierCollection myReplacements = ReplacementFromSupplierManager.GetList(myToday);
            Assert.Equal("Received", Assert.Single(myReplacements, r => r.mId == myId).mRemarks);
            Assert.Equal(myReplacements.Count, ReplacementFromSupplierManager.SelectCountForGetList(myToday));
            Assert.Equal(0, ReplacementFromSupplierDetailManager.SelectCountForGetList(myReplaced));

            // Rows are deleted from the replacement down to the return itself. The return is
            // deleted through a new object that carries only its id, so the test expects Delete to
            // work from mId alone.
            Assert.Equal(myId, ReplacementFromSupplierManager.Delete(myReplacement));
            Assert.Equal(myLabel.mId, ReturnToSupplierShippingLabelManager.Delete(myLabel));
            Assert.Equal(myItem.mId, ReturnToSupplierDetailManager.Delete(myItem));
            Assert.Equal(myRtsId, ReturnToSupplierManager.Delete(new ReturnToSupplier { mId = myRtsId }));
            Assert.Null(ReturnToSupplierManager.GetItem(myRtsId));
        }

        [Fact]
        public void SalesInvoiceIsChangedWithItsItemsListedAndDeleted()
        {
            string myPo = Database.NewCode();
            // The invoice is first saved with no lines; the PO number from NewCode lets GetItem
            // confirm this row.
            SalesInvoice myInvoice = new SalesInvoice { mDate = DateTime.Now, mDateReceived = DateTime.Now, mPONo = myPo, mRemarks = "new" };
            Assert.Equal(1, Database.ClosingMessages(() => SalesInvoiceManager.Save(myInvoice)));
            int myId = myInvoice.mId;
            Assert.Equal(myPo, SalesInvoiceManager.GetItem(myId).mPONo);

            myInvoice.mRemarks = "with items";
            // The second Save adds one line to the invoice saved above, which is expected to show
            // one message box.
            myInvoice.mSalesInvoiceDetailCollection = new SalesInvoiceDetailCollection
            {
                new SalesInvoiceDetail { mProductId = 4, mQuantity = 3, mUnitPrice = 2.5m, mRemarks = "first" }
            };
            Assert.Equal(1, Database.ClosingMessages(() => SalesInvoiceManager.Save(myInvoice)));
            SalesInvoiceCriteria myToday = new SalesInvoiceCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today.AddDays(1) };
            SalesInvoiceCollection myInvoices = SalesInvoiceManager.GetList(myToday);
            SalesInvoice myListed = Assert.Single(myInvoices, i => i.mId == myId);
            Assert.Equal("with items", myListed.mRemarks);
            // 7.5 is the single line's quantity 3 times its unit price 2.5.
            Assert.Equal(7.5m, myListed.mTotalAmount);
            Assert.Equal(myInvoices.Count, SalesInvoiceManager.SelectCountForGetList(myToday));
            // With no dates the status counts take every invoice.
            Assert.True(Assert.Single(CalvaLin.Dal.SalesInvoiceDB.GetTransactionCount(new SalesInvoiceCriteria())).mTotal >= myInvoices.Count);

            SalesInvoiceDetailCriteria myItems = new SalesInvoiceDetailCriteria { mSalesinvoiceId = myId };
            SalesInvoiceDetail myItem = Assert.Single(SalesInvoiceDetailManager.GetList(myItems));
            // The line amount is also 3 × 2.5 = 7.5, equal to the invoice total because it is the
            // only line.
            Assert.Equal(7.5m, myItem.mAmount);
            Assert.Equal(1, SalesInvoiceDetailManager.SelectCountForGetList(myItems));
            // The line is deleted through its own manager before the invoice.
            Assert.Equal(myItem.mId, SalesInvoiceDetailManager.Delete(myItem));
            Assert.Equal(myId, SalesInvoiceManager.Delete(myInvoice));
            Assert.Null(SalesInvoiceManager.GetItem(myId));
        }

        [Fact]
        public void SalesQuotationIsChangedWithItsItemsListedAndDeleted()
        {
            // Customer 1 and currency 1 are fixed ids; the first Save has no lines and is expected
            // to show one message box.
            SalesQuotation myQuotation = new SalesQuotation { mDate = DateTime.Now, mExpiryDate = DateTime.Now, mCustomerId = 1, mCurrencyById = 1, mScope = "Pumps" };
            Assert.Equal(1, Database.ClosingMessages(() => SalesQuotationManager.Save(myQuotation)));
            int myId = myQuotation.mId;
            Assert.Equal("Pumps", SalesQuotationManager.GetItem(myId).mScope);

            myQuotation.mScope = "Pumps and valves";
            // One line: quantity 2 at price 100 with discount 5. Only the discount is read back
            // below.
            myQuotation.mSalesQuotationDetailCollection = new SalesQuotationDetailCollection
            {
                new SalesQuotationDetail { mProductId = 6, mQuantity = 2, mPrice = 100, mDiscount = 5 }
            };
            Assert.Equal(1, Database.ClosingMessages(() => SalesQuotationManager.Save(myQuotation)));
            SalesQuotationCriteria myToday = new SalesQuotationCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today.AddDays(1) };
            SalesQuotationCollection myQuotations = SalesQuotationManager.GetList(myToday);
            Assert.Equal("Pumps and valves", Assert.Single(myQuotations, q => q.mId == myId).mScope);
            Assert.Equal(myQuotations.Count, SalesQuotationManager.SelectCountForGetList(myToday));

            SalesQuotationDetailCriteria myItems = new SalesQuotationDetailCriteria { mSalesQuotationId = myId };
            SalesQuotationDetail myItem = Assert.Single(SalesQuotationDetailManager.GetList(myItems));
            Assert.Equal(5m, myItem.mDiscount);
            Assert.Equal(1, SalesQuotationDetailManager.SelectCountForGetList(myItems));
            Assert.Equal(myItem.mId, SalesQuotationDetailManager.Delete(myItem));
            Assert.Equal(myId, SalesQuotationManager.Delete(myQuotation));
            Assert.Null(SalesQuotationManager.GetItem(myId));
        }

        [Fact]
        public void SalesCreditMemoIsChangedListedAndDeletedAndItsItemsKept()
        {
            string myNumber = Database.NewCode();
            // The memo number comes from NewCode, so GetItem can confirm this memo by it; the
            // amount goes from 150 to 120 on the second Save.
            SalesCreditMemo myMemo = new SalesCreditMemo { mDate = DateTime.Now, mNumber = myNumber, mAmount = 150, mParticulars = "Short delivery" };
            Assert.Equal(1, Database.ClosingMessages(() => SalesCreditMemoManager.Save(myMemo)));
            int myId = myMemo.mId;
            Assert.Equal(myNumber, SalesCreditMemoManager.GetItem(myId).mNumber);

            myMemo.mAmount = 120;
            Assert.Equal(1, Database.ClosingMessages(() => SalesCreditMemoManager.Save(myMemo)));
            SalesCreditMemoCriteria myToday = new SalesCreditMemoCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today.AddDays(1) };
            SalesCreditMemoCollection myMemos = SalesCreditMemoManager.GetList(myToday);
            Assert.Equal(120m, Assert.Single(myMemos, m => m.mId == myId).mAmount);
            Assert.Equal(myMemos.Count, SalesCreditMemoManager.SelectCountForGetList(myToday));

            // The memo's lines are saved through their own manager with the memo id set by the
            // test, not as a collection on the memo. Saving it twice is expected to update the
            // same row.
            SalesCreditMemoDetail myItem = new SalesCreditMemoDetail { mSalesCreditMemoId = myId, mQuantity = 2, mAmount = 60 };
            SalesCreditMemoDetailManager.Save(myItem);
            myItem.mAmount = 40;
            SalesCreditMemoDetailManager.Save(myItem);
            // Empty criteria list the lines of every memo, so Single with the memo id picks out
            // this one, and the count for empty criteria has to match the whole list.
            SalesCreditMemoDetailCollection myItems = SalesCreditMemoDetailManager.GetList(new SalesCreditMemoDetailCriteria());
            Assert.Equal(40m, Assert.Single(myItems, d => d.mSalesCreditMemoId == myId).mAmount);
            Assert.Equal(myItems.Count, SalesCreditMemoDetailManager.SelectCountForGetList(new SalesCreditMemoDetailCriteria()));
            Assert.Equal(myItem.mId, SalesCreditMemoDetailManager.Delete(myItem));
            Assert.Equal(myId, SalesCreditMemoManager.Delete(myMemo));
            Assert.Null(SalesCreditMemoManager.GetItem(myId));
        }

        [Fact]
        public void SalesDebitMemoIsChangedListedAndDeletedAndItsItemsKept()
        {
            // The debit memo goes through the same steps and values as the credit memo above, with
            // its own managers.
            string myNumber = Database.NewCode();
            SalesDebitMemo myMemo = new SalesDebitMemo { mDate = DateTime.Now, mNumber = myNumber, mAmount = 150, mParticulars = "Short delivery" };
            Assert.Equal(1, Database.ClosingMessages(() => SalesDebitMemoManager.Save(myMemo)));
            int myId = myMemo.mId;
            Assert.Equal(myNumber, SalesDebitMemoManager.GetItem(myId).mNumber);

            myMemo.mAmount = 120;
            Assert.Equal(1, Database.ClosingMessages(() => SalesDebitMemoManager.Save(myMemo)));
            SalesDebitMemoCriteria myToday = new SalesDebitMemoCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today.AddDays(1) };
            SalesDebitMemoCollection myMemos = SalesDebitMemoManager.GetList(myToday);
            Assert.Equal(120m, Assert.Single(myMemos, m => m.mId == myId).mAmount);
            Assert.Equal(myMemos.Count, SalesDebitMemoManager.SelectCountForGetList(myToday));

            // The line is saved with amount 60 and then changed to 40; only one line for this memo
            // is expected afterwards, holding 40.
            SalesDebitMemoDetail myItem = new SalesDebitMemoDetail { mSalesDebitMemoId = myId, mQuantity = 2, mAmount = 60 };
            SalesDebitMemoDetailManager.Save(myItem);
            myItem.mAmount = 40;
            SalesDebitMemoDetailManager.Save(myItem);
            SalesDebitMemoDetailCollection myItems = SalesDebitMemoDetailManager.GetList(new SalesDebitMemoDetailCriteria());
            Assert.Equal(40m, Assert.Single(myItems, d => d.mSalesDebitMemoId == myId).mAmount);
            Assert.Equal(myItems.Count, SalesDebitMemoDetailManager.SelectCountForGetList(new SalesDebitMemoDetailCriteria()));
            Assert.Equal(myItem.mId, SalesDebitMemoDetailManager.Delete(myItem));
            Assert.Equal(myId, SalesDebitMemoManager.Delete(myMemo));
            Assert.Null(SalesDebitMemoManager.GetItem(myId));
        }

        [Fact]
        public void ReopenedServiceRequestIsAddedChangedListedAndDeleted()
        {
            // Remarks and completion details start as empty strings. The first Save is not run
            // inside ClosingMessages and its id comes from the return value; the update below is
            // wrapped and is expected to show one message box.
            ReopenedServiceRequest myRequest = new ReopenedServiceRequest
            {
                mDate = DateTime.Today, mDateStarted = DateTime.Today, mDateFinished = DateTime.Today,
                mProblemDescription = "Leaking seal", mRemarks = "", mJobCompletionDetails = ""
            };
            int myId = ReopenedServiceRequestManager.Save(myRequest);
            Assert.Equal("Leaking seal", ReopenedServiceRequestManager.GetItem(myId).mProblemDescription);

            myRequest.mJobCompletionDetails = "Seal replaced";
            Assert.Equal(1, Database.ClosingMessages(() => ReopenedServiceRequestManager.Save(myRequest)));
            // Both dates are today; mDate is DateTime.Today, with no time part, so the request
            // falls inside a same-day range.
            ReopenedServiceRequestCriteria myToday = new ReopenedServiceRequestCriteria { mStartDate = DateTime.Today, mEndDate = DateTime.Today };
            ReopenedServiceRequestCollection myRequests = ReopenedServiceRequestManager.GetList(myToday);
            Assert.Equal("Seal replaced", Assert.Single(myRequests, r => r.mId == myId).mJobCompletionDetails);
            Assert.Equal(myRequests.Count, ReopenedServiceRequestManager.SelectCountForGetList(myToday));

            Assert.Equal(myId, ReopenedServiceRequestManager.Delete(myRequest));
            Assert.Null(ReopenedServiceRequestManager.GetItem(myId));
        }
    }
}
