/*
 * Serializable collection of PurchasingReports entities; BusinessCollectionBase<PurchasingReports>
 * supplies everything but the two constructors.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region PurchasingReportsCollection
    /// <summary>
    /// Collections of PurchasingReports Business Entities
    /// </summary>
    [Serializable()]
    public class PurchasingReportsCollection : BusinessCollectionBase<PurchasingReports>
    {
        public PurchasingReportsCollection()
        {

        }

        /// <summary>
        /// Passes initialList straight through to the base constructor.
        /// </summary>
        public PurchasingReportsCollection(IList<PurchasingReports> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
