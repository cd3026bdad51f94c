/*
 * Holds an exchange rate entry between two currencies identified by id, with a date, an amount,
 * and from, to and converted values.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;



namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity ExchangeRate 
    /// </summary>
    [Serializable()]
    public class ExchangeRate : BusinessBase
    { 
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        public DateTime mDate { get; set; }

        public int mCurrencyFromId { get; set; }
        public int mCurrencyToId { get; set; }
        /// <summary>
        /// The four decimals are stored as given; the class does not compute mConvertedValue from
        /// the others.
        /// </summary>
        public decimal mAmount { get; set; }
        public decimal mValueFrom { get; set; }
        public decimal mValueTo { get; set; }
        public decimal mConvertedValue { get; set; }
        public bool mIsDaily { get; set; }
        public bool mPost { get; set; }
        /// <summary>
        /// mEditButton is a string property, stored with the entity like any other field.
        /// </summary>
        public string mEditButton { get; set; }
        public string mRemarks { get; set; }
        public bool mDisable { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
