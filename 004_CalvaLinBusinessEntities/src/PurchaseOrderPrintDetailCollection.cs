/*
 * Serializable typed collection of PurchaseOrderPrintDetail entities built on the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region PurchaseOrderPrintDetailCollection
    /// <summary>
    /// Collections of PurchaseOrderPrintDetail Business Entities
    /// </summary>
    [Serializable()]
    public class PurchaseOrderPrintDetailCollection : BusinessCollectionBase<PurchaseOrderPrintDetail>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public PurchaseOrderPrintDetailCollection()
        {

        }

        /// <summary>
        /// Forwards initialList unchanged to the base constructor, which decides whether the items
        /// are copied or the list is kept.
        /// </summary>
        public PurchaseOrderPrintDetailCollection(IList<PurchaseOrderPrintDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
