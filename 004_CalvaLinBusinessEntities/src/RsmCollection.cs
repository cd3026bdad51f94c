/*
 * Serializable typed collection of Rsm entities over BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region RsmCollection
    /// <summary>
    /// Collections of Rsm Business Entities
    /// </summary>
    [Serializable()]
    public class RsmCollection : BusinessCollectionBase<Rsm>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public RsmCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides how it is held.
        /// </summary>
        public RsmCollection(IList<Rsm> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
