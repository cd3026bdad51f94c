/*
 * Gives ReplacementFromSupplier entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region ReplacementFromSupplierCollection
    /// <summary>
    /// Collections of ReplacementFromSupplier Business Entities
    /// </summary>
    [Serializable()]
    public class ReplacementFromSupplierCollection : BusinessCollectionBase<ReplacementFromSupplier>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public ReplacementFromSupplierCollection()
        {

        }

        /// <summary>
        /// Hands initialList unchanged to the base constructor, which decides how the items are
        /// held.
        /// </summary>
        public ReplacementFromSupplierCollection(IList<ReplacementFromSupplier> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
