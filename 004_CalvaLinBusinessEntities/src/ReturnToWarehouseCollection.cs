/*
 * Serializable typed collection of ReturnToWarehouse entities built on BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region ReturnToWarehouseCollection
    /// <summary>
    /// Collections of ReturnToWarehouse Business Entities
    /// </summary>
    [Serializable()]
    public class ReturnToWarehouseCollection : BusinessCollectionBase<ReturnToWarehouse>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public ReturnToWarehouseCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how the items are stored.
        /// </summary>
        public ReturnToWarehouseCollection(IList<ReturnToWarehouse> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
