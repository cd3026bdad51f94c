/*
 * Serializable typed collection of SalesInvoice entities built on BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SalesInvoiceCollection
    /// <summary>
    /// Collections of SalesInvoice Business Entities
    /// </summary>
    [Serializable()]
    public class SalesInvoiceCollection : BusinessCollectionBase<SalesInvoice>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public SalesInvoiceCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how the items are stored.
        /// </summary>
        public SalesInvoiceCollection(IList<SalesInvoice> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
