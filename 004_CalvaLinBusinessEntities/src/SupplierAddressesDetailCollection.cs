/*
 * Gives SupplierAddressesDetail entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SupplierAddressesDetailCollection
    /// <summary>
    /// Collections of SupplierAddressesDetail Business Entities
    /// </summary>
    [Serializable()]
    public class SupplierAddressesDetailCollection : BusinessCollectionBase<SupplierAddressesDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public SupplierAddressesDetailCollection()
        {

        }

        /// <summary>
        /// Forwards initialList unchanged to the base constructor, which decides how the items are
        /// held.
        /// </summary>
        public SupplierAddressesDetailCollection(IList<SupplierAddressesDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
