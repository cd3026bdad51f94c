/*
 * Serializable typed collection of RoleAccess entities built on BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region RoleAccessCollection
    /// <summary>
    /// Collections of RoleAccess Business Entities
    /// </summary>
    [Serializable()]
    public class RoleAccessCollection : BusinessCollectionBase<RoleAccess>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public RoleAccessCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides how items are held.
        /// </summary>
        public RoleAccessCollection(IList<RoleAccess> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
