/*
 * Exercises the notification log, the dashboard's notification and user queries, RSM records, RSM
 * monitoring checks, requisition (ERPWorkingTable) queries and the purchase request lines browsed
 * from requisitions, all against the database. Each test makes its own rows from random far-future
 * days, random user ids and Database.NewCode codes, so that filters by day, table indicator or
 * user pick out just those rows. Most tests delete what they made at the end. The helpers share
 * one Random under a lock. NewRequisition and NewProduct save at once, so callers take the
 * generated ids from what they return.
 */
using System;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The calls that name other SQL Server databases (the notification log, the QASA users, the
    /// common database's requisitions and their monitoring) and the purchase request lines browsed
    /// from the requisitions, through the managers (or the DAL where no manager wraps a call)
    /// against the PostgreSQL database.
    /// </summary>
    public class OtherDatabaseJobTests
    {
        /// <summary>
        /// Shared by every test in the class. System.Random is not thread-safe, so NewDay and
        /// NewUserId lock on it before each draw.
        /// </summary>
        private static readonly Random myRandom = new Random();

        /// <summary>
        /// Returns a day from 2100-01-01 up to 35999 days later, because Next(36000) yields 0 to
        /// 35999; a draw of 365 gives 2101-01-01. Days this far ahead keep day-filtered lists, such
        /// as the purchase request browse, down to the test's own rows. They also keep the
        /// prepared-today count at 0.
        /// </summary>
        private static DateTime NewDay()
        {
            lock (myRandom) return new DateTime(2100, 1, 1).AddDays(myRandom.Next(36000));
        }

        /// <summary>
        /// Draws from 1000000 to 1999999, since the upper bound of Next is exclusive. The value
        /// serves as a user id and as a requisition's QASA transaction id, which GetItemFromRefId
        /// later looks up.
        /// </summary>
        private static int NewUserId()
        {
            lock (myRandom) return myRandom.Next(1000000, 2000000);
        }

        /// <summary>
        /// A requisition of 5 plus a buffer of 1 of product myCode, prepared on myDay, made from
        /// QASA transaction table myTable.
        /// </summary>
        private static ERPWorkingTable NewRequisition(string myCode, DateTime myDay, string myTable, string myRequester)
        {
            // Date needed is myDay plus 3, which the grouping test reads back in mDateneededList.
            // The RSM number is "RSM-" plus the code, so an empty code gives just "RSM-".
            ERPWorkingTable myRequisition = new ERPWorkingTable
            {
                mDateprepared = myDay, mDateneeded = myDay.AddDays(3), mRsmnumber = "RSM-" + myCode, mJonumber = "", mDepartment = "Production",
                mRequestedby = myRequester, mCode = myCode, mDescription = "Gloves", mRsmquantity = 5m, mPurchasemeasure = "box", mBufferquantity = 1m,
                mComputerName = "", mRemarks = "", mQasaTransacId = NewUserId(), mQasaTransacTable = myTable, mQasaTransacLastEditDate = myDay
            };
            // Save fills in mId on the object; every caller reads it after this returns.
            ERPWorkingTableManager.Save(myRequisition);
            return myRequisition;
        }

        private static int NewProduct(string myCode)
        {
            // The beginning quantity of 10 is what the monitoring queries later report as
            // warehouse and inventory quantity.
            return ProductDB.Save(new Product { mCode = myCode, mName = "Gloves " + myCode, mBeginningQty = 10m });
        }

        [Fact]
        public void NotificationIsSavedListedReadAndDeleted()
        {
            // The sender id is random so that the filters on the sender and on sender + 1 are
            // unlikely to match other tests' notes.
            int mySender = NewUserId();
            NotificationLogs myNote = new NotificationLogs
            {
                mDatetime = DateTime.Now, mCurrentUserId = mySender, mTransactionRefId = 42, mNotifMsg = "PO-1 has been posted",
                mModuleId = 10003, mGrouping = "Transaction"
            };
            // Save returns the new id. The row is read back rather than trusting myNote, and a
            // fresh note must come back unread.
            int myId = NotificationLogsManager.Save(myNote);
            NotificationLogs myStored = NotificationLogsManager.GetItem(myId);
            Assert.Equal("PO-1 has been posted", myStored.mNotifMsg);
            Assert.Equal(mySender, myStored.mCurrentUserId);
            Assert.Equal("Transaction", myStored.mGrouping);
            Assert.False(myStored.mIsRead);

            // Another user is told; the sender is not.
            Assert.Single(NotificationLogsManager.GetList(new NotificationLogsCriteria { mUserId = mySender + 1 }), n => n.mId == myId);
            Assert.DoesNotContain(NotificationLogsManager.GetList(new NotificationLogsCriteria { mUserId = mySender }), n => n.mId == myId);
            NotificationLogsCriteria mySenderCriteria = new NotificationLogsCriteria { mUserId = mySender };
            // The count query and the list query are expected to agree for the same criteria
            // object.
            Assert.Equal(NotificationLogsManager.GetList(mySenderCriteria).Count, NotificationLogsManager.SelectCountForGetList(mySenderCriteria));

            // No manager wraps the read flag, so the DAL is called with the whole entity. The flag
            // is checked by reading the row again.
            NotificationLogsDB.UpdateRead(myStored);
            Assert.True(NotificationLogsManager.GetItem(myId).mIsRead);

            // Delete returns the deleted id, and GetItem then returns null for the missing row.
            Assert.Equal(myId, NotificationLogsManager.Delete(myStored));
            Assert.Null(NotificationLogsManager.GetItem(myId));
        }

        [Fact]
        public void DashboardListsNotificationsMarksThemReadAndCountsUsers()
        {
            int mySender = NewUserId();
            int myId = NotificationLogsManager.Save(new NotificationLogs
            {
                mDatetime = DateTime.Now, mCurrentUserId = mySender, mNotifMsg = "RR-1 has been posted", mModuleId = 76, mGrouping = "Transaction"
            });
            // The dashboard lists the note for a user other than the sender, with the text under
            // mNotifMessage rather than mNotifMsg.
            Dashboard myRow = Assert.Single(DashboardDB.GetListNotification(new Dashboard { mUserId = mySender + 1 }), d => d.mId == myId);
            Assert.Equal("RR-1 has been posted", myRow.mNotifMessage);
            Assert.False(myRow.mIsRead);

            // Update is handed an empty Dashboard with no user or id set, yet the test expects
            // this note to be read afterwards.
            DashboardDB.Update(new Dashboard());
            Assert.True(NotificationLogsManager.GetItem(myId).mIsRead);

            // The host's users: nothing in CalvaLin writes them.
            Database.Scalar("INSERT INTO qasavellaza_db.qaqt_user (user_name) VALUES (@p0) RETURNING id", Database.NewCode());
            // GetActiveUsers returns the user count as text, so the expected count is cast with
            // ::text and compared as a string. The insert above keeps it from being "0".
            Assert.Equal(Database.Scalar("SELECT count(*)::text FROM qasavellaza_db.qaqt_user"), DashboardDB.GetActiveUsers());
            Assert.NotEqual("0", DashboardDB.GetActiveUsers());

            // Delete takes the entity, so the note is fetched again for cleanup.
            NotificationLogsManager.Delete(NotificationLogsManager.GetItem(myId));
        }

        [Fact]
        public void PostedPurchaseOrderLeavesItsNotification()
        {
            // A random user id lets the note be matched to this order's posting.
            int myUser = NewUserId();
            DateTime myDay = NewDay();
            PurchaseOrder myOrder = new PurchaseOrder
            {
                mDate = myDay, mDeliveryDate = myDay, mShipmentDate = myDay, mGoodThruDate = myDay, mPurpose = "Stock", mPost = true, mUserId = myUser,
                mPurchaseOrderDetailCollection = new PurchaseOrderDetailCollection { new PurchaseOrderDetail { mProductId = 5, mQuantity = 4, mPrice = 2.5m } }
            };
            // The posted save runs inside Database.ClosingMessages, which is expected to return 1
            // here.
            Assert.Equal(1, Database.ClosingMessages(() => PurchaseOrderManager.Save(myOrder)));

            // The note is found by the order id as transaction reference together with module
            // 10003, the pair the posting is expected to write.
            NotificationLogs myNote = Assert.Single(NotificationLogsManager.GetList(), n => n.mTransactionRefId == myOrder.mId && n.mModuleId == 10003);
            // The message starts with the number the save gave the order, read back through
            // GetItem, then " has been posted".
            Assert.Equal(PurchaseOrderManager.GetItem(myOrder.mId).mNumber + " has been posted", myNote.mNotifMsg);
            Assert.Equal(myUser, myNote.mCurrentUserId);
            Assert.Equal("Transaction", myNote.mGrouping);

            // Cleanup removes the note and the order separately.
            NotificationLogsManager.Delete(myNote);
            PurchaseOrderManager.Delete(myOrder);
        }

        [Fact]
        public void RsmIsSavedListedChangedAndDeleted()
        {
            DateTime myDay = NewDay();
            // The RSM number carries a fresh code so it is unique among stored RSMs.
            Rsm myRsm = new Rsm
            {
                mDateprepared = myDay, mDateneeded = myDay.AddDays(2), mRsmnumber = "RSM-" + Database.NewCode(), mJonumber = "JO-1", mDepartment = "Production",
                mRequestedby = "Ana", mCode = "", mDescription = "Masks", mRsmquantity = 8m, mPurchasemeasure = "box", mComputerName = "PC-1",
                mRemarks = "first", mQasaTransacTable = "rsm", mQasaTransacLastEditDate = myDay
            };
            int myId = RsmManager.Save(myRsm);
            Rsm myStored = RsmManager.GetItem(myId);
            Assert.Equal(myRsm.mRsmnumber, myStored.mRsmnumber);
            Assert.Equal(8m, myStored.mRsmquantity);
            Assert.Equal(myDay, myStored.mDateprepared);

            // GetList with no criteria returns every RSM. The new one must appear once, and the
            // count for empty criteria must equal the list length.
            RsmCollection myAll = RsmManager.GetList();
            Assert.Single(myAll, r => r.mId == myId);
            Assert.Equal(myAll.Count, RsmManager.SelectCountForGetList(new RsmCriteria()));

            myStored.mRemarks = "second";
            // Saving an entity that already has an id updates the row and returns the same id.
            Assert.Equal(myId, RsmManager.Save(myStored));
            Assert.Equal("second", RsmManager.GetItem(myId).mRemarks);

            Assert.Equal(myId, RsmManager.Delete(myStored));
            Assert.Null(RsmManager.GetItem(myId));
        }

        [Fact]
        public void ConfirmedOutOfStockCheckIsListedNotifiedAndDeleted()
        {
            string myCode = Database.NewCode();
            NewProduct(myCode);
            ERPWorkingTable myRequisition = NewRequisition(myCode, NewDay(), "rsm", "Ana");
            // The check points at the requisition through mRsmId and starts as "FOR CHECKING" with
            // empty confirmation fields.
            RsmMonitoringChecking myCheck = new RsmMonitoringChecking
            {
                mRsmId = myRequisition.mId, mStatus = "FOR CHECKING", mConfirmedBy = "", mConfirmedRemarks = "", mProceed = "",
                mYesBy = "", mYesRemarks = "", mUserId = NewUserId()
            };
            int myId = RsmMonitoringCheckingManager.Save(myCheck);
            // GetItem joins the check to its requisition's RSM number and, through the
            // requisition's product code, to the product name.
            Assert.Equal("RSM-" + myCode, RsmMonitoringCheckingManager.GetItem(myId).mRsmNo);
            Assert.Equal("Gloves " + myCode, RsmMonitoringCheckingManager.GetItem(myId).mProductName);
            RsmMonitoringCheckingCollection myAll = RsmMonitoringCheckingManager.GetList();
            Assert.Single(myAll, c => c.mId == myId);
            Assert.Equal(myAll.Count, RsmMonitoringCheckingManager.SelectCountForGetList(new RsmMonitoringCheckingCriteria()));

            // Confirming it out of stock tells the users.
            DateTime myNow = new DateTime(2030, 5, 6, 7, 8, 9);
            // Changing the same object to CONFIRMED with mProceed "NO" and saving again updates
            // the check instead of adding one.
            myCheck.mStatus = "CONFIRMED";
            myCheck.mProceed = "NO";
            myCheck.mConfirmedBy = "Ben";
            myCheck.mConfirmedDatetime = myNow;
            myCheck.mConfirmedRemarks = "none left";
            Assert.Equal(myId, RsmMonitoringCheckingManager.Save(myCheck));
            Assert.Equal(myNow, RsmMonitoringCheckingManager.GetItem(myId).mConfirmedDatetime);
            // The note is matched by the check id as transaction reference and by the check's user
            // id.
            NotificationLogs myNote = Assert.Single(NotificationLogsManager.GetList(), n => n.mTransactionRefId == myId && n.mCurrentUserId == myCheck.mUserId);
            // For code X the message reads "RSM-X - Gloves X has been confirmed as out of stock by
            // Ben", a newline, then "Remarks: none left". It is built from the RSM number, the
            // product name, mConfirmedBy and mConfirmedRemarks.
            Assert.Equal("RSM-" + myCode + " - Gloves " + myCode + " has been confirmed as out of stock by Ben\nRemarks: none left", myNote.mNotifMsg);
            // The requisition's monitoring row now carries this check's id and its status.
            Assert.Equal(myId, ERPWorkingTableDB.GetItemRSMMonitoring(myRequisition.mId).mRsmMonitoringCheckingId);
            Assert.Equal("CONFIRMED", ERPWorkingTableDB.GetItemRSMMonitoring(myRequisition.mId).mStatus);

            // Cleanup runs in this order: the check, its note, then the requisition the check
            // points at.
            Assert.Equal(myId, RsmMonitoringCheckingManager.Delete(myCheck));
            Assert.Null(RsmMonitoringCheckingManager.GetItem(myId));
            NotificationLogsManager.Delete(myNote);
            ERPWorkingTableManager.Delete(myRequisition);
        }

        [Fact]
        public void RequisitionsAreFoundMonitoredGroupedAndCounted()
        {
            string myCode = Database.NewCode();
            DateTime myDay = NewDay();
            // A table indicator unique to the test, so criteria on it see only these two
            // requisitions.
            string myTable = "rsm_" + myCode;
            NewProduct(myCode);
            ERPWorkingTable myFirst = NewRequisition(myCode, myDay, myTable, "Ana " + myCode);
            // The second requisition has an empty product code, which is counted below as having
            // no code. It is saved again with a date needed of myDay plus 5.
            ERPWorkingTable mySecond = NewRequisition("", myDay, myTable, "Ana " + myCode);
            mySecond.mDateneeded = myDay.AddDays(5);
            ERPWorkingTableManager.Save(mySecond);

            ERPWorkingTableCriteria myOfDay = new ERPWorkingTableCriteria { mStartDate = myDay, mEndDate = myDay, mTableIndicator = myTable };
            ERPWorkingTableCollection myFound = ERPWorkingTableManager.GetList(myOfDay);
            Assert.Equal(2, myFound.Count);
            // mProductName comes from the product whose code the requisition holds.
            Assert.Equal("Gloves " + myCode, myFound.Find(r => r.mId == myFirst.mId).mProductName);
            Assert.Equal("RSM-" + myCode, ERPWorkingTableManager.GetItemRsm(myFirst.mId).mRsmnumber);
            // GetItemFromRefId takes the QASA transaction id as a string.
            Assert.Equal(myFirst.mId, ERPWorkingTableDB.GetItemFromRefId(myFirst.mQasaTransacId.ToString()).mId);

            ERPWorkingTable myMonitored = Assert.Single(ERPWorkingTableDB.GetListRSMMonitoring(myOfDay), r => r.mId == myFirst.mId);
            // Warehouse stock 10 is the product's beginning quantity. Quantity 6 is the RSM
            // quantity 5 plus the buffer 1. Status stays empty while no monitoring check exists.
            Assert.Equal(10m, myMonitored.mWarehouseStock);
            Assert.Equal(6m, myMonitored.mQuantity);
            Assert.Equal("", myMonitored.mStatus);
            // The codeless requisition is listed too, making 2.
            Assert.Equal(2, ERPWorkingTableDB.GetListRSMMonitoring(myOfDay).Count);
            Assert.Equal(10m, ERPWorkingTableDB.GetItemRSMMonitoring(myFirst.mId).mInventoryQuantity);

            // Both requisitions share the requester "Ana " plus code, so they fold into one group
            // with a total of 2. The date-needed list joins myDay+3 and myDay+5 as yyyy-MM-dd with
            // ", "; for myDay 2100-01-01 it is "2100-01-04, 2100-01-06".
            ERPWorkingTable myGroup = Assert.Single(ERPWorkingTableDB.GetListRsmGroupByRequested(myOfDay));
            Assert.Equal("Ana " + myCode, myGroup.mRequestedby);
            Assert.Equal(2, myGroup.mTotal);
            Assert.Equal(myDay.AddDays(3).ToString("yyyy-MM-dd") + ", " + myDay.AddDays(5).ToString("yyyy-MM-dd"), myGroup.mDateneededList);

            ERPWorkingTable myCount = Assert.Single(ERPWorkingTableDB.GetTransactionCount(myOfDay));
            // Counts for the day are 2 ongoing and 2 from RSM, 0 in _fromMnfct, 1 without a code
            // (the second requisition), and 0 prepared today because the day lies in 2100 or
            // later.
            Assert.Equal(2, myCount._totalOngoing);
            Assert.Equal(2, myCount._fromRsm);
            Assert.Equal(0, myCount._fromMnfct);
            Assert.Equal(1, myCount._noCode);
            Assert.Equal(0, myCount._preparedToday);

            ERPWorkingTableManager.Delete(myFirst);
            ERPWorkingTableManager.Delete(mySecond);
        }

        [Fact]
        public void PurchaseRequestBrowsesWhatRequisitionsStillAskFor()
        {
            string myCode = Database.NewCode();
            DateTime myDay = NewDay();
            int myProductId = NewProduct(myCode);
            ERPWorkingTable myRequisition = NewRequisition(myCode, myDay, "rsm", "Ana");
            // Only the random day bounds this browse, and it should return just this requisition.
            PurchaseRequestDetailCriteria myOfDay = new PurchaseRequestDetailCriteria { mStartDate = myDay, mEndDate = myDay };
            // The open line asks for 6, the RSM quantity 5 plus the buffer 1, of the product with
            // the requisition's code and in its purchase measure.
            PurchaseRequestDetail myOpen = Assert.Single(PurchaseRequestDetailManager.GetPurchaseRequestDetailRSMData(myOfDay));
            Assert.Equal(6m, myOpen.mQuantity);
            Assert.Equal(myProductId, myOpen.mProductId);
            Assert.Equal("RSM-" + myCode, myOpen.mRSMNo);
            Assert.Equal("box", myOpen.mUnitName);

            // The request links back through mRsmRefId on the header and mRsmDetailRefId on its
            // line, both taken from the browsed row.
            PurchaseRequest myRequest = new PurchaseRequest
            {
                mDate = myDay, mDateRequired = myDay, mCanvassId = "", mPurpose = "Stock", mPaymentTerms = "", mBrowseBtnFrom = "RSM", mRsmNumber = "RSM-" + myCode,
                mRsmRefId = myOpen.mPurchaseRequestFromRSMId,
                mPurchaseRequestDetailCollection = new PurchaseRequestDetailCollection
                {
                    new PurchaseRequestDetail { mProductId = myProductId, mQuantity = 4m, mRsmDetailRefId = myOpen.mPurchaseRequestDetailRSMId }
                }
            };
            PurchaseRequestManager.Save(myRequest);
            // Requesting 4 of the 6 leaves 2 open, both in the per-requisition item and in the
            // browse.
            Assert.Equal(2m, PurchaseRequestDetailManager.GetItemPurchaseRequestDetailRSM(myRequisition.mId).mQuantity);
            Assert.Equal(2m, Assert.Single(PurchaseRequestDetailManager.GetPurchaseRequestDetailRSMData(myOfDay)).mQuantity);

            // The request is deleted before the requisition it refers to.
            PurchaseRequestManager.Delete(myRequest);
            ERPWorkingTableManager.Delete(myRequisition);
        }
    }
}
