/*
 * Serializable collection type for ExchangeRate entities; it only fixes the element type of
 * BusinessCollectionBase and exposes two constructors.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ExchangeRateCollection
    /// <summary>
    /// Collections of ExchangeRate Business Entities
    /// </summary>
    [Serializable()]
    public class ExchangeRateCollection : BusinessCollectionBase<ExchangeRate>
    {
        public ExchangeRateCollection()
        {

        }

        /// <summary>
        /// Starts from an existing list by passing it to the base as is.
        /// </summary>
        public ExchangeRateCollection(IList<ExchangeRate> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
