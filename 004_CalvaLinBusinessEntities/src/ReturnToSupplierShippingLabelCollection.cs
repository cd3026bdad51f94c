/*
 * Gives ReturnToSupplierShippingLabel entities a named, serializable list type; apart from two
 * constructors, its behavior comes from BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region ReturnToSupplierShippingLabelCollection
    /// <summary>
    /// Collections of ReturnToSupplierShippingLabel Business Entities
    /// </summary>
    [Serializable()]
    public class ReturnToSupplierShippingLabelCollection : BusinessCollectionBase<ReturnToSupplierShippingLabel>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public ReturnToSupplierShippingLabelCollection()
        {

        }

        /// <summary>
        /// Passes initialList unchanged to the base constructor, which decides how a null or shared
        /// list is handled.
        /// </summary>
        public ReturnToSupplierShippingLabelCollection(IList<ReturnToSupplierShippingLabel> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
