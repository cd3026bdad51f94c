/*
 * Gives SupplierCategoryDetail entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SupplierCategoryDetailCollection
    /// <summary>
    /// Collections of SupplierCategoryDetail Business Entities
    /// </summary>
    [Serializable()]
    public class SupplierCategoryDetailCollection : BusinessCollectionBase<SupplierCategoryDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public SupplierCategoryDetailCollection()
        {

        }

        /// <summary>
        /// Passes initialList unchanged to the base constructor, which decides how the items are
        /// held.
        /// </summary>
        public SupplierCategoryDetailCollection(IList<SupplierCategoryDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
