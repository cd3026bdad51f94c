/*
 * Serializable collection of InventoryCategory entities; the base
 * BusinessCollectionBase<InventoryCategory> supplies all behavior, and this type adds only
 * constructors.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region InventoryCategoryCollection
    /// <summary>
    /// Collections of InventoryCategory Business Entities
    /// </summary>
    [Serializable()]
    public class InventoryCategoryCollection : BusinessCollectionBase<InventoryCategory>
    {
        public InventoryCategoryCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base without checking it.
        /// </summary>
        public InventoryCategoryCollection(IList<InventoryCategory> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
