/*
 * Gives RsmMonitoringChecking entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region RsmMonitoringCheckingCollection
    /// <summary>
    /// Collections of RsmMonitoringChecking Business Entities
    /// </summary>
    [Serializable()]
    public class RsmMonitoringCheckingCollection : BusinessCollectionBase<RsmMonitoringChecking>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public RsmMonitoringCheckingCollection()
        {

        }

        /// <summary>
        /// Passes initialList unchanged to the base constructor, which decides how the items are
        /// held.
        /// </summary>
        public RsmMonitoringCheckingCollection(IList<RsmMonitoringChecking> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
