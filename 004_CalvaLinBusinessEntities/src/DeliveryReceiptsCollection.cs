/*
 * Serializable List<DeliveryReceipts> with no members of its own; the second constructor copies
 * the given list's items, and a null list throws as for List<T>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region DeliveryReceiptsCollection
    /// <summary>
    /// Collections of DeliveryReceipts Business Entities
    /// </summary>
    [Serializable()]
    public class DeliveryReceiptsCollection : BusinessCollectionBase<DeliveryReceipts>
    {
        public DeliveryReceiptsCollection()
        {

        }

        public DeliveryReceiptsCollection(IList<DeliveryReceipts> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
