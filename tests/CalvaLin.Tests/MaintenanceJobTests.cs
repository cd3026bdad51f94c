/*
 * Runs each maintenance manager through the calls a screen makes: Save to insert, GetItem to read
 * back, Save again to update, then GetList and SelectCountForGetList with the same criteria,
 * Delete, and a GetItem that must come back null. Every test starts from Database.NewCode, so
 * criteria on that code, or on a name built from it, match only the row the test made, and
 * Assert.Single holds even when the table has other rows. Save returns the id and also writes it
 * into the entity's mId, as the Department test asserts; that is what makes a second Save of the
 * same object an update. Further tests read the audit table directly through Database.Scalar,
 * repeat a save after its row is gone, and check that a refused validation leaves no row.
 */
using System;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The maintenance screens' jobs, through the managers as the screens call them, against the
    /// PostgreSQL database that scripts/db.sh sets up.
    /// </summary>
    public class MaintenanceJobTests
    {
        [Fact]
        public void DepartmentIsAddedFoundChangedAndDeleted()
        {
            // A fresh code keeps this row apart from rows left by earlier runs, which the
            // single-row assertions below depend on.
            string myCode = Database.NewCode();
            Department myDepartment = new Department { mCode = myCode, mName = "Dept " + myCode, mUserId = 7 };

            // Save inserts because mId is still unset, and returns the new id after storing it in
            // myDepartment.mId.
            int myId = DepartmentManager.Save(myDepartment);
            Assert.Equal(myId, myDepartment.mId);
            Assert.Equal("Dept " + myCode, DepartmentManager.GetItem(myId).mName);

            myDepartment.mName = "Renamed " + myCode;
            // With mId now filled in, the same Save call updates that row and returns its id
            // rather than a new one.
            Assert.Equal(myId, DepartmentManager.Save(myDepartment));

            DepartmentCriteria myByCode = new DepartmentCriteria { mCode = myCode };
            Assert.Equal("Renamed " + myCode, Assert.Single(DepartmentManager.GetList(myByCode)).mName);
            // The count uses the same criteria as GetList, so it must agree with the one row
            // listed.
            Assert.Equal(1, DepartmentManager.SelectCountForGetList(myByCode));
            DepartmentCriteria myByName = new DepartmentCriteria { mName = "Renamed " + myCode };
            Assert.Equal(myId, Assert.Single(DepartmentManager.GetList(myByName)).mId);
            Assert.Equal(1, DepartmentManager.SelectCountForGetList(myByName));

            // Delete returns the id of the row it removed; the repeated call below finds nothing
            // left and returns 0.
            Assert.Equal(myId, DepartmentManager.Delete(myDepartment));
            Assert.Null(DepartmentManager.GetItem(myId));
            Assert.Equal(0, DepartmentManager.Delete(myDepartment));
        }

        [Fact]
        public void CurrencyIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            Currency myCurrency = new Currency { mCode = myCode, mName = "Cur " + myCode, mRemarks = "first" };

            int myId = CurrencyManager.Save(myCurrency);
            Assert.Equal("first", CurrencyManager.GetItem(myId).mRemarks);

            myCurrency.mRemarks = "second";
            // The result is not checked here, but the Assert.Single on the code below proves this
            // was an update, because an insert would leave two rows with the code.
            CurrencyManager.Save(myCurrency);

            CurrencyCriteria myByCode = new CurrencyCriteria { mCode = myCode };
            Assert.Equal("second", Assert.Single(CurrencyManager.GetList(myByCode)).mRemarks);
            Assert.Equal(1, CurrencyManager.SelectCountForGetList(myByCode));
            CurrencyCriteria myByName = new CurrencyCriteria { mName = "Cur " + myCode };
            Assert.Equal(myId, Assert.Single(CurrencyManager.GetList(myByName)).mId);
            Assert.Equal(1, CurrencyManager.SelectCountForGetList(myByName));

            Assert.Equal(myId, CurrencyManager.Delete(myCurrency));
            Assert.Null(CurrencyManager.GetItem(myId));
        }

        [Fact]
        public void MachineIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            MachineAndPreventive myMachine = new MachineAndPreventive
            {
                mCode = myCode, mName = "Press " + myCode, mAcquisitionDate = new DateTime(2024, 3, 1),
                mSerialNo = "SN-1", mStatus = "Running"
            };

            // A second machine exists while the lists run, so the code and name criteria must pick
            // out only the one under test; it is deleted at the end.
            MachineAndPreventive myOther = new MachineAndPreventive { mCode = Database.NewCode(), mName = "Lathe" };
            MachineAndPreventiveManager.Save(myOther);
            int myId = MachineAndPreventiveManager.Save(myMachine);
            // The acquisition date must come back as the same day it was saved with.
            Assert.Equal(new DateTime(2024, 3, 1), MachineAndPreventiveManager.GetItem(myId).mAcquisitionDate);

            myMachine.mStatus = "Under repair";
            MachineAndPreventiveManager.Save(myMachine);

            MachineAndPreventiveCriteria myByCode = new MachineAndPreventiveCriteria { mCode = myCode };
            Assert.Equal("Under repair", Assert.Single(MachineAndPreventiveManager.GetList(myByCode)).mStatus);
            Assert.Equal(1, MachineAndPreventiveManager.SelectCountForGetList(myByCode));
            MachineAndPreventiveCriteria myByName = new MachineAndPreventiveCriteria { mName = "Press " + myCode };
            Assert.Equal(myId, Assert.Single(MachineAndPreventiveManager.GetList(myByName)).mId);
            Assert.Equal(1, MachineAndPreventiveManager.SelectCountForGetList(myByName));

            Assert.Equal(myId, MachineAndPreventiveManager.Delete(myMachine));
            Assert.Null(MachineAndPreventiveManager.GetItem(myId));
            MachineAndPreventiveManager.Delete(myOther);
        }

        [Fact]
        public void ModuleIsAddedListedChangedAndDeleted()
        {
            string myKey = Database.NewCode();
            // mItemKey takes the fresh code, so it is what tells this module apart when it is read
            // back.
            Module myModule = new Module { mModuleId = 4, mTitle = "Machines", mItemKey = myKey, mGroupKey = "Maintenance" };

            int myId = ModuleManager.Save(myModule);
            Assert.Equal(myKey, ModuleManager.GetItem(myId).mItemKey);

            myModule.mTitle = "Machines and plans";
            ModuleManager.Save(myModule);

            // Empty criteria list every module; the saved one must appear once under its new
            // title, and the count with empty criteria must equal the list's length.
            ModuleCollection myModules = ModuleManager.GetList(new ModuleCriteria());
            Assert.Equal("Machines and plans", Assert.Single(myModules, m => m.mId == myId).mTitle);
            Assert.Equal(myModules.Count, ModuleManager.SelectCountForGetList(new ModuleCriteria()));

            Assert.Equal(myId, ModuleManager.Delete(myModule));
            Assert.Null(ModuleManager.GetItem(myId));
        }

        [Fact]
        public void SaveWritesAuditRowsForInsertUpdateAndDelete()
        {
            string myCode = Database.NewCode();
            // mUserId 11 is the user the audit rows below are expected to carry.
            Department myDepartment = new Department { mCode = myCode, mName = "Before", mUserId = 11 };
            int myId = DepartmentManager.Save(myDepartment);
            myDepartment.mName = "After";
            DepartmentManager.Save(myDepartment);
            DepartmentManager.Delete(myDepartment);

            // The parameters @p0, @p1 and @p2 are filled in order from the arguments that follow
            // the SQL in Database.Scalar.
            const string myCountSql = "SELECT count(*)::int FROM audit WHERE table_id = @p0 AND row_id = @p1 AND action_id = @p2 AND user_id = 11";
            int myTable = (int)Audit.enumAuditableTable.Department;
            // Exactly one insert row and one delete row must exist for this table, row and user.
            Assert.Equal(1, Database.Scalar(myCountSql, myTable, myId, (int)Audit.enumAuditAction.Insert));
            Assert.Equal(1, Database.Scalar(myCountSql, myTable, myId, (int)Audit.enumAuditAction.Delete));
            // The row with action 2 holds the changed field as name:old>new; mName is the only
            // field changed between the two saves, so it reads "mName:Before>After".
            Assert.Equal("mName:Before>After", Database.Scalar(
                "SELECT field_name || ':' || old_value || '>' || new_value FROM audit WHERE table_id = @p0 AND row_id = @p1 AND action_id = 2",
                myTable, myId));
        }

        [Fact]
        public void SavingADepartmentDeletedMeanwhileIsAConcurrencyConflict()
        {
            Department myDepartment = new Department { mCode = Database.NewCode(), mName = "Gone" };
            // Save fills in mId, so the deleted row's id stays on the object and each later Save
            // tries to update a row that no longer exists.
            DepartmentManager.Save(myDepartment);
            DepartmentManager.Delete(myDepartment);

            // Each refused save gives its connection back, so more refusals than the connection
            // pool holds (100) still leave the list answering.
            for (int i = 0; i <= 100; i++)
                Assert.Throws<System.Data.DBConcurrencyException>(() => DepartmentManager.Save(myDepartment));
            // A count of 0 on the code shows no refused save put the row back.
            Assert.Equal(0, DepartmentManager.SelectCountForGetList(new DepartmentCriteria { mCode = myDepartment.mCode }));
        }

        [Fact]
        public void InvalidSaveThrowsBeforeAnythingIsWritten()
        {
            string myCode = Database.NewCode();
            // An empty mName makes Save throw InvalidSaveOperationException.
            Assert.Throws<InvalidSaveOperationException>(() => CurrencyManager.Save(new Currency { mCode = myCode, mName = "" }));
            // The count of 0 on the code shows the refused save inserted nothing.
            Assert.Equal(0, CurrencyManager.SelectCountForGetList(new CurrencyCriteria { mCode = myCode }));
        }
    }
}
