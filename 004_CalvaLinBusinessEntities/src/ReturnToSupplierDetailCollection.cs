/*
 * Serializable typed collection of ReturnToSupplierDetail entities built on the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region ReturnToSupplierDetailCollection
    /// <summary>
    /// Collections of ReturnToSupplierDetail Business Entities
    /// </summary>
    [Serializable()]
    public class ReturnToSupplierDetailCollection : BusinessCollectionBase<ReturnToSupplierDetail>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public ReturnToSupplierDetailCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides whether the items are copied or
        /// the list is kept.
        /// </summary>
        public ReturnToSupplierDetailCollection(IList<ReturnToSupplierDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
