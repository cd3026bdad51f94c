/*
 * Gives ReturnToSupplier entities a named, serializable list type over BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region ReturnToSupplierCollection
    /// <summary>
    /// Collections of ReturnToSupplier Business Entities
    /// </summary>
    [Serializable()]
    public class ReturnToSupplierCollection : BusinessCollectionBase<ReturnToSupplier>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public ReturnToSupplierCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how the items are held.
        /// </summary>
        public ReturnToSupplierCollection(IList<ReturnToSupplier> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
