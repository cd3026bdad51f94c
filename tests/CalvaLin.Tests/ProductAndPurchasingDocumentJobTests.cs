/*
 * Runs the product masters (grouping, type, location, tracking) and purchase charges through a
 * full round: save, read back, change and re-save, look up by criteria, count, delete, then
 * confirm GetItem returns null. Purchase order printouts, purchase orders with their lines, and
 * lone order lines follow the same round. Codes from Database.NewCode and random order ids narrow
 * each criteria to the test's own rows, so single matches and counts of 1 hold. Save returns the
 * new id and leaves it on the entity, which is why a second Save of the same object updates it and
 * Delete can be given the object.
 */
using System.Windows.Forms;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The business layer's calls of the product masters and purchasing documents, through the
    /// managers as a screen calls them, against the PostgreSQL database.
    /// </summary>
    public class ProductAndPurchasingDocumentJobTests
    {
        [Fact]
        public void ProductGroupingIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            // A grouping needs a category, and GetItem returns the category's name alongside the
            // grouping.
            int myCategoryId = ProductCategoryManager.Save(new ProductCategory { mCode = myCode, mName = "Category " + myCode });
            ProductGrouping myGrouping = new ProductGrouping { mCode = myCode, mName = "Group " + myCode, mCategoryId = myCategoryId };

            int myId = ProductGroupingManager.Save(myGrouping);
            Assert.Equal("Category " + myCode, ProductGroupingManager.GetItem(myId).mCategoryName);

            myGrouping.mName = "Renamed " + myCode;
            // The first Save left mId on myGrouping, so this Save updates the same row rather than
            // adding one.
            ProductGroupingManager.Save(myGrouping);

            ProductGroupingCriteria myByName = new ProductGroupingCriteria { mName = "Renamed " + myCode };
            Assert.Equal(myId, Assert.Single(ProductGroupingManager.GetList(myByName)).mId);
            // The count for the same criteria matches the single listed row.
            Assert.Equal(1, ProductGroupingManager.SelectCountForGetList(myByName));

            Assert.Equal(myId, ProductGroupingManager.Delete(myGrouping));
            Assert.Null(ProductGroupingManager.GetItem(myId));
        }

        [Fact]
        public void ProductTypeIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            ProductType myType = new ProductType { mCode = myCode, mName = "Type " + myCode };

            int myId = ProductTypeManager.Save(myType);
            Assert.Equal("Type " + myCode, ProductTypeManager.GetItem(myId).mName);

            // Only the post flag changes; the list read below must show it set.
            myType.mPost = true;
            ProductTypeManager.Save(myType);

            ProductTypeCriteria myByCode = new ProductTypeCriteria { mCode = myCode };
            Assert.True(Assert.Single(ProductTypeManager.GetList(myByCode)).mPost);
            Assert.Equal(1, ProductTypeManager.SelectCountForGetList(myByCode));

            Assert.Equal(myId, ProductTypeManager.Delete(myType));
            Assert.Null(ProductTypeManager.GetItem(myId));
        }

        [Fact]
        public void ProductLocationIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            ProductLocation myLocation = new ProductLocation { mCode = myCode, mName = "Shelf " + myCode };

            int myId = ProductLocationManager.Save(myLocation);
            Assert.Equal("Shelf " + myCode, ProductLocationManager.GetItem(myId).mName);

            myLocation.mName = "Rack " + myCode;
            // Same update path: the renamed location keeps its id and its code, which the lookup
            // below uses.
            ProductLocationManager.Save(myLocation);

            ProductLocationCriteria myByCode = new ProductLocationCriteria { mCode = myCode };
            Assert.Equal("Rack " + myCode, Assert.Single(ProductLocationManager.GetList(myByCode)).mName);
            Assert.Equal(1, ProductLocationManager.SelectCountForGetList(myByCode));

            Assert.Equal(myId, ProductLocationManager.Delete(myLocation));
            Assert.Null(ProductLocationManager.GetItem(myId));
        }

        [Fact]
        public void ProductTrackingIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            ProductTracking myTracking = new ProductTracking { mCode = myCode, mName = "Lot " + myCode };

            int myId = ProductTrackingManager.Save(myTracking);
            Assert.Equal("Lot " + myCode, ProductTrackingManager.GetItem(myId).mName);

            myTracking.mName = "Serial " + myCode;
            ProductTrackingManager.Save(myTracking);

            ProductTrackingCriteria myByCode = new ProductTrackingCriteria { mCode = myCode };
            Assert.Equal("Serial " + myCode, Assert.Single(ProductTrackingManager.GetList(myByCode)).mName);
            Assert.Equal(1, ProductTrackingManager.SelectCountForGetList(myByCode));

            Assert.Equal(myId, ProductTrackingManager.Delete(myTracking));
            Assert.Null(ProductTrackingManager.GetItem(myId));
        }

        [Fact]
        public void PurchaseChargesIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            PurchaseCharges myCharges = new PurchaseCharges { mCode = myCode, mName = "Freight " + myCode };

            int myId = PurchaseChargesManager.Save(myCharges);
            Assert.Equal("Freight " + myCode, PurchaseChargesManager.GetItem(myId).mName);

            myCharges.mName = "Insurance " + myCode;
            PurchaseChargesManager.Save(myCharges);

            PurchaseChargesCriteria myByCode = new PurchaseChargesCriteria { mCode = myCode };
            Assert.Equal("Insurance " + myCode, Assert.Single(PurchaseChargesManager.GetList(myByCode)).mName);
            Assert.Equal(1, PurchaseChargesManager.SelectCountForGetList(myByCode));

            Assert.Equal(myId, PurchaseChargesManager.Delete(myCharges));
            Assert.Null(PurchaseChargesManager.GetItem(myId));
        }

        [Fact]
        public void PurchaseOrderPrintoutsAreNumberedListedAndDeleted()
        {
            // A random order id of 1000000 or more makes these two printouts the only ones for
            // that order. No purchase order row is made for it.
            int myOrderId = new System.Random().Next(1000000, int.MaxValue);
            PurchaseOrderPrintDetail myFirst = new PurchaseOrderPrintDetail { mPurchaseOrderId = myOrderId, mDatetimePrinted = new System.DateTime(2024, 5, 2, 9, 30, 0), mPrintedBy = "Ana", mStatus = "Original" };
            PurchaseOrderPrintDetail mySecond = new PurchaseOrderPrintDetail { mPurchaseOrderId = myOrderId, mDatetimePrinted = new System.DateTime(2024, 5, 3), mPrintedBy = "Ben", mStatus = "Copy" };

            int myId = PurchaseOrderPrintDetailManager.Save(myFirst);
            PurchaseOrderPrintDetailManager.Save(mySecond);
            // The order's second printout comes back with mPrintedCount 2.
            Assert.Equal(2, PurchaseOrderPrintDetailManager.GetItem(mySecond.mId).mPrintedCount);

            myFirst.mStatus = "Reprinted";
            PurchaseOrderPrintDetailManager.Save(myFirst);
            // Re-saving the first printout changes its status in place.
            Assert.Equal("Reprinted", PurchaseOrderPrintDetailManager.GetItem(myId).mStatus);

            PurchaseOrderPrintDetailCollection myPrintouts = PurchaseOrderPrintDetailManager.GetList(new PurchaseOrderPrintDetailCriteria());
            // The list with empty criteria holds every printout, so it is filtered here to this
            // order.
            Assert.Equal(2, myPrintouts.FindAll(p => p.mPurchaseOrderId == myOrderId).Count);
            Assert.Equal(myPrintouts.Count, PurchaseOrderPrintDetailManager.SelectCountForGetList(new PurchaseOrderPrintDetailCriteria()));

            Assert.Equal(myId, PurchaseOrderPrintDetailManager.Delete(myFirst));
            PurchaseOrderPrintDetailManager.Delete(mySecond);
            Assert.Null(PurchaseOrderPrintDetailManager.GetItem(myId));
        }

        [Fact]
        public void PurchaseOrderIsSavedWithItsLinesFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            // The product gives the line the name read back below.
            int myProductId = ProductDB.Save(new Product { mCode = myCode, mName = "Bolt " + myCode });
            System.DateTime myDate = new System.DateTime(2031, 1, 2);
            PurchaseOrder myOrder = new PurchaseOrder
            {
                mDate = myDate, mDeliveryDate = myDate.AddDays(7), mShipmentDate = myDate, mGoodThruDate = myDate,
                mPurpose = "Stock", mPurchaseOrderDetailCollection = new PurchaseOrderDetailCollection
                {
                    new PurchaseOrderDetail { mProductId = myProductId, mQuantity = 4, mPrice = 2.5m }
                }
            };

            int myId = PurchaseOrderManager.Save(myOrder);
            // The number is "PO-" followed by the id padded to six digits; id 42 gives
            // "PO-000042".
            Assert.Equal("PO-" + myId.ToString("000000"), PurchaseOrderManager.GetItem(myId).mNumber);
            PurchaseOrderDetail myLine = Assert.Single(PurchaseOrderDetailManager.GetList(new PurchaseOrderDetailCriteria { mPurchaseOrderId = myId }));
            Assert.Equal("Bolt " + myCode, myLine.mProductName);
            // The line amount is quantity times price: 4 × 2.5 = 10.
            Assert.Equal(10m, myLine.mAmount);

            myOrder.mPurpose = "Repair";
            // The re-save carries no line collection; only the header's purpose change is checked
            // after it.
            myOrder.mPurchaseOrderDetailCollection = null;
            // The save runs inside Database.ClosingMessages; its result is not checked here.
            Database.ClosingMessages(() => PurchaseOrderManager.Save(myOrder));

            // Both ends of the date range are 2031-01-02, and other orders may share that date. So
            // the order is picked out by id, and the count is compared with the list length rather
            // than with 1.
            PurchaseOrderCriteria myByDate = new PurchaseOrderCriteria { mStartDate = myDate, mEndDate = myDate };
            Assert.Equal("Repair", Assert.Single(PurchaseOrderManager.GetList(myByDate), o => o.mId == myId).mPurpose);
            Assert.Equal(PurchaseOrderManager.GetList(myByDate).Count, PurchaseOrderManager.SelectCountForGetList(myByDate));

            Assert.Equal(myId, PurchaseOrderManager.Delete(myOrder));
            Assert.Null(PurchaseOrderManager.GetItem(myId));
            // Deleting the order takes its line with it.
            Assert.Null(PurchaseOrderDetailManager.GetItem(myLine.mId));
        }

        [Fact]
        public void PurchaseOrderLineIsChangedCountedAndDeleted()
        {
            // A random order id with no order behind it; the line is saved on its own and counted
            // by that id.
            int myOrderId = new System.Random().Next(1000000, int.MaxValue);
            PurchaseOrderDetail myLine = new PurchaseOrderDetail { mPurchaseOrderId = myOrderId, mQuantity = 1, mPrice = 3m, mRemarks = "first" };

            int myId = PurchaseOrderDetailManager.Save(myLine);
            myLine.mRemarks = "second";
            PurchaseOrderDetailManager.Save(myLine);
            // The second Save updated the line's remarks in place.
            Assert.Equal("second", PurchaseOrderDetailManager.GetItem(myId).mRemarks);
            Assert.Equal(1, PurchaseOrderDetailManager.SelectCountForGetList(new PurchaseOrderDetailCriteria { mPurchaseOrderId = myOrderId }));

            Assert.Equal(myId, PurchaseOrderDetailManager.Delete(myLine));
            Assert.Null(PurchaseOrderDetailManager.GetItem(myId));
        }
    }
}
