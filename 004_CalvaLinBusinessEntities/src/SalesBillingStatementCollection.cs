/*
 * Serializable typed collection of SalesBillingStatement entities built on the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SalesBillingStatementCollection
    /// <summary>
    /// Collections of SalesBillingStatement Business Entities
    /// </summary>
    [Serializable()]
    public class SalesBillingStatementCollection : BusinessCollectionBase<SalesBillingStatement>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public SalesBillingStatementCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides whether the items are copied
        /// or the list is kept.
        /// </summary>
        public SalesBillingStatementCollection(IList<SalesBillingStatement> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
