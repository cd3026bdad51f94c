/*
 * Gives ReturnToWarehouseDetail entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region ReturnToWarehouseDetailCollection
    /// <summary>
    /// Collections of ReturnToWarehouseDetail Business Entities
    /// </summary>
    [Serializable()]
    public class ReturnToWarehouseDetailCollection : BusinessCollectionBase<ReturnToWarehouseDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public ReturnToWarehouseDetailCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides whether the items are copied or
        /// the list is kept.
        /// </summary>
        public ReturnToWarehouseDetailCollection(IList<ReturnToWarehouseDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
