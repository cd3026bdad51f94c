using System;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using Xunit;

namespace CalvaLin.Tests
{
    /// <summary>
    /// The business layer's public calls of the first group of managers (Division to
    /// DeliveryReceipts), as a screen calls them, against the PostgreSQL database.
    /// </summary>
    public class BusinessJobTestsA
    {
        /// <summary>
        /// A date no other test uses, to find the rows a test saved by their date
        /// </summary>
        private static DateTime NewDate()
        {
            return new DateTime(2090, 1, 1).AddMinutes(new Random(Guid.NewGuid().GetHashCode()).Next(5000000));
        }

        [Fact]
        public void DivisionIsAddedFoundChangedAndDeleted()
        {
            string myCode = Database.NewCode();
            Division myDivision = new Division { mCode = myCode, mName = "Div " + myCode, mUserId = 5 };

            int myId = DivisionManager.Save(myDivision);
            Assert.Equal("Div " + myCode, DivisionManager.GetItem(myId).mName);

            myDivision.mName = "Renamed " + myCode;
            DivisionManager.Save(myDivision);

            DivisionCriteria myByCode = new DivisionCriteria { mCode = myCode };
            Assert.Equal("Renamed " + myCode, Assert.Single(DivisionManager.GetList(myByCode)).mName);
            Assert.Equal(1, DivisionManager.SelectCountForGetList(myByCode));

            Assert.Equal(myId, DivisionManager.Delete(myDivision));
            Assert.Null(DivisionManager.GetItem(myId));
        }

        [Fact]
        public void ExchangeRateWithADetailIsAddedFoundChangedAndDeleted()
        {
            DateTime myDate = NewDate();
            ExchangeRate myRate = new ExchangeRate
            {
                mDate = myDate, mCurrencyFromId = 1, mCurrencyToId = 2, mAmount = 1m, mValueFrom = 1m,
                mValueTo = 56.25m, mConvertedValue = 56.25m, mIsDaily = true, mRemarks = "first"
            };

            int myId = ExchangeRateManager.Save(myRate);
            Assert.Equal(56.25m, ExchangeRateManager.GetItem(myId).mValueTo);

            myRate.mRemarks = "second";
            ExchangeRateManager.Save(myRate);

            ExchangeRateCriteria myByDate = new ExchangeRateCriteria { mStartDate = myDate, mEndDate = myDate };
            Assert.Equal("second", Assert.Single(ExchangeRateManager.GetList(myByDate)).mRemarks);
            Assert.Equal(1, ExchangeRateManager.SelectCountForGetList(myByDate));

            ExchangeRateDetail myDetail = new ExchangeRateDetail { mExchangeRateId = myId, mFromValue = 1m, mToValue = 56.5m };
            int myDetailId = ExchangeRateDetailManager.Save(myDetail);
            myDetail.mToValue = 57m;
            ExchangeRateDetailManager.Save(myDetail);
            ExchangeRateDetailCriteria myOfRate = new ExchangeRateDetailCriteria { mExchangeRateId = myId };
            Assert.Equal(57m, Assert.Single(ExchangeRateDetailManager.GetList(myOfRate)).mToValue);
            Assert.Equal(1, ExchangeRateDetailManager.SelectCountForGetList(myOfRate));
            Assert.Equal(myDetailId, ExchangeRateDetailManager.Delete(myDetail));
            Assert.Null(ExchangeRateDetailManager.GetItem(myDetailId));

            Assert.Equal(myId, ExchangeRateManager.Delete(myRate));
            Assert.Null(ExchangeRateManager.GetItem(myId));
        }
    }
}
