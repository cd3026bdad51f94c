/*
 * Gives PurchaseDebitMemo entities a named, serializable list type over BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region PurchaseDebitMemoCollection
    /// <summary>
    /// Collections of PurchaseDebitMemo Business Entities
    /// </summary>
    [Serializable()]
    public class PurchaseDebitMemoCollection : BusinessCollectionBase<PurchaseDebitMemo>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public PurchaseDebitMemoCollection()
        {

        }

        /// <summary>
        /// Forwards initialList unchanged to the base constructor, which decides how the items are
        /// held.
        /// </summary>
        public PurchaseDebitMemoCollection(IList<PurchaseDebitMemo> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
