/*
 * Serializable typed collection of ReopenedServiceRequest entities built on the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region ReopenedServiceRequestCollection
    /// <summary>
    /// Collections of ReopenedServiceRequest Business Entities
    /// </summary>
    [Serializable()]
    public class ReopenedServiceRequestCollection : BusinessCollectionBase<ReopenedServiceRequest>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public ReopenedServiceRequestCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how a null or shared list is
        /// handled.
        /// </summary>
        public ReopenedServiceRequestCollection(IList<ReopenedServiceRequest> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
