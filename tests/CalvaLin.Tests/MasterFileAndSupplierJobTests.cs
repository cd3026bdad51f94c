/*
 * Takes each master-file manager through save, read back, change, list, count and delete, with
 * codes from Database.NewCode so criteria on them match only the test's own rows. Supplier
 * categories, suppliers and statements of account are saved together with their child collections;
 * the children are then listed by the parent's id, and one is dropped by taking it out of the live
 * collection and putting it in the matching mDeleted collection before saving the header again. A
 * supplier's rating points at a category's criterion and a statement at a customer, so those are
 * made first and deleted last. A statement's number is also checked through SalesReportsManager,
 * and a service completion's update runs inside Database.ClosingMessages, which must count one
 * message.
 */
using System.Windows.Forms;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using Xunit;

namespace CalvaLin.Tests
{
    using Customer = CalvaLin.BusinessEntities.Customer;

    /// <summary>
    /// The business layer's calls of sections, shipping methods, statuses, units, warehouses, work
    /// centers, types of industry, system configuration, suppliers and their categories,
    /// accreditations and addresses, statements of account, service completions and sales
    /// reports, through the managers as a screen calls them, against the PostgreSQL database.
    /// </summary>
    public class MasterFileAndSupplierJobTests
    {
        [Fact]
        public void SectionIsAddedFoundChangedAndDeleted()
        {
            // The section's name is built from the fresh code, so the name criteria below are
            // unique too.
            string myCode = Database.NewCode();
            Section mySection = new Section { mCode = myCode, mName = "Section " + myCode };
            int myId = SectionManager.Save(mySection);
            // GetItem by the returned id reads the row back from the database rather than from
            // mySection.
            Assert.Equal("Section " + myCode, SectionManager.GetItem(myId).mName);

            mySection.mName = "Renamed " + myCode;
            SectionManager.Save(mySection);
            // Listing by the new name finds the row only if the second Save updated it instead of
            // inserting another.
            SectionCriteria myCriteria = new SectionCriteria { mName = "Renamed " + myCode };
            Assert.Equal(myId, Assert.Single(SectionManager.GetList(myCriteria)).mId);
            Assert.Equal(1, SectionManager.SelectCountForGetList(myCriteria));

            // Delete returns the removed row's id, after which GetItem returns null.
            Assert.Equal(myId, SectionManager.Delete(mySection));
            Assert.Null(SectionManager.GetItem(myId));
        }

        [Fact]
        public void ShippingMethodIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            ShippingMethod myMethod = new ShippingMethod { mCode = myCode, mName = "By sea" };
            int myId = ShippingMethodManager.Save(myMethod);
            // Reading back confirms the name stored on insert, before the change.
            Assert.Equal("By sea", ShippingMethodManager.GetItem(myId).mName);

            myMethod.mName = "By air";
            ShippingMethodManager.Save(myMethod);
            ShippingMethodCriteria myCriteria = new ShippingMethodCriteria { mCode = myCode };
            // By code exactly one row must be found and it must carry the new name, which rules
            // out a second insert by the update.
            Assert.Equal("By air", Assert.Single(ShippingMethodManager.GetList(myCriteria)).mName);
            Assert.Equal(1, ShippingMethodManager.SelectCountForGetList(myCriteria));

            Assert.Equal(myId, ShippingMethodManager.Delete(myMethod));
            Assert.Null(ShippingMethodManager.GetItem(myId));
        }

        [Fact]
        public void StatusIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            Status myStatus = new Status { mCode = myCode, mName = "Open", mRemarks = "first" };
            int myId = StatusManager.Save(myStatus);
            // mRemarks is read back because it is the field the update changes.
            Assert.Equal("first", StatusManager.GetItem(myId).mRemarks);

            myStatus.mRemarks = "second";
            StatusManager.Save(myStatus);
            StatusCriteria myCriteria = new StatusCriteria { mCode = myCode };
            Assert.Equal("second", Assert.Single(StatusManager.GetList(myCriteria)).mRemarks);
            Assert.Equal(1, StatusManager.SelectCountForGetList(myCriteria));

            Assert.Equal(myId, StatusManager.Delete(myStatus));
            Assert.Null(StatusManager.GetItem(myId));
        }

        [Fact]
        public void UnitIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            Unit myUnit = new Unit { mCode = myCode, mName = "Piece" };
            int myId = UnitManager.Save(myUnit);
            Assert.Equal("Piece", UnitManager.GetItem(myId).mName);

            myUnit.mName = "Box";
            UnitManager.Save(myUnit);
            UnitCriteria myCriteria = new UnitCriteria { mCode = myCode };
            // The unit found by code must show "Box", so the earlier "Piece" row was changed in
            // place.
            Assert.Equal("Box", Assert.Single(UnitManager.GetList(myCriteria)).mName);
            Assert.Equal(1, UnitManager.SelectCountForGetList(myCriteria));

            Assert.Equal(myId, UnitManager.Delete(myUnit));
            Assert.Null(UnitManager.GetItem(myId));
        }

        [Fact]
        public void WarehouseIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            Warehouse myWarehouse = new Warehouse { mCode = myCode, mName = "North" };
            int myId = WarehouseManager.Save(myWarehouse);
            Assert.Equal("North", WarehouseManager.GetItem(myId).mName);

            myWarehouse.mName = "South";
            WarehouseManager.Save(myWarehouse);
            WarehouseCriteria myCriteria = new WarehouseCriteria { mCode = myCode };
            Assert.Equal("South", Assert.Single(WarehouseManager.GetList(myCriteria)).mName);
            // List and count share criteria, and both must give one row for the code.
            Assert.Equal(1, WarehouseManager.SelectCountForGetList(myCriteria));

            Assert.Equal(myId, WarehouseManager.Delete(myWarehouse));
            Assert.Null(WarehouseManager.GetItem(myId));
        }

        [Fact]
        public void WorkCenterIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            WorkCenter myWorkCenter = new WorkCenter { mCode = myCode, mName = "Cutting" };
            int myId = WorkCenterManager.Save(myWorkCenter);
            Assert.Equal("Cutting", WorkCenterManager.GetItem(myId).mName);

            myWorkCenter.mName = "Welding";
            WorkCenterManager.Save(myWorkCenter);
            WorkCenterCriteria myCriteria = new WorkCenterCriteria { mCode = myCode };
            // One row by code, already renamed, shows the second Save updated the work center it
            // inserted.
            Assert.Equal("Welding", Assert.Single(WorkCenterManager.GetList(myCriteria)).mName);
            Assert.Equal(1, WorkCenterManager.SelectCountForGetList(myCriteria));

            Assert.Equal(myId, WorkCenterManager.Delete(myWorkCenter));
            Assert.Null(WorkCenterManager.GetItem(myId));
        }

        [Fact]
        public void TypeOfIndustryIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            TypeOfIndustry myType = new TypeOfIndustry { mCode = myCode, mName = "Mining" };
            int myId = TypeOfIndustryManager.Save(myType);
            Assert.Equal("Mining", TypeOfIndustryManager.GetItem(myId).mName);

            myType.mName = "Retail";
            TypeOfIndustryManager.Save(myType);
            TypeOfIndustryCriteria myCriteria = new TypeOfIndustryCriteria { mCode = myCode };
            // The renamed type is the only one with the code.
            Assert.Equal("Retail", Assert.Single(TypeOfIndustryManager.GetList(myCriteria)).mName);
            Assert.Equal(1, TypeOfIndustryManager.SelectCountForGetList(myCriteria));

            Assert.Equal(myId, TypeOfIndustryManager.Delete(myType));
            Assert.Null(TypeOfIndustryManager.GetItem(myId));
        }

        [Fact]
        public void SystemConfigurationIsAddedListedChangedAndDeleted()
        {
            string myField = Database.NewCode();
            // mMetaField takes the fresh code, as a setting has no code field of its own.
            SystemConfiguration mySetting = new SystemConfiguration { mMetaField = myField, mMetaValue = "10", mIsUsed = true };
            int myId = SystemConfigurationManager.Save(mySetting);
            Assert.Equal("10", SystemConfigurationManager.GetItem(myId).mMetaValue);

            // The id is copied in by hand so that the next Save updates the setting saved above.
            mySetting.mId = myId;
            mySetting.mMetaValue = "12";
            SystemConfigurationManager.Save(mySetting);
            // Empty criteria list every setting, so this one is picked out by its field name.
            SystemConfigurationCollection mySettings = SystemConfigurationManager.GetList(new SystemConfigurationCriteria());
            Assert.Equal("12", Assert.Single(mySettings, s => s.mMetaField == myField).mMetaValue);
            // Other settings may exist, so the count is only required to be at least one.
            Assert.True(SystemConfigurationManager.SelectCountForGetList(new SystemConfigurationCriteria()) >= 1);

            Assert.Equal(myId, SystemConfigurationManager.Delete(mySetting));
            Assert.Null(SystemConfigurationManager.GetItem(myId));
        }

        [Fact]
        public void SupplierCategoryKeepsItsCriteriaAndLosesTheRemovedOne()
        {
            string myCode = Database.NewCode();
            // The category and its two criteria, Quality at 60 and Delivery at 40, go in with one
            // Save call.
            SupplierCategory myCategory = new SupplierCategory
            {
                mCode = myCode, mName = "Category " + myCode, mPassingRate = 75,
                mSupplierCategoryDetailCollection = new SupplierCategoryDetailCollection
                {
                    new SupplierCategoryDetail { mCriteriaName = "Quality", mCriteriaPercent = 60m },
                    new SupplierCategoryDetail { mCriteriaName = "Delivery", mCriteriaPercent = 40m }
                }
            };
            int myId = SupplierCategoryManager.Save(myCategory);
            Assert.Equal(75, SupplierCategoryManager.GetItem(myId).mPassingRate);
            SupplierCategoryCriteria myByCode = new SupplierCategoryCriteria { mCode = myCode };
            Assert.Equal(myId, Assert.Single(SupplierCategoryManager.GetList(myByCode)).mId);
            Assert.Equal(1, SupplierCategoryManager.SelectCountForGetList(myByCode));

            // Details are listed by the category's id, so only these two criteria are counted.
            SupplierCategoryDetailCriteria myDetailsOf = new SupplierCategoryDetailCriteria { mSupplierCategoryId = myId };
            // Reading the criteria back gives entities that carry their stored ids, which the
            // removal below needs.
            SupplierCategoryDetailCollection myCriteria = SupplierCategoryDetailManager.GetList(myDetailsOf);
            Assert.Equal(2, SupplierCategoryDetailManager.SelectCountForGetList(myDetailsOf));
            SupplierCategoryDetail myDelivery = myCriteria.Find(d => d.mCriteriaName == "Delivery");
            // Delivery leaves the live collection and goes into the deleted one; the next Save
            // keeps what is in the first and removes what is in the second.
            myCriteria.Remove(myDelivery);
            myCategory.mSupplierCategoryDetailCollection = myCriteria;
            myCategory.mDeletedSupplierCategoryDetailCollection = new SupplierCategoryDetailCollection { myDelivery };
            SupplierCategoryManager.Save(myCategory);

            // Only Quality is left, with its 60 percent.
            Assert.Equal(60m, Assert.Single(SupplierCategoryDetailManager.GetList(myDetailsOf)).mCriteriaPercent);
            Assert.Equal(myId, SupplierCategoryManager.Delete(myCategory));
            Assert.Null(SupplierCategoryManager.GetItem(myId));
        }

        [Fact]
        public void SupplierKeepsItsAddressesAndAccreditationAndLosesTheRemovedOnes()
        {
            string myCode = Database.NewCode();
            SupplierCategory myCategory = new SupplierCategory
            {
                mCode = myCode, mName = "Category " + myCode,
                mSupplierCategoryDetailCollection = new SupplierCategoryDetailCollection { new SupplierCategoryDetail { mCriteriaName = "Quality", mCriteriaPercent = 60m } }
            };
            SupplierCategoryManager.Save(myCategory);
            // The first Save filled in the criterion's mId, which the supplier's rating below
            // points at.
            int myCriterionId = myCategory.mSupplierCategoryDetailCollection[0].mId;
            // The supplier goes in with two addresses, one accreditation under the category and
            // one rating of 55 on the Quality criterion, all in a single Save.
            Supplier mySupplier = new Supplier
            {
                mCode = myCode, mName = "Supplier " + myCode, mTin = "TIN-" + myCode, mVatRate = 12m,
                mSupplierAddressesDetailCollection = new SupplierAddressesDetailCollection
                {
                    new SupplierAddressesDetail { mCity = "Cebu", mIsDefault = true },
                    new SupplierAddressesDetail { mCity = "Davao" }
                },
                mSupplierAccreditationCollection = new SupplierAccreditationCollection
                {
                    new SupplierAccreditation { mDate = new System.DateTime(2024, 5, 2), mSupplierCategoryId = myCategory.mId, mStatus = "Passed" }
                },
                mSupplierAccreditationDetailCollection = new SupplierAccreditationDetailCollection
                {
                    new SupplierAccreditationDetail { mSupplierCategoryDetailId = myCriterionId, mRate = 55 }
                }
            };
            int myId = SupplierManager.Save(mySupplier);
            Supplier mySaved = SupplierManager.GetItem(myId);
            Assert.Equal(12m, mySaved.mVatRate);
            // Save wrote the new accreditation's id back into its entity, and the supplier read
            // back carries that same id as mSupplierAccreditationId.
            Assert.Equal(mySupplier.mSupplierAccreditationCollection[0].mId, mySaved.mSupplierAccreditationId);
            // The TIN is built from the code, so listing by it must find only this supplier.
            SupplierCriteria myByTin = new SupplierCriteria { mTin = "TIN-" + myCode };
            Assert.Equal(myId, Assert.Single(SupplierManager.GetList(myByTin)).mId);
            Assert.Equal(1, SupplierManager.SelectCountForGetList(myByTin));

            SupplierAccreditationCriteria myAccreditationsOf = new SupplierAccreditationCriteria { mSupplierId = myId };
            Assert.Equal("Passed", Assert.Single(SupplierAccreditationManager.GetList(myAccreditationsOf)).mStatus);
            Assert.Equal(1, SupplierAccreditationManager.SelectCountForGetList(myAccreditationsOf));
            SupplierAccreditationDetailCriteria myRatingsOf = new SupplierAccreditationDetailCriteria { mSupplierId = myId };
            SupplierAccreditationDetail myRating = Assert.Single(SupplierAccreditationDetailManager.GetList(myRatingsOf));
            // The rating's criterion name and percent come from the category's Quality criterion,
            // 60, not from the rate of 55 saved on the rating.
            Assert.Equal("Quality", myRating.mCriteriaName);
            Assert.Equal(60, myRating.mCriteriaPercent);
            Assert.Equal(1, SupplierAccreditationDetailManager.SelectCountForGetList(myRatingsOf));

            SupplierAddressesDetailCriteria myAddressesOf = new SupplierAddressesDetailCriteria { mSupplierId = myId };
            // Addresses are read back so the Davao one carries its stored id when it is passed for
            // deletion.
            SupplierAddressesDetailCollection myAddresses = SupplierAddressesDetailManager.GetList(myAddressesOf);
            SupplierAddressesDetail myDavao = myAddresses.Find(a => a.mCity == "Davao");
            myAddresses.Remove(myDavao);
            mySupplier.mSupplierAddressesDetailCollection = myAddresses;
            mySupplier.mDeletedSupplierAddressesDetailCollection = new SupplierAddressesDetailCollection { myDavao };
            // With the accreditation collections null, the next Save leaves the accreditation
            // itself in place, as the GetItem below still finds it; only the rating in the deleted
            // collection is removed.
            mySupplier.mSupplierAccreditationCollection = null;
            mySupplier.mSupplierAccreditationDetailCollection = null;
            mySupplier.mDeletedSupplierAccreditationDetailCollection = new SupplierAccreditationDetailCollection { myRating };
            SupplierManager.Save(mySupplier);

            // Cebu, the default address, remains as the only one.
            Assert.Equal("Cebu", Assert.Single(SupplierAddressesDetailManager.GetList(myAddressesOf)).mCity);
            Assert.Equal(1, SupplierAddressesDetailManager.SelectCountForGetList(myAddressesOf));
            // The deleted rating is gone while the accreditation it belonged to still exists.
            Assert.Empty(SupplierAccreditationDetailManager.GetList(myRatingsOf));
            SupplierAccreditation myAccreditation = SupplierAccreditationManager.GetItem(mySaved.mSupplierAccreditationId);
            // The accreditation is deleted first, then the supplier, then the category the
            // accreditation points to.
            Assert.Equal(myAccreditation.mId, SupplierAccreditationManager.Delete(myAccreditation));
            Assert.Equal(myId, SupplierManager.Delete(mySupplier));
            Assert.Null(SupplierManager.GetItem(myId));
            SupplierCategoryManager.Delete(myCategory);
        }

        [Fact]
        public void StatementOfAccountsKeepsItsLinesAndLosesTheRemovedOne()
        {
            string myCode = Database.NewCode();
            // The statement needs a customer, whose name it shows when read back.
            Customer myCustomer = new Customer { mCode = myCode, mName = "Customer " + myCode, mTinNo = "123" };
            int myCustomerId = CustomerManager.Save(myCustomer);
            // Two lines, 2 × 50 = 100 and 1 × 30 = 30, are saved together with the header.
            StatementOfAccounts myStatement = new StatementOfAccounts
            {
                mCustomerId = myCustomerId, mRemarks = "first",
                mStatementOfAccountsDetailCollection = new StatementOfAccountsDetailCollection
                {
                    new StatementOfAccountsDetail { mQuantity = 2m, mUnitPrice = 50m, mAmount = 100m },
                    new StatementOfAccountsDetail { mQuantity = 1m, mUnitPrice = 30m, mAmount = 30m }
                }
            };
            int myId = StatementOfAccountsManager.Save(myStatement);
            StatementOfAccounts mySaved = StatementOfAccountsManager.GetItem(myId);
            // The customer's name comes back with the statement though the test set only
            // mCustomerId.
            Assert.Equal("Customer " + myCode, mySaved.mCustomerName);
            // mDate was never set, yet the stored statement is dated today.
            Assert.Equal(System.DateTime.Today, mySaved.mDate.Date);

            // The new remark is saved only together with the line removal below, in the same Save.
            myStatement.mRemarks = "second";
            StatementOfAccountsDetailCriteria myLinesOf = new StatementOfAccountsDetailCriteria { mSoaId = myId };
            StatementOfAccountsDetailCollection myLines = StatementOfAccountsDetailManager.GetList(myLinesOf);
            Assert.Equal(2, StatementOfAccountsDetailManager.SelectCountForGetList(myLinesOf));
            // The 30 line is picked by amount, so which line is removed does not depend on the
            // list's order.
            StatementOfAccountsDetail mySmall = myLines.Find(l => l.mAmount == 30m);
            myLines.Remove(mySmall);
            myStatement.mStatementOfAccountsDetailCollection = myLines;
            myStatement.mDeletedStatementOfAccountsDetailCollection = new StatementOfAccountsDetailCollection { mySmall };
            StatementOfAccountsManager.Save(myStatement);

            Assert.Equal(100m, Assert.Single(StatementOfAccountsDetailManager.GetList(myLinesOf)).mAmount);
            // Both ends of the range are today, matching the date the statement was stored with.
            StatementOfAccountsCriteria myToday = new StatementOfAccountsCriteria { mStartDate = System.DateTime.Today, mEndDate = System.DateTime.Today };
            Assert.Equal("second", Assert.Single(StatementOfAccountsManager.GetList(myToday), s => s.mId == myId).mRemarks);
            Assert.Equal(StatementOfAccountsManager.GetList(myToday).Count, StatementOfAccountsManager.SelectCountForGetList(myToday));

            // Statement numbers are listed by naming the statement_of_accounts table; this
            // statement's entry must carry the number GetItem gave, which the test never set.
            SalesReportsCollection myNumbers = SalesReportsManager.GetListControlNoFrom(new SalesReportsCriteria { control_no_from_table = "statement_of_accounts" });
            Assert.Equal(mySaved.mNumber, Assert.Single(myNumbers, n => n.mId == myId).mNumber);

            // The remaining line is deleted on its own before the header, and the customer goes
            // last.
            StatementOfAccountsDetailManager.Delete(myLines[0]);
            Assert.Equal(myId, StatementOfAccountsManager.Delete(myStatement));
            Assert.Null(StatementOfAccountsManager.GetItem(myId));
            CustomerManager.Delete(myCustomer);
        }

        [Fact]
        public void ServiceCompletionIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            // The supplier is the only row the completion refers to, and it is deleted after the
            // completion.
            Supplier mySupplier = new Supplier { mCode = myCode, mName = "Supplier " + myCode, mTin = "" };
            SupplierManager.Save(mySupplier);
            ServiceCompletion myCompletion = new ServiceCompletion
            {
                mDate = System.DateTime.Today, mSupplierId = mySupplier.mId, mDateStarted = new System.DateTime(2024, 6, 1),
                mDateFinished = new System.DateTime(2024, 6, 3), mRemarks = "first"
            };
            int myId = ServiceCompletionManager.Save(myCompletion);
            ServiceCompletion mySaved = ServiceCompletionManager.GetItem(myId);
            // The supplier's name is read back as mSupplierByName from the id alone.
            Assert.Equal("Supplier " + myCode, mySaved.mSupplierByName);
            Assert.Equal(new System.DateTime(2024, 6, 3), mySaved.mDateFinished);

            // Saving a change tells the user so in a message box.
            myCompletion.mNumber = mySaved.mNumber;
            myCompletion.mRemarks = "second";
            // The number read back was copied onto the entity before this save, and
            // ClosingMessages must report exactly one message from it.
            Assert.Equal(1, Database.ClosingMessages(() => ServiceCompletionManager.Save(myCompletion)));
            ServiceCompletionCriteria myToday = new ServiceCompletionCriteria { mStartDate = System.DateTime.Today, mEndDate = System.DateTime.Today };
            Assert.Equal("second", Assert.Single(ServiceCompletionManager.GetList(myToday), c => c.mId == myId).mRemarks);
            // Other completions dated today may exist, so only at least one is required.
            Assert.True(ServiceCompletionManager.SelectCountForGetList(myToday) >= 1);

            Assert.Equal(myId, ServiceCompletionManager.Delete(myCompletion));
            Assert.Null(ServiceCompletionManager.GetItem(myId));
            SupplierManager.Delete(mySupplier);
        }
    }
}
