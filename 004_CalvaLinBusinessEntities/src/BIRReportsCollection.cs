/*
 * Serializable List<BIRReports> with no members of its own; both constructors only forward to
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region BIRReportsCollection
    /// <summary>
    /// Collections of BIRReports Business Entities
    /// </summary>
    [Serializable()]
    public class BIRReportsCollection : BusinessCollectionBase<BIRReports>
    {
        public BIRReportsCollection()
        {

        }

        /// <summary>
        /// A null initialList throws, as the List&lt;T&gt; constructor does.
        /// </summary>
        public BIRReportsCollection(IList<BIRReports> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
