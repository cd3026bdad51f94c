/*
 * Serializable typed collection of ShippingMethod entities built on BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region ShippingMethodCollection
    /// <summary>
    /// Collections of ShippingMethod Business Entities
    /// </summary>
    [Serializable()]
    public class ShippingMethodCollection : BusinessCollectionBase<ShippingMethod>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public ShippingMethodCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how the items are stored.
        /// </summary>
        public ShippingMethodCollection(IList<ShippingMethod> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
