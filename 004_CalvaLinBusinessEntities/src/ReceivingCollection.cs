/*
 * Serializable typed collection of Receiving entities built on BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ReceivingCollection
    /// <summary>
    /// Collections of Receiving Business Entities
    /// </summary>
    [Serializable()]
    public class ReceivingCollection : BusinessCollectionBase<Receiving>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public ReceivingCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides how items are stored.
        /// </summary>
        public ReceivingCollection(IList<Receiving> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
