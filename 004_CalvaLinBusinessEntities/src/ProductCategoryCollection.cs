/*
 * Serializable typed list of ProductCategory entities; all behavior beyond construction comes from
 * BusinessCollectionBase<ProductCategory>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ProductCategoryCollection
    /// <summary>
    /// Collections of ProductCategory Business Entities
    /// </summary>
    [Serializable()]
    public class ProductCategoryCollection : BusinessCollectionBase<ProductCategory>
    {
        public ProductCategoryCollection()
        {

        }

        /// <summary>
        /// Hands initialList straight to the base constructor.
        /// </summary>
        public ProductCategoryCollection(IList<ProductCategory> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
