/*
 * Records one dated entry under an exchange rate, found by mExchangeRateId. It carries from, to
 * and converted values and the user's full name as text.
 */
using System;
using Vellaza.Qasa.BusinessEntities;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity ExchangeRateDetail 
    /// </summary>
    [Serializable()]
    public class ExchangeRateDetail : BusinessBase
    { 
        #region Constructors 

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        public int mExchangeRateId { get; set; }
        public DateTime mDate { get; set; }
        /// <summary>
        /// No conversion is done here; all three values are kept exactly as set.
        /// </summary>
        public decimal mFromValue { get; set; }
        public decimal mToValue { get; set; }
        public decimal mConvertedValue { get; set; }
        public string mRemarks { get; set; }
        public string mUserFullName { get; set; }
        public bool mDisable { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
