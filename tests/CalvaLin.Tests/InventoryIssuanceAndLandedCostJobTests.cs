/*
 * Runs each business-layer manager through the same cycle against the database: save a new entity
 * and read it back by the id Save returns, change a field and save again as an update, find it
 * with a criteria object through GetList and check that SelectCountForGetList agrees, then Delete
 * it and see GetItem return null. Criteria filter on a code or number from Database.NewCode, or on
 * an id or the stored date, so single-row asserts match only this test's rows. Issuances and
 * non-conforming material reports save their lines in the same call as the header. To drop a line,
 * the test removes it from the line collection, places it in the matching deleted collection and
 * saves again.
 */
using System;
using System.Windows.Forms;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The business layer's calls for incoterms, inventory, inventory and product categories,
    /// operators, personnel, material requests, issuances and landed costs, through the managers
    /// as the screens call them, against the PostgreSQL database.
    /// </summary>
    public class InventoryIssuanceAndLandedCostJobTests
    {
        [Fact]
        public void IncotermsAreAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            Incoterms myTerm = new Incoterms { mCode = myCode, mName = "Free on board" };

            // Save returns the new id and also stores it on myTerm; the second Save on the same
            // object therefore changes this row rather than adding one, or the single-row lookup
            // by code would fail.
            int myId = IncotermsManager.Save(myTerm);
            Assert.Equal("Free on board", IncotermsManager.GetItem(myId).mName);

            myTerm.mName = "Cost and freight";
            IncotermsManager.Save(myTerm);

            IncotermsCriteria myByCode = new IncotermsCriteria { mCode = myCode };
            Assert.Equal("Cost and freight", Assert.Single(IncotermsManager.GetList(myByCode)).mName);
            // SelectCountForGetList takes the same criteria as GetList and returns how many rows
            // that list holds, here 1.
            Assert.Equal(1, IncotermsManager.SelectCountForGetList(myByCode));

            // Delete returns the id of the removed row, and GetItem on an id that no longer exists
            // returns null rather than throwing.
            Assert.Equal(myId, IncotermsManager.Delete(myTerm));
            Assert.Null(IncotermsManager.GetItem(myId));
        }

        [Fact]
        public void InventoryItemIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            Inventory myItem = new Inventory { mCode = myCode, mName = "Bolts" };

            int myId = InventoryManager.Save(myItem);
            Assert.Equal("Bolts", InventoryManager.GetItem(myId).mName);

            myItem.mName = "Hex bolts";
            myItem.mPost = true;
            InventoryManager.Save(myItem);

            // Both name and code filter the list; the name is the new one, so a match also shows
            // the rename was saved, and mPost set on the update comes back true.
            InventoryCriteria myByName = new InventoryCriteria { mName = "Hex bolts", mCode = myCode };
            Assert.True(Assert.Single(InventoryManager.GetList(myByName)).mPost);
            Assert.Equal(1, InventoryManager.SelectCountForGetList(myByName));

            Assert.Equal(myId, InventoryManager.Delete(myItem));
            Assert.Null(InventoryManager.GetItem(myId));
        }

        [Fact]
        public void ProductCategoryUnderAnInventoryCategoryIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            InventoryCategory myInventoryCategory = new InventoryCategory
            {
                mCode = myCode, mName = "Raw materials", mItemCategoryId = 2, mIsInventoriable = true
            };
            int myInventoryCategoryId = InventoryCategoryManager.Save(myInventoryCategory);
            Assert.True(InventoryCategoryManager.GetItem(myInventoryCategoryId).mIsInventoriable);
            myInventoryCategory.mName = "Raw stock";
            InventoryCategoryManager.Save(myInventoryCategory);
            InventoryCategoryCriteria myInventoryByCode = new InventoryCategoryCriteria { mCode = myCode };
            Assert.Equal("Raw stock", Assert.Single(InventoryCategoryManager.GetList(myInventoryByCode)).mName);
            Assert.Equal(1, InventoryCategoryManager.SelectCountForGetList(myInventoryByCode));

            ProductCategory myCategory = new ProductCategory { mCode = myCode, mName = "Steel", mInventoryCategoryId = myInventoryCategoryId };
            int myId = ProductCategoryManager.Save(myCategory);
            // The product category shows its inventory category's current name, "Raw stock" after
            // the rename, not the name that category was created with.
            Assert.Equal("Raw stock", ProductCategoryManager.GetItem(myId).mInventoryCategoryName);

            myCategory.mName = "Steel sheets";
            ProductCategoryManager.Save(myCategory);

            ProductCategoryCriteria myByCode = new ProductCategoryCriteria { mCode = myCode };
            Assert.Equal("Steel sheets", Assert.Single(ProductCategoryManager.GetList(myByCode)).mName);
            Assert.Equal(1, ProductCategoryManager.SelectCountForGetList(myByCode));

            // The product category is deleted before the inventory category it points at.
            Assert.Equal(myId, ProductCategoryManager.Delete(myCategory));
            Assert.Null(ProductCategoryManager.GetItem(myId));
            Assert.Equal(myInventoryCategoryId, InventoryCategoryManager.Delete(myInventoryCategory));
            Assert.Null(InventoryCategoryManager.GetItem(myInventoryCategoryId));
        }

        [Fact]
        public void OperatorIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            Operator myOperator = new Operator { mCode = myCode, mName = "Night shift" };

            int myId = OperatorManager.Save(myOperator);
            Assert.Equal("Night shift", OperatorManager.GetItem(myId).mName);

            myOperator.mName = "Day shift";
            OperatorManager.Save(myOperator);

            OperatorCriteria myByCode = new OperatorCriteria { mCode = myCode };
            Assert.Equal("Day shift", Assert.Single(OperatorManager.GetList(myByCode)).mName);
            Assert.Equal(1, OperatorManager.SelectCountForGetList(myByCode));

            Assert.Equal(myId, OperatorManager.Delete(myOperator));
            Assert.Null(OperatorManager.GetItem(myId));
        }

        [Fact]
        public void PersonnelIsAddedFoundChangedAndDeleted()
        {
            // The abbreviation takes the fresh code; birthdate, tax rate and signature bytes are
            // set when the record is created.
            Personnel myPerson = new Personnel
            {
                mFirstName = "Maria", mLastName = "Santos", mAbbreviation = Database.NewCode(),
                mBirthdate = new DateTime(1990, 5, 17), mTaxRate = 0.12, mSignatureImg = new byte[] { 1, 2, 3 }
            };

            int myId = PersonnelManager.Save(myPerson);
            Personnel myStored = PersonnelManager.GetItem(myId);
            // mName joins first and last names as "Maria Santos"; once a middle name is set, it
            // sits between them as "Maria Cruz Santos".
            Assert.Equal("Maria Santos", myStored.mName);
            Assert.Equal(new DateTime(1990, 5, 17), myStored.mBirthdate);
            // The signature comes back as the same three bytes.
            Assert.Equal(new byte[] { 1, 2, 3 }, myStored.mSignatureImg);

            myPerson.mMiddleName = "Cruz";
            PersonnelManager.Save(myPerson);

            // The update is found by the id Save returned.
            PersonnelCriteria myById = new PersonnelCriteria { mId = myId };
            Assert.Equal("Maria Cruz Santos", Assert.Single(PersonnelManager.GetList(myById)).mName);
            Assert.Equal(1, PersonnelManager.SelectCountForGetList(myById));

            Assert.Equal(myId, PersonnelManager.Delete(myPerson));
            Assert.Null(PersonnelManager.GetItem(myId));
        }

        [Fact]
        public void MaterialRequestWithALineIsAddedListedChangedAndDeleted()
        {
            string myNumber = Database.NewCode();
            MaterialRequest myRequest = new MaterialRequest { mNumber = myNumber, mDate = new DateTime(2025, 2, 3), mPriorityLevel = "High" };
            int myId = MaterialRequestManager.Save(myRequest);
            // The line refers to its request by the id just returned, so the request must be saved
            // first; the line is then saved on its own through MaterialRequestDetailManager.
            MaterialRequestDetail myLine = new MaterialRequestDetail { mMaterialRequestId = myId, mProductId = 5, mQuantity = 2.5m, mRemarks = "urgent" };
            int myLineId = MaterialRequestDetailManager.Save(myLine);
            Assert.Equal(myNumber, MaterialRequestManager.GetItem(myId).mNumber);
            Assert.Equal(2.5m, MaterialRequestDetailManager.GetItem(myLineId).mQuantity);

            myRequest.mPriorityLevel = "Low";
            MaterialRequestManager.Save(myRequest);
            myLine.mQuantity = 4m;
            MaterialRequestDetailManager.Save(myLine);

            // Empty criteria list every request, so this one is picked out by id, and the count
            // with the same empty criteria must equal the list's length.
            MaterialRequestCollection myRequests = MaterialRequestManager.GetList(new MaterialRequestCriteria());
            Assert.Equal("Low", Assert.Single(myRequests, r => r.mId == myId).mPriorityLevel);
            Assert.Equal(myRequests.Count, MaterialRequestManager.SelectCountForGetList(new MaterialRequestCriteria()));
            MaterialRequestDetailCollection myLines = MaterialRequestDetailManager.GetList(new MaterialRequestDetailCriteria());
            Assert.Equal(4m, Assert.Single(myLines, l => l.mMaterialRequestId == myId).mQuantity);
            Assert.Equal(myLines.Count, MaterialRequestDetailManager.SelectCountForGetList(new MaterialRequestDetailCriteria()));

            // The line is deleted before its request.
            Assert.Equal(myLineId, MaterialRequestDetailManager.Delete(myLine));
            Assert.Equal(myId, MaterialRequestManager.Delete(myRequest));
            Assert.Null(MaterialRequestManager.GetItem(myId));
            Assert.Null(MaterialRequestDetailManager.GetItem(myLineId));
        }

        [Fact]
        public void IssuanceKeepsItsLinesAndLosesTheRemovedOne()
        {
            // The issuer is saved first because the issuance stores only the issuer's id and reads
            // the name back as mIssuedByName.
            Personnel myIssuer = new Personnel { mFirstName = "Jose", mLastName = "Reyes" };
            PersonnelManager.Save(myIssuer);
            Issuance myIssuance = new Issuance
            {
                mIssuedById = myIssuer.mId, mIssuanceType = "Production", mRemarks = "first",
                mIssuanceDetailCollection = new IssuanceDetailCollection
                {
                    new IssuanceDetail { mProductId = 1, mQuantity = 3m, mJoMachine = "Press" },
                    new IssuanceDetail { mProductId = 2, mQuantity = 1.5m }
                }
            };
            // The header and both lines are saved in one call, and the test sets neither a number
            // nor a date.
            int myId = IssuanceManager.Save(myIssuance);
            Issuance myStored = IssuanceManager.GetItem(myId);
            // The number is built from the id as "IS-" followed by the id padded to six digits, so
            // id 42 gives "IS-000042".
            Assert.Equal("IS-" + myId.ToString("000000"), myStored.mNumber);
            Assert.Equal("Jose Reyes", myStored.mIssuedByName);

            IssuanceDetailCriteria myLinesOf = new IssuanceDetailCriteria { mIssuanceId = myId };
            IssuanceDetailCollection myLines = IssuanceDetailManager.GetList(myLinesOf);
            Assert.Equal(2, myLines.Count);
            Assert.Equal(2, IssuanceDetailManager.SelectCountForGetList(myLinesOf));
            // The second line is taken out of the read-back list, whose remaining line keeps its
            // stored id, and is listed as deleted; the next save removes it and updates the first
            // line instead of adding it again, so one line, "Press", remains.
            IssuanceDetail mySecond = myLines.Find(l => l.mProductId == 2);
            myLines.Remove(mySecond);
            myIssuance.mRemarks = "second";
            myIssuance.mIssuanceDetailCollection = myLines;
            myIssuance.mDeletedIssuanceDetailCollection = new IssuanceDetailCollection { mySecond };
            IssuanceManager.Save(myIssuance);
            Assert.Equal("Press", Assert.Single(IssuanceDetailManager.GetList(myLinesOf)).mJoMachine);

            // The save set the stored date, and a start and end on that same day bound the list to
            // it; the issuance is then found by id.
            IssuanceCriteria myToday = new IssuanceCriteria { mStartDate = myStored.mDate.Date, mEndDate = myStored.mDate.Date };
            Assert.Equal("second", Assert.Single(IssuanceManager.GetList(myToday), i => i.mId == myId).mRemarks);
            // The count here filters by id with only a start date.
            Assert.Equal(1, IssuanceManager.SelectCountForGetList(new IssuanceCriteria { mId = myId, mStartDate = myStored.mDate.Date }));

            Assert.Equal(myId, IssuanceManager.Delete(myIssuance));
            Assert.Null(IssuanceManager.GetItem(myId));
            // The issuer is removed after the issuance that points at it.
            PersonnelManager.Delete(myIssuer);
        }

        [Fact]
        public void LandedCostIsFoundChangedWithItsLinesAndDeleted()
        {
            string myNumber = Database.NewCode();
            // mPost is true, which the checks below tie to a posting notice and a posted date.
            LandedCost myLandedCost = new LandedCost
            {
                mNumber = myNumber, mFreight = 10m, mInsurance = 2.75m, mPost = true,
                mLandedCostDetailCollection = new LandedCostDetailCollection
                {
                    new LandedCostDetail { mProductId = 7, mQuantity = 12m, mDescription = "Crates" }
                }
            };
            // The save runs inside Database.ClosingMessages, which returns 1 here; the new id is
            // then read from the object.
            Assert.Equal(1, Database.ClosingMessages(() => LandedCostManager.Save(myLandedCost)));
            int myId = myLandedCost.mId;
            // Posting writes one notification log for this landed cost, keyed by its id with the
            // message "<number> has been posted".
            Assert.Single(NotificationLogsManager.GetList(), n => n.mTransactionRefId == myId && n.mNotifMsg == myNumber + " has been posted");

            LandedCost myStored = LandedCostManager.GetItem(myId);
            Assert.Equal(myNumber, myStored.mNumber);
            Assert.Equal(2.75m, myStored.mInsurance);
            // Posting fills in mDatePosted, so it is no longer DateTime.MinValue.
            Assert.NotEqual(DateTime.MinValue, myStored.mDatePosted);
            LandedCostCriteria myToday = new LandedCostCriteria { mStartDate = myStored.mDate.Date, mEndDate = myStored.mDate.Date };
            Assert.Single(LandedCostManager.GetList(myToday), l => l.mId == myId);
            Assert.Equal(LandedCostManager.GetList(myToday).Count, LandedCostManager.SelectCountForGetList(myToday));

            LandedCostDetailCriteria myLinesOf = new LandedCostDetailCriteria { mLandedCostId = myId };
            LandedCostDetail myLine = Assert.Single(LandedCostDetailManager.GetList(myLinesOf));
            Assert.Equal("Crates", myLine.mDescription);
            // A line is changed and saved through the detail manager on its own, not through its
            // landed cost.
            myLine.mQuantity = 15m;
            LandedCostDetailManager.Save(myLine);
            Assert.Equal(15m, LandedCostDetailManager.GetItem(myLine.mId).mQuantity);
            Assert.Equal(1, LandedCostDetailManager.SelectCountForGetList(myLinesOf));

            // DeleteFromLandedCost removes every line of the given landed cost and returns that
            // landed cost's id, so the by-parent list is then empty.
            Assert.Equal(myId, LandedCostDetailManager.DeleteFromLandedCost(myId));
            Assert.Empty(LandedCostDetailManager.GetList(myLinesOf));
            // Delete on the line, whose row the previous call already removed, is still expected
            // to return the line's id.
            Assert.Equal(myLine.mId, LandedCostDetailManager.Delete(myLine));
            Assert.Equal(myId, LandedCostManager.Delete(myLandedCost));
            Assert.Null(LandedCostManager.GetItem(myId));
        }

        [Fact]
        public void NonConformingMaterialsReportIsFoundChangedWithItsLinesAndDeleted()
        {
            Personnel myChecker = new Personnel { mFirstName = "Ana", mLastName = "Lim" };
            PersonnelManager.Save(myChecker);
            // The receiving number set on the header is reported back by every stored line.
            NonConfirmingMaterials myReport = new NonConfirmingMaterials
            {
                mDate = DateTime.Now, mReceivingNo = "RR-9", mCheckedById = myChecker.mId, mRemarks = "rusted",
                mNonConfirmingMaterialsDetailCollection = new NonConfirmingMaterialsDetailCollection
                {
                    new NonConfirmingMaterialsDetail { mProductId = 3, mBatchQuantity = 10m, mUnusedQuantity = 4m, mInventoryUnit = "pcs" },
                    new NonConfirmingMaterialsDetail { mProductId = 4, mBatchQuantity = 2m, mInventoryUnit = "box" }
                }
            };
            // ClosingMessages returns 1 for this save as well, and the saved id is written onto
            // myReport.
            Assert.Equal(1, Database.ClosingMessages(() => NonConfirmingMaterialsManager.Save(myReport)));
            int myId = myReport.mId;

            NonConfirmingMaterials myStored = NonConfirmingMaterialsManager.GetItem(myId);
            Assert.Equal("Ana Lim", myStored.mCheckedByName);
            NonConfirmingMaterialsCriteria myToday = new NonConfirmingMaterialsCriteria { mStartDate = myStored.mDate.Date, mEndDate = myStored.mDate.Date };
            Assert.Equal("rusted", Assert.Single(NonConfirmingMaterialsManager.GetList(myToday), r => r.mId == myId).mRemarks);
            // With empty criteria, the count must equal the full list's length.
            NonConfirmingMaterialsCollection myAll = NonConfirmingMaterialsManager.GetList(new NonConfirmingMaterialsCriteria());
            Assert.Equal(myAll.Count, NonConfirmingMaterialsManager.SelectCountForGetList(new NonConfirmingMaterialsCriteria()));

            NonConfirmingMaterialsDetailCriteria myLinesOf = new NonConfirmingMaterialsDetailCriteria { mNcmId = myId };
            NonConfirmingMaterialsDetailCollection myLines = NonConfirmingMaterialsDetailManager.GetList(myLinesOf);
            Assert.Equal(2, myLines.Count);
            // Every line shows the header's receiving number "RR-9", though the lines were created
            // without one.
            Assert.All(myLines, l => Assert.Equal("RR-9", l.mReceivingNo));
            NonConfirmingMaterialsDetail myBox = myLines.Find(l => l.mInventoryUnit == "box");
            myLines.Remove(myBox);
            // With the box line removed, myLines[0] is the pcs line; its used quantity changes
            // while its stored id stays, so the save updates that line.
            myLines[0].mUsedQuantity = 6m;
            myReport.mNonConfirmingMaterialsDetailCollection = myLines;
            myReport.mDeletedNonConfirmingMaterialsDetailCollection = new NonConfirmingMaterialsDetailCollection { myBox };
            Database.ClosingMessages(() => NonConfirmingMaterialsManager.Save(myReport));
            Assert.Equal(6m, Assert.Single(NonConfirmingMaterialsDetailManager.GetList(myLinesOf)).mUsedQuantity);
            NonConfirmingMaterialsDetailCollection myAllLines = NonConfirmingMaterialsDetailManager.GetList(new NonConfirmingMaterialsDetailCriteria());
            Assert.Equal(myAllLines.Count, NonConfirmingMaterialsDetailManager.SelectCountForGetList(new NonConfirmingMaterialsDetailCriteria()));

            // The remaining line is deleted directly, then the report, then the checker it named.
            Assert.Equal(myLines[0].mId, NonConfirmingMaterialsDetailManager.Delete(myLines[0]));
            Assert.Equal(myId, NonConfirmingMaterialsManager.Delete(myReport));
            Assert.Null(NonConfirmingMaterialsManager.GetItem(myId));
            PersonnelManager.Delete(myChecker);
        }
    }
}
