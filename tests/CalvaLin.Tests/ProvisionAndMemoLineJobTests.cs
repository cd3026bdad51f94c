/*
 * Saves provisions for supplies and materials with their lines, single provision lines, purchase
 * credit and debit memo lines, and a posted order with a partial receipt. Each is read back
 * through the managers to check values joined or worked out on read: names, codes, units, amounts
 * and quantities still in transit. NewProduct makes a unit and a product sharing one fresh code,
 * so the unit name given to it is what later lines report. Each save leaves the new id on the
 * entity, so the tests change and re-save the same objects and list them by their parent's id. The
 * first four tests delete what they checked.
 */
using System;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The business layer's calls of provisions for supplies and materials with their lines, the
    /// lines of purchase credit and debit memos and a product's goods in transit, through the
    /// managers as a screen calls them, against the PostgreSQL database.
    /// </summary>
    public class ProvisionAndMemoLineJobTests
    {
        /// <summary>
        /// A new product with its own unit; returns the product's id.
        /// </summary>
        private static int NewProduct(string myCode, string myUnitName)
        {
            // Unit and product share the code. The unit name passed in is what the memo lines and
            // the in-transit row report as their unit.
            int myUnitId = UnitManager.Save(new Unit { mCode = myCode, mName = myUnitName });
            return ProductDB.Save(new Product { mCode = myCode, mName = "Item " + myCode, mUnitId = myUnitId });
        }

        [Fact]
        public void ProvisionKeepsItsLinesIsReprintedListedAndDeleted()
        {
            string myCode = Database.NewCode();
            int myDepartmentId = DepartmentManager.Save(new Department { mCode = myCode, mName = "Dept " + myCode });
            // The prepared-by name is read back as first name, a space and last name, which here
            // is "Ana " plus the code.
            int myPersonId = PersonnelManager.Save(new Personnel { mFirstName = "Ana", mLastName = myCode });
            DateTime myDate = new DateTime(2030, 5, 17);
            // The first line names a product by id. The second gives only the name "Gloves" and no
            // product, and it keeps that name when listed.
            ProvisionForSuppliesAndMaterials myProvision = new ProvisionForSuppliesAndMaterials
            {
                mDate = myDate, mDateNeeded = myDate.AddDays(7), mDepartmentId = myDepartmentId,
                mPreparedById = myPersonId, mRemarks = "first", mUserId = 3,
                mProvisionForSuppliesAndMaterialsDetailCollection = new ProvisionForSuppliesAndMaterialsDetailCollection
                {
                    new ProvisionForSuppliesAndMaterialsDetail { mProductId = NewProduct(myCode, "box"), mQuantity = 2m },
                    new ProvisionForSuppliesAndMaterialsDetail { mProductName = "Gloves", mQuantity = 5m }
                }
            };
            int myId = ProvisionForSuppliesAndMaterialsManager.Save(myProvision);
            ProvisionForSuppliesAndMaterials myStored = ProvisionForSuppliesAndMaterialsManager.GetItem(myId);
            // The number is generated on save with the prefix "PSM-".
            Assert.StartsWith("PSM-", myStored.mNumber);
            Assert.Equal("Dept " + myCode, myStored.mDepartmentName);
            Assert.Equal("Ana " + myCode, myStored.mPreparedByName);
            ProvisionForSuppliesAndMaterialsDetailCollection myLines = ProvisionForSuppliesAndMaterialsDetailManager.GetList(
                new ProvisionForSuppliesAndMaterialsDetailCriteria { mPsmId = myId });
            // Lines come back in the order they were saved, so index 0 is the product line and
            // index 1 the "Gloves" line.
            Assert.Equal("Item " + myCode, myLines[0].mProductName);
            Assert.Equal("Gloves", myLines[1].mProductName);

            // Saving a stored provision tells the user it changed.
            myStored.mRemarks = "second";
            myStored.mUserId = 3;
            // Lines to remove on save travel in a separate collection; here it holds the "Gloves"
            // line.
            myStored.mDeletedProvisionForSuppliesAndMaterialsDetailCollection = new ProvisionForSuppliesAndMaterialsDetailCollection { myLines[1] };
            Assert.Equal(1, Database.ClosingMessages(() => ProvisionForSuppliesAndMaterialsManager.Save(myStored)));
            // PrintUpdate returns the id and marks the provision as reprinted.
            Assert.Equal(myId, ProvisionForSuppliesAndMaterialsManager.PrintUpdate(myStored));
            Assert.True(ProvisionForSuppliesAndMaterialsManager.GetItem(myId).mIsReprinted);

            // The date is fixed at 2030-05-17, so the single match and the count of 1 expect no
            // other provision on that day.
            ProvisionForSuppliesAndMaterialsCriteria myOnDate = new ProvisionForSuppliesAndMaterialsCriteria { mStartDate = myDate, mEndDate = myDate };
            Assert.Equal("second", Assert.Single(ProvisionForSuppliesAndMaterialsManager.GetList(myOnDate)).mRemarks);
            Assert.Equal(1, ProvisionForSuppliesAndMaterialsManager.SelectCountForGetList(myOnDate));

            Assert.Equal(myId, ProvisionForSuppliesAndMaterialsManager.Delete(myStored));
            Assert.Null(ProvisionForSuppliesAndMaterialsManager.GetItem(myId));
            // Deleting the provision also removes its remaining product line.
            Assert.Null(ProvisionForSuppliesAndMaterialsDetailManager.GetItem(myLines[0].mId));
        }

        [Fact]
        public void ProvisionLineIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            // A header with only its two dates is enough to hang a line on.
            int myProvisionId = ProvisionForSuppliesAndMaterialsManager.Save(new ProvisionForSuppliesAndMaterials { mDate = DateTime.Today, mDateNeeded = DateTime.Today });
            ProvisionForSuppliesAndMaterialsDetail myLine = new ProvisionForSuppliesAndMaterialsDetail
            {
                mPsmId = myProvisionId, mProductId = NewProduct(myCode, "ream"), mQuantity = 3m, mRemarks = "A4"
            };
            int myId = ProvisionForSuppliesAndMaterialsDetailManager.Save(myLine);
            // The line reads back its product's code, which equals the test's code.
            Assert.Equal(myCode, ProvisionForSuppliesAndMaterialsDetailManager.GetItem(myId).mProductCode);

            myLine.mQuantity = 4.5m;
            ProvisionForSuppliesAndMaterialsDetailManager.Save(myLine);
            ProvisionForSuppliesAndMaterialsDetailCriteria myLinesOf = new ProvisionForSuppliesAndMaterialsDetailCriteria { mPsmId = myProvisionId };
            // Quantities keep their fraction: 4.5 is stored and listed as 4.5.
            Assert.Equal(4.5m, Assert.Single(ProvisionForSuppliesAndMaterialsDetailManager.GetList(myLinesOf)).mQuantity);
            Assert.Equal(1, ProvisionForSuppliesAndMaterialsDetailManager.SelectCountForGetList(myLinesOf));

            Assert.Equal(myId, ProvisionForSuppliesAndMaterialsDetailManager.Delete(myLine));
            Assert.Null(ProvisionForSuppliesAndMaterialsDetailManager.GetItem(myId));
            // Cleanup needs only the provision's id.
            ProvisionForSuppliesAndMaterialsManager.Delete(new ProvisionForSuppliesAndMaterials { mId = myProvisionId });
        }

        [Fact]
        public void PurchaseCreditMemoLineIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            // An order line with no order. The memo line points at it and gets the unit "kg"
            // through the line's product.
            int myOrderLineId = PurchaseOrderDetailManager.Save(new PurchaseOrderDetail { mProductId = NewProduct(myCode, "kg"), mQuantity = 10, mPrice = 2.5m });
            PurchaseCreditMemo myMemo = new PurchaseCreditMemo { mDate = DateTime.Now, mNumber = "PCM-" + myCode };
            // Save leaves mId on myMemo, read on the next line. The save runs inside
            // Database.ClosingMessages, whose result is not checked.
            Database.ClosingMessages(() => PurchaseCreditMemoManager.Save(myMemo));
            int myMemoId = myMemo.mId;
            PurchaseCreditMemoDetail myLine = new PurchaseCreditMemoDetail
            {
                mCreditMemoId = myMemoId, mPurchaseOrderDetailId = myOrderLineId, mProductName = "Item " + myCode,
                mQuantity = 3, mUnitPrice = 2.5m, mUserId = 5
            };
            int myId = PurchaseCreditMemoDetailManager.Save(myLine);
            PurchaseCreditMemoDetail myStored = PurchaseCreditMemoDetailManager.GetItem(myId);
            Assert.Equal("kg", myStored.mUnitName);
            // Amount is quantity times unit price: 3 × 2.5 = 7.5. After the change below it is 4 ×
            // 2.5 = 10.
            Assert.Equal(7.5m, myStored.mAmount);

            myLine.mQuantity = 4;
            myLine.mRemarks = "short";
            PurchaseCreditMemoDetailManager.Save(myLine);
            PurchaseCreditMemoDetailCriteria myLinesOf = new PurchaseCreditMemoDetailCriteria { mCreditMemoId = myMemoId };
            Assert.Equal(10m, Assert.Single(PurchaseCreditMemoDetailManager.GetList(myLinesOf)).mAmount);
            Assert.Equal(1, PurchaseCreditMemoDetailManager.SelectCountForGetList(myLinesOf));

            Assert.Equal(myId, PurchaseCreditMemoDetailManager.Delete(myLine));
            Assert.Null(PurchaseCreditMemoDetailManager.GetItem(myId));
        }

        [Fact]
        public void PurchaseDebitMemoLineIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            // The received line carries the price 1.25. The debit memo line below sets no price of
            // its own.
            int myReceivedLineId = ReceivingDetailManager.Save(new ReceivingDetail
            {
                mProductId = NewProduct(myCode, "pc"), mProductName = "Washer " + myCode, mQuantity = 8m, mPrice = 1.25m, mUnitName = "pc"
            });
            PurchaseDebitMemo myMemo = new PurchaseDebitMemo { mDate = DateTime.Now, mNumber = "PDM-" + myCode };
            Database.ClosingMessages(() => PurchaseDebitMemoManager.Save(myMemo));
            int myMemoId = myMemo.mId;
            PurchaseDebitMemoDetail myLine = new PurchaseDebitMemoDetail
            {
                mDebitMemoId = myMemoId, mReceivingDetailId = myReceivedLineId, mProductName = "Washer " + myCode, mQuantity = 2
            };
            int myId = PurchaseDebitMemoDetailManager.Save(myLine);
            PurchaseDebitMemoDetail myStored = PurchaseDebitMemoDetailManager.GetItem(myId);
            // The product code comes through the received line's product.
            Assert.Equal(myCode, myStored.mProductCode);
            // 2 × 1.25 = 2.5, using the received line's price. After the change to 6 it is 6 ×
            // 1.25 = 7.5.
            Assert.Equal(2.5m, myStored.mAmount);

            myLine.mQuantity = 6;
            PurchaseDebitMemoDetailManager.Save(myLine);
            PurchaseDebitMemoDetailCriteria myLinesOf = new PurchaseDebitMemoDetailCriteria { mDebitMemoId = myMemoId };
            Assert.Equal(7.5m, Assert.Single(PurchaseDebitMemoDetailManager.GetList(myLinesOf)).mAmount);
            Assert.Equal(1, PurchaseDebitMemoDetailManager.SelectCountForGetList(myLinesOf));

            Assert.Equal(myId, PurchaseDebitMemoDetailManager.Delete(myLine));
            Assert.Null(PurchaseDebitMemoDetailManager.GetItem(myId));
        }

        [Fact]
        public void GoodsInTransitListsWhatIsOrderedButNotReceived()
        {
            string myCode = Database.NewCode();
            int myProductId = NewProduct(myCode, "roll");
            int mySupplierId = SupplierManager.Save(new Supplier { mCode = myCode, mName = "Supplier " + myCode });
            // A posted order for 10 of the new product from the new supplier.
            PurchaseOrder myOrder = new PurchaseOrder
            {
                mDate = DateTime.Today, mDeliveryDate = DateTime.Today, mShipmentDate = DateTime.Today, mGoodThruDate = DateTime.Today, mSupplierId = mySupplierId, mPost = true,
                mPurchaseOrderDetailCollection = new PurchaseOrderDetailCollection { new PurchaseOrderDetail { mProductId = myProductId, mQuantity = 10 } }
            };
            Database.ClosingMessages(() => PurchaseOrderManager.Save(myOrder));
            // The receipt takes 4 against the order line, whose mId the order save filled in on
            // the collection item.
            ReceivingManager.Save(new Receiving
            {
                mPurchaseOrderId = myOrder.mId, mInvoiceNo = "", mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection { new ReceivingDetail { mPurchaseOrderDetailId = myOrder.mPurchaseOrderDetailCollection[0].mId, mProductId = myProductId, mQuantity = 4m } }
            });

            // The criteria's mId is the product id, and the inventory book should list one
            // in-transit row for this order.
            ProductItemHistoryData myInTransit = Assert.Single(ProductItemHistoryDataManager.GetListInventoryBook(new ProductItemHistoryDataCriteria { mId = myProductId }));
            Assert.Equal(PurchaseOrderManager.GetItem(myOrder.mId).mNumber, myInTransit.mNumber);
            Assert.Equal("Supplier " + myCode, myInTransit.mName);
            // 10 ordered less 4 received leaves 6 in transit.
            Assert.Equal(6m, myInTransit.mOnGoing);
            Assert.Equal(4m, myInTransit.mReceivedQty);
            Assert.Equal("roll", myInTransit.mUnit);
        }
    }
}
