/*
 * Gives SalesQuotationDetail entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SalesQuotationDetailCollection
    /// <summary>
    /// Collections of SalesQuotationDetail Business Entities
    /// </summary>
    [Serializable()]
    public class SalesQuotationDetailCollection : BusinessCollectionBase<SalesQuotationDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public SalesQuotationDetailCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how the items are held.
        /// </summary>
        public SalesQuotationDetailCollection(IList<SalesQuotationDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
