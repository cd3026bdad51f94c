/*
 * Serializable typed collection of Purchasing entities built on BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region PurchasingCollection
    /// <summary>
    /// Collections of Purchasing Business Entities
    /// </summary>
    [Serializable()]
    public class PurchasingCollection : BusinessCollectionBase<Purchasing>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public PurchasingCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how items are held.
        /// </summary>
        public PurchasingCollection(IList<Purchasing> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
