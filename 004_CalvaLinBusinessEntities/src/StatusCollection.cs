/*
 * Serializable typed collection of Status entities over BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region StatusCollection
    /// <summary>
    /// Collections of Status Business Entities
    /// </summary>
    [Serializable()]
    public class StatusCollection : BusinessCollectionBase<Status>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public StatusCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how items are held.
        /// </summary>
        public StatusCollection(IList<Status> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
