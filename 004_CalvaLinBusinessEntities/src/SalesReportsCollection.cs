/*
 * Serializable typed collection of SalesReports entities resting on
 * BusinessCollectionBase<SalesReports>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region SalesReportsCollection
    /// <summary>
    /// Collections of SalesReports Business Entities
    /// </summary>
    [Serializable()]
    public class SalesReportsCollection : BusinessCollectionBase<SalesReports>
    {
        public SalesReportsCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base, which owns how the items are kept.
        /// </summary>
        public SalesReportsCollection(IList<SalesReports> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
