/*
 * Serializable typed collection of ReplacementFromSupplierDetail entities; apart from two
 * constructors, all of its behavior comes from BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region ReplacementFromSupplierDetailCollection
    /// <summary>
    /// Collections of ReplacementFromSupplierDetail Business Entities
    /// </summary>
    [Serializable()]
    public class ReplacementFromSupplierDetailCollection : BusinessCollectionBase<ReplacementFromSupplierDetail>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public ReplacementFromSupplierDetailCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides whether the items are copied
        /// or the list is kept.
        /// </summary>
        public ReplacementFromSupplierDetailCollection(IList<ReplacementFromSupplierDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
