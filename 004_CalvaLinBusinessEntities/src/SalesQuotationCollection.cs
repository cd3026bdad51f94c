/*
 * Serializable typed collection of SalesQuotation entities built on BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SalesQuotationCollection
    /// <summary>
    /// Collections of SalesQuotation Business Entities
    /// </summary>
    [Serializable()]
    public class SalesQuotationCollection : BusinessCollectionBase<SalesQuotation>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public SalesQuotationCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides how the items are stored.
        /// </summary>
        public SalesQuotationCollection(IList<SalesQuotation> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
