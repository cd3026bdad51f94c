/*
 * Serializable collection of ProductTracking entities; BusinessCollectionBase<ProductTracking>
 * provides everything except the empty and list constructors.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ProductTrackingCollection
    /// <summary>
    /// Collections of ProductTracking Business Entities
    /// </summary>
    [Serializable()]
    public class ProductTrackingCollection : BusinessCollectionBase<ProductTracking>
    {
        public ProductTrackingCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base without checking it.
        /// </summary>
        public ProductTrackingCollection(IList<ProductTracking> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
