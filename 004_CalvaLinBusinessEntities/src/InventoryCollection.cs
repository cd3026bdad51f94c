/*
 * Serializable typed collection of Inventory entities built entirely on
 * BusinessCollectionBase<Inventory>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region InventoryCollection
    /// <summary>
    /// Collections of Inventory Business Entities
    /// </summary>
    [Serializable()]
    public class InventoryCollection : BusinessCollectionBase<Inventory>
    {
        public InventoryCollection()
        {

        }

        /// <summary>
        /// Supplies initialList to the base constructor, which owns how the items are stored.
        /// </summary>
        public InventoryCollection(IList<Inventory> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
