/*
 * Gives PurchaseCreditMemo entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region PurchaseCreditMemoCollection
    /// <summary>
    /// Collections of PurchaseCreditMemo Business Entities
    /// </summary>
    [Serializable()]
    public class PurchaseCreditMemoCollection : BusinessCollectionBase<PurchaseCreditMemo>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public PurchaseCreditMemoCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides whether the items are copied
        /// or the list is kept.
        /// </summary>
        public PurchaseCreditMemoCollection(IList<PurchaseCreditMemo> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
