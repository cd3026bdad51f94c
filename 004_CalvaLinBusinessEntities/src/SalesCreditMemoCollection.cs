/*
 * Serializable typed collection of SalesCreditMemo entities built on BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SalesCreditMemoCollection
    /// <summary>
    /// Collections of SalesCreditMemo Business Entities
    /// </summary>
    [Serializable()]
    public class SalesCreditMemoCollection : BusinessCollectionBase<SalesCreditMemo>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public SalesCreditMemoCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides whether the items are copied
        /// or the list is kept.
        /// </summary>
        public SalesCreditMemoCollection(IList<SalesCreditMemo> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
