/*
 * Serializable List<CollectionReceipts> with no members of its own; the constructor taking a list
 * copies its items, so the two lists change independently afterward.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region CollectionReceiptsCollection
    /// <summary>
    /// Collections of CollectionReceipts Business Entities
    /// </summary>
    [Serializable()]
    public class CollectionReceiptsCollection : BusinessCollectionBase<CollectionReceipts>
    {
        public CollectionReceiptsCollection()
        {

        }

        public CollectionReceiptsCollection(IList<CollectionReceipts> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
