/*
 * Checks the audit rule through DepartmentAudit and CurrencyAudit: a changed field gives one row
 * with its old and new value, the row id, the current user and the table and action numbers, while
 * no change gives null rather than an empty collection.
 */
using CalvaLin.Audit;
using CalvaLin.BusinessEntities;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The audit rule every update rests on, through the XxxAudit class a manager calls.
    /// </summary>
    public class AuditTests
    {
        [Fact]
        public void ChangedFieldGivesOneRowWithOldAndNewValue()
        {
            Department myOriginal = new Department { mId = 5, mCode = "ACC", mName = "Accounting", mUserId = 1 };
            Department myCurrent = new Department { mId = 5, mCode = "ACC", mName = "Finance", mUserId = 2 };

            // The current entity goes first and the original second; only mName differs, so
            // exactly one row is expected.
            AuditCollection myRows = DepartmentAudit.Audit(myCurrent, myOriginal);

            BusinessEntities.Audit myRow = Assert.Single(myRows);
            Assert.Equal("mName", myRow.mFieldName);
            Assert.Equal("Accounting", myRow.mOldValue);
            Assert.Equal("Finance", myRow.mNewValue);
            Assert.Equal(5, myRow.mRowId);
            // The user id comes from the current entity (2), not the original (1).
            Assert.Equal(2, myRow.mUserId);
            Assert.Equal((short)enumAuditableTable.Department, myRow.mTableId);
            Assert.Equal((byte)enumAuditAction.Update, myRow.mActionId);
        }

        [Fact]
        public void NoChangeGivesNoRow()
        {
            Currency myOriginal = new Currency { mId = 3, mCode = "PHP", mName = "Peso", mRemarks = null };
            // Remarks go from null to an empty string and only mUserId differs, yet null is
            // expected: null and empty must count as equal and the user id must not be compared.
            Currency myCurrent = new Currency { mId = 3, mCode = "PHP", mName = "Peso", mRemarks = "", mUserId = 9 };

            Assert.Null(CurrencyAudit.Audit(myCurrent, myOriginal));
        }
    }
}
