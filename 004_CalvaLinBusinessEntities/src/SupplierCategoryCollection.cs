/*
 * Serializable typed collection of SupplierCategory entities built on BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SupplierCategoryCollection
    /// <summary>
    /// Collections of SupplierCategory Business Entities
    /// </summary>
    [Serializable()]
    public class SupplierCategoryCollection : BusinessCollectionBase<SupplierCategory>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public SupplierCategoryCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides how the items are stored.
        /// </summary>
        public SupplierCategoryCollection(IList<SupplierCategory> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
