/*
 * Serializable container for ExchangeRateDetail entities; all of its behavior beyond the two
 * constructors lives in BusinessCollectionBase<ExchangeRateDetail>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ExchangeRateDetailCollection
    /// <summary>
    /// Collections of ExchangeRateDetail Business Entities
    /// </summary>
    [Serializable()]
    public class ExchangeRateDetailCollection : BusinessCollectionBase<ExchangeRateDetail>
    {
        public ExchangeRateDetailCollection()
        {

        }

        /// <summary>
        /// Builds the collection from initialList, which goes to the base constructor unchanged.
        /// </summary>
        public ExchangeRateDetailCollection(IList<ExchangeRateDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
