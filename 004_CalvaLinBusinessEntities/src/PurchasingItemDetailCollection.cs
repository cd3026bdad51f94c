/*
 * Gives PurchasingItemDetail entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region PurchasingItemDetailCollection
    /// <summary>
    /// Collections of PurchasingItemDetail Business Entities
    /// </summary>
    [Serializable()]
    public class PurchasingItemDetailCollection : BusinessCollectionBase<PurchasingItemDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public PurchasingItemDetailCollection()
        {

        }

        /// <summary>
        /// Passes initialList unchanged to the base constructor, which decides how the items are
        /// held.
        /// </summary>
        public PurchasingItemDetailCollection(IList<PurchasingItemDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
