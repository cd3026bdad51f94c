/*
 * Checks purchase request and order counts, and the processed-in id lists, read straight through
 * PurchaseRequestDB and PurchaseOrderDB after documents are saved through the managers. Each test
 * takes a random day and reads the counts before saving anything. It then saves requests, orders,
 * a canvass or a receiving, and asserts only the change from those first readings. So rows already
 * on the day do not matter. Each test deletes what it saved, and the assertions made between
 * deletions check that the counts and lists fall back.
 */
using System;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The data layer's transaction counts and processed-in ids, which no manager wraps: a caller
    /// reads them through the DAL classes, on documents saved through the managers.
    /// </summary>
    public class TransactionCountAndProcessedInJobTests
    {
        /// <summary>
        /// A day no other test uses, to count the documents a test saved by their date
        /// </summary>
        private static DateTime NewDay()
        {
            // Seeding Random from a new Guid's hash keeps two tests started at the same moment
            // from drawing the same day. Next(300000) adds 0 to 299999 days, so the day falls
            // between 1 January 2100 and roughly the year 2921.
            return new DateTime(2100, 1, 1).AddDays(new Random(Guid.NewGuid().GetHashCode()).Next(300000));
        }

        private static PurchaseRequest NewRequest(DateTime myDay, int myCheckedById)
        {
            // A checker id of 0 leaves the request unchecked, which the count test reads as for
            // checking. Any other id puts it under for approval. The single line of 50 Gloves only
            // gives the request a detail row.
            PurchaseRequest myRequest = new PurchaseRequest
            {
                mDate = myDay, mDateRequired = myDay.AddDays(10), mCanvassId = "", mPurpose = "Stock",
                mPaymentTerms = "", mBrowseBtnFrom = "", mRsmNumber = "", mCheckedById = myCheckedById, mUserId = 4,
                mPurchaseRequestDetailCollection = new PurchaseRequestDetailCollection
                {
                    new PurchaseRequestDetail { mProductId = 11, mProductName = "Gloves", mQuantity = 50m }
                }
            };
            // Save is expected to set mId on the request, since NewOrder and the processed-in
            // checks read myRequest.mId afterwards.
            PurchaseRequestManager.Save(myRequest);
            return myRequest;
        }

        /// <summary>
        /// An order of 4 made from the request, dated in the afternoon of the day.
        /// </summary>
        private static PurchaseOrder NewOrder(DateTime myDay, PurchaseRequest myRequest, int myCheckedById)
        {
            // The order points at the request through mPurchaseRequestId. That link moves the
            // request under ordered in the counts and into the processed-in PO ids. The 15:00 time
            // lets the count test show that the end day is counted to its end.
            PurchaseOrder myOrder = new PurchaseOrder
            {
                mDate = myDay.AddHours(15), mDeliveryDate = myDay.AddDays(7), mShipmentDate = myDay, mGoodThruDate = myDay,
                mPurchaseRequestId = myRequest.mId, mCheckedById = myCheckedById, mPurpose = "Stock",
                mPurchaseOrderDetailCollection = new PurchaseOrderDetailCollection
                {
                    new PurchaseOrderDetail { mProductId = 11, mQuantity = 4, mPrice = 2.5m }
                }
            };
            PurchaseOrderManager.Save(myOrder);
            return myOrder;
        }

        [Fact]
        public void RequestAndOrderCountsOfTheDayChangeByWhatWasSaved()
        {
            // The counts taken before saving anything are the baselines; every later assertion
            // compares against them.
            DateTime myDay = NewDay();
            PurchaseRequestCriteria myRequestsOfDay = new PurchaseRequestCriteria { mStartDatePrepared = myDay, mEndDatePrepared = myDay };
            PurchaseOrderCriteria myOrdersOfDay = new PurchaseOrderCriteria { mStartDate = myDay, mEndDate = myDay };
            // GetTransactionCount returns a collection, and Assert.Single both checks that it
            // holds exactly one summary row and unwraps that row.
            PurchaseRequest myRequestsBefore = Assert.Single(PurchaseRequestDB.GetTransactionCount(myRequestsOfDay));
            PurchaseOrder myOrdersBefore = Assert.Single(PurchaseOrderDB.GetTransactionCount(myOrdersOfDay));
            // The next day is counted too, to show that an order saved on the day does not spill
            // into the following day.
            PurchaseOrderCriteria myNextDay = new PurchaseOrderCriteria { mStartDate = myDay.AddDays(1), mEndDate = myDay.AddDays(1) };
            int myNextDayBefore = Assert.Single(PurchaseOrderDB.GetTransactionCount(myNextDay)).mTotal;
            // A criteria with a start date and no end date counts every order from the day onward.
            int myFromDayBefore = Assert.Single(PurchaseOrderDB.GetTransactionCount(new PurchaseOrderCriteria { mStartDate = myDay })).mTotal;

            // Three requests cover three count buckets: one that will be ordered, one with a
            // checker (7), and one left open.
            PurchaseRequest myOrdered = NewRequest(myDay, 0);
            PurchaseRequest myChecked = NewRequest(myDay, 7);
            PurchaseRequest myOpen = NewRequest(myDay, 0);
            // The order has a checker (3), so it is counted under for notation rather than for
            // checking.
            PurchaseOrder myOrder = NewOrder(myDay, myOrdered, 3);

            PurchaseRequest myRequests = Assert.Single(PurchaseRequestDB.GetTransactionCount(myRequestsOfDay));
            // Before the order is deleted, the open request is the only one for checking (+1). The
            // checked one is for approval (+1) and the ordered one is ordered (+1). Approved does
            // not move, and the total rises by the 3 saved.
            Assert.Equal(myRequestsBefore.mForChecking + 1, myRequests.mForChecking);
            Assert.Equal(myRequestsBefore.mForApproval + 1, myRequests.mForApproval);
            Assert.Equal(myRequestsBefore.mOrdered + 1, myRequests.mOrdered);
            Assert.Equal(myRequestsBefore.mApproved, myRequests.mApproved);
            Assert.Equal(myRequestsBefore.mTotal + 3, myRequests.mTotal);
            // The count row's total must agree with the manager's list count for the same
            // criteria.
            Assert.Equal(PurchaseRequestManager.SelectCountForGetList(myRequestsOfDay), myRequests.mTotal);

            // The order is dated 15:00 on the day: the end day counts whole.
            PurchaseOrder myOrders = Assert.Single(PurchaseOrderDB.GetTransactionCount(myOrdersOfDay));
            // The order, which has a checker, adds 1 to for notation and nothing to for checking.
            Assert.Equal(myOrdersBefore.mForNotation + 1, myOrders.mForNotation);
            Assert.Equal(myOrdersBefore.mForChecking, myOrders.mForChecking);
            Assert.Equal(myOrdersBefore.mTotal + 1, myOrders.mTotal);
            Assert.Equal(PurchaseOrderManager.SelectCountForGetList(myOrdersOfDay), myOrders.mTotal);
            // The next day's total is unchanged even though the order's delivery date is a week
            // later, so orders are counted by their own date.
            Assert.Equal(myNextDayBefore, Assert.Single(PurchaseOrderDB.GetTransactionCount(myNextDay)).mTotal);
            // No end date: every order from the day on is counted.
            Assert.Equal(myFromDayBefore + 1, Assert.Single(PurchaseOrderDB.GetTransactionCount(new PurchaseOrderCriteria { mStartDate = myDay })).mTotal);

            // Deleting the order first puts its request back among the unordered ones. For
            // checking then reads the baseline + 2: the open request plus the one that was
            // ordered.
            PurchaseOrderManager.Delete(myOrder);
            Assert.Equal(myRequestsBefore.mForChecking + 2, Assert.Single(PurchaseRequestDB.GetTransactionCount(myRequestsOfDay)).mForChecking);
            PurchaseRequestManager.Delete(myOrdered);
            PurchaseRequestManager.Delete(myChecked);
            PurchaseRequestManager.Delete(myOpen);
        }

        [Fact]
        public void RequestTakenIntoACanvassAndAnOrderAndTheOrderIntoAReceivingAreProcessedIn()
        {
            DateTime myDay = NewDay();
            PurchaseRequest myRequest = NewRequest(myDay, 0);
            // A new request appears in neither processed-in list until a canvass or an order takes
            // it.
            Assert.DoesNotContain(myRequest.mId, PurchaseRequestDB.GetProcessedInCanvassIds());
            Assert.DoesNotContain(myRequest.mId, PurchaseRequestDB.GetProcessedInPOIds());

            Canvass myCanvass = new Canvass { mDatePrepared = myDay, mDateNeeded = myDay, mStatus = "For Canvassing", mRemarks = "", mPurchaseRequestId = myRequest.mId, mUserId = 4 };
            // A canvass that points at the request puts it in the canvass list only, not in the PO
            // list.
            CanvassManager.Save(myCanvass);
            Assert.Contains(myRequest.mId, PurchaseRequestDB.GetProcessedInCanvassIds());
            Assert.DoesNotContain(myRequest.mId, PurchaseRequestDB.GetProcessedInPOIds());

            PurchaseOrderCriteria myOrdersOfDay = new PurchaseOrderCriteria { mStartDate = myDay, mEndDate = myDay };
            // The partly received count is read before the order exists, so the receiving below
            // must raise it by exactly 1.
            int myPartlyReceivedBefore = Assert.Single(PurchaseOrderDB.GetTransactionCount(myOrdersOfDay)).mPartiallyReceived;
            PurchaseOrder myOrder = NewOrder(myDay, myRequest, 0);
            Assert.Contains(myRequest.mId, PurchaseRequestDB.GetProcessedInPOIds());
            Assert.DoesNotContain(myOrder.mId, PurchaseOrderDB.GetProcessedInRRIds());

            // A receiving report takes 1 of the 4 ordered: the order is received in part.
            int myOrderLineId = Assert.Single(PurchaseOrderDetailManager.GetList(new PurchaseOrderDetailCriteria { mPurchaseOrderId = myOrder.mId })).mId;
            Receiving myReceiving = new Receiving
            {
                mPurchaseOrderId = myOrder.mId, mInvoiceNo = Database.NewCode(), mDrNo = "", mIedNo = "", mRemarks = "",
                mReceivingDetailCollection = new ReceivingDetailCollection
                {
                    new ReceivingDetail { mPurchaseOrderDetailId = myOrderLineId, mProductId = 11, mProductName = "Gloves", mQuantity = 1m }
                }
            };
            // Receiving 1 of the 4 ordered puts the order in both the received list and the
            // partially received list, and raises the day's partly received count.
            ReceivingManager.Save(myReceiving);
            Assert.Contains(myOrder.mId, PurchaseOrderDB.GetProcessedInRRIds());
            Assert.Contains(myOrder.mId, PurchaseOrderDB.GetPartialReceivedProcessedInRRIds());
            Assert.Equal(myPartlyReceivedBefore + 1, Assert.Single(PurchaseOrderDB.GetTransactionCount(myOrdersOfDay)).mPartiallyReceived);

            // Once the receiving is deleted, the order leaves the received list again.
            ReceivingManager.Delete(myReceiving);
            Assert.DoesNotContain(myOrder.mId, PurchaseOrderDB.GetProcessedInRRIds());
            // The order and the canvass are deleted before the request that both of them point at.
            // Afterwards the request is back out of both processed-in lists.
            PurchaseOrderManager.Delete(myOrder);
            CanvassManager.Delete(myCanvass);
            Assert.DoesNotContain(myRequest.mId, PurchaseRequestDB.GetProcessedInCanvassIds());
            Assert.DoesNotContain(myRequest.mId, PurchaseRequestDB.GetProcessedInPOIds());
            PurchaseRequestManager.Delete(myRequest);
        }
    }
}
