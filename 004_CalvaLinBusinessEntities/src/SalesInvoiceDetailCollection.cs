/*
 * Gives SalesInvoiceDetail entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SalesInvoiceDetailCollection
    /// <summary>
    /// Collections of SalesInvoiceDetail Business Entities
    /// </summary>
    [Serializable()]
    public class SalesInvoiceDetailCollection : BusinessCollectionBase<SalesInvoiceDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public SalesInvoiceDetailCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides how the items are held.
        /// </summary>
        public SalesInvoiceDetailCollection(IList<SalesInvoiceDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
