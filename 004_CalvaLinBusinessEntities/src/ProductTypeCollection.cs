/*
 * Serializable typed collection of ProductType entities that only narrows BusinessCollectionBase
 * to that type.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ProductTypeCollection
    /// <summary>
    /// Collections of ProductType Business Entities
    /// </summary>
    [Serializable()]
    public class ProductTypeCollection : BusinessCollectionBase<ProductType>
    {
        public ProductTypeCollection()
        {

        }

        /// <summary>
        /// Hands initialList unchanged to the base constructor.
        /// </summary>
        public ProductTypeCollection(IList<ProductType> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
