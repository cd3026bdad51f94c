/*
 * Serializable collection of ProductItemHistoryData entities, inheriting all behavior from
 * BusinessCollectionBase<ProductItemHistoryData> apart from its two constructors.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ProductItemHistoryDataCollection
    /// <summary>
    /// Collections of ProductItemHistoryData Business Entities
    /// </summary>
    [Serializable()]
    public class ProductItemHistoryDataCollection : BusinessCollectionBase<ProductItemHistoryData>
    {
        public ProductItemHistoryDataCollection()
        {

        }

        /// <summary>
        /// initialList is forwarded to the base constructor as given.
        /// </summary>
        public ProductItemHistoryDataCollection(IList<ProductItemHistoryData> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
