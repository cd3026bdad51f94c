/*
 * Checks that BusinessBase.Validate enforces the attribute rules for a department's name, a
 * currency code's length and a delivery detail's quantity. GetValidationMessage gives the failed
 * rule's text, or an empty string once the entity is valid.
 */
using CalvaLin.BusinessEntities;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The rules every save rests on: BusinessBase.Validate applies the entity's attributes.
    /// </summary>
    public class ValidationTests
    {
        [Fact]
        public void DepartmentNeedsAName()
        {
            // An empty code is not rejected on its own. Once a name is set, the department
            // validates.
            Department myDepartment = new Department { mCode = "" };
            Assert.False(myDepartment.Validate());
            Assert.Contains("Please enter valid department name.", myDepartment.GetValidationMessage());

            // A name of only spaces fails like a missing one.
            myDepartment.mName = "   ";
            Assert.False(myDepartment.Validate());

            myDepartment.mName = "Accounting";
            Assert.True(myDepartment.Validate());
            Assert.Equal(string.Empty, myDepartment.GetValidationMessage());
        }

        [Theory]
        [InlineData("PH", false)]
        [InlineData("PHP", true)]
        public void CurrencyCodeKeepsItsLengthRule(string code, bool valid)
        {
            Currency myCurrency = new Currency { mCode = code, mName = "Philippine peso" };
            Assert.Equal(valid, myCurrency.Validate());
        }

        [Fact]
        public void NotEqualToRejectsTheValueAsANumber()
        {
            // A quantity of 0.00m fails the not-equal rule, so the value is compared as the number
            // 0 rather than as the text "0".
            DeliveryReceiptsDetail myDetail = new DeliveryReceiptsDetail { mProductId = 7, mQuantity = 0.00m };
            Assert.False(myDetail.Validate());
            Assert.Equal("Please enter quantity of request", myDetail.GetValidationMessage());

            myDetail.mQuantity = 2.5m;
            Assert.True(myDetail.Validate());
        }
    }
}
