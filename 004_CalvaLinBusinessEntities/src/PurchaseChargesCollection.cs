/*
 * Serializable, typed collection of PurchaseCharges entities whose behavior all comes from
 * BusinessCollectionBase<PurchaseCharges>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region PurchaseChargesCollection
    /// <summary>
    /// Collections of PurchaseCharges Business Entities
    /// </summary>
    [Serializable()]
    public class PurchaseChargesCollection : BusinessCollectionBase<PurchaseCharges>
    {
        public PurchaseChargesCollection()
        {

        }

        /// <summary>
        /// Seeds the collection by forwarding initialList to the base.
        /// </summary>
        public PurchaseChargesCollection(IList<PurchaseCharges> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
