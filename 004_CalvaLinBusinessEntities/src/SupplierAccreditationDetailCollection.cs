/*
 * Serializable typed collection of SupplierAccreditationDetail entities; apart from two
 * constructors, all of its behavior comes from BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SupplierAccreditationDetailCollection
    /// <summary>
    /// Collections of SupplierAccreditationDetail Business Entities
    /// </summary>
    [Serializable()]
    public class SupplierAccreditationDetailCollection : BusinessCollectionBase<SupplierAccreditationDetail>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public SupplierAccreditationDetailCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides whether the items are copied
        /// or the list is kept.
        /// </summary>
        public SupplierAccreditationDetailCollection(IList<SupplierAccreditationDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
