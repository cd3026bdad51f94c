/*
 * Serializable typed list of DeliveryReceiptsDetail entities that adds no behavior; its list
 * constructor copies the items in, so the source list can change afterward without affecting it.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region DeliveryReceiptsDetailCollection
    /// <summary>
    /// Collections of DeliveryReceiptsDetail Business Entities
    /// </summary>
    [Serializable()]
    public class DeliveryReceiptsDetailCollection : BusinessCollectionBase<DeliveryReceiptsDetail>
    {
        public DeliveryReceiptsDetailCollection()
        {

        }

        public DeliveryReceiptsDetailCollection(IList<DeliveryReceiptsDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
