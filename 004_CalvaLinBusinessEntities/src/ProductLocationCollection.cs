/*
 * Serializable, typed collection of ProductLocation entities built wholly on
 * BusinessCollectionBase<ProductLocation>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ProductLocationCollection
    /// <summary>
    /// Collections of ProductLocation Business Entities
    /// </summary>
    [Serializable()]
    public class ProductLocationCollection : BusinessCollectionBase<ProductLocation>
    {
        public ProductLocationCollection()
        {

        }

        /// <summary>
        /// Seeds the collection from initialList through the base constructor, which owns storage.
        /// </summary>
        public ProductLocationCollection(IList<ProductLocation> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
