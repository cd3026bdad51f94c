/*
 * Serializable collection of ProductGrouping entities that only fixes the element type of
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ProductGroupingCollection
    /// <summary>
    /// Collections of ProductGrouping Business Entities
    /// </summary>
    [Serializable()]
    public class ProductGroupingCollection : BusinessCollectionBase<ProductGrouping>
    {
        public ProductGroupingCollection()
        {

        }

        /// <summary>
        /// Builds the collection from initialList by passing it unchanged to the base.
        /// </summary>
        public ProductGroupingCollection(IList<ProductGrouping> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
