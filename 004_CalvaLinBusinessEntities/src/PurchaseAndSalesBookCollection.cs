/*
 * Serializable collection of PurchaseAndSalesBook entities that only fixes the element type of
 * BusinessCollectionBase and exposes two constructors.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region PurchaseAndSalesBookCollection
    /// <summary>
    /// Collections of PurchaseAndSalesBook Business Entities
    /// </summary>
    [Serializable()]
    public class PurchaseAndSalesBookCollection : BusinessCollectionBase<PurchaseAndSalesBook>
    {
        public PurchaseAndSalesBookCollection()
        {

        }

        /// <summary>
        /// initialList goes unchanged to the base constructor.
        /// </summary>
        public PurchaseAndSalesBookCollection(IList<PurchaseAndSalesBook> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
