/*
 * Gives SalesCreditMemoDetail entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SalesCreditMemoDetailCollection
    /// <summary>
    /// Collections of SalesCreditMemoDetail Business Entities
    /// </summary>
    [Serializable()]
    public class SalesCreditMemoDetailCollection : BusinessCollectionBase<SalesCreditMemoDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public SalesCreditMemoDetailCollection()
        {

        }

        /// <summary>
        /// Forwards initialList unchanged to the base constructor, which decides how the items are
        /// held.
        /// </summary>
        public SalesCreditMemoDetailCollection(IList<SalesCreditMemoDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
