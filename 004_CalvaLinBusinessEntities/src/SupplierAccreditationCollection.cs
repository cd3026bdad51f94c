/*
 * Gives SupplierAccreditation entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SupplierAccreditationCollection
    /// <summary>
    /// Collections of SupplierAccreditation Business Entities
    /// </summary>
    [Serializable()]
    public class SupplierAccreditationCollection : BusinessCollectionBase<SupplierAccreditation>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public SupplierAccreditationCollection()
        {

        }

        /// <summary>
        /// Hands initialList unchanged to the base constructor, which decides how the items are
        /// held.
        /// </summary>
        public SupplierAccreditationCollection(IList<SupplierAccreditation> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
