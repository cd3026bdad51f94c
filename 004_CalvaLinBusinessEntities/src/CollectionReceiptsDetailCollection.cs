/*
 * Serializable List<CollectionReceiptsDetail> that CollectionReceipts uses for both its current
 * and deleted detail rows; it adds nothing to List<T> beyond two forwarding constructors.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region CollectionReceiptsDetailCollection
    /// <summary>
    /// Collections of CollectionReceiptsDetail Business Entities
    /// </summary>
    [Serializable()]
    public class CollectionReceiptsDetailCollection : BusinessCollectionBase<CollectionReceiptsDetail>
    {
        public CollectionReceiptsDetailCollection()
        {

        }

        public CollectionReceiptsDetailCollection(IList<CollectionReceiptsDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
