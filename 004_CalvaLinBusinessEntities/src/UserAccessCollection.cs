/*
 * Gives UserAccess entities a named, serializable list type over BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region UserAccessCollection
    /// <summary>
    /// Collections of UserAccess Business Entities
    /// </summary>
    [Serializable()]
    public class UserAccessCollection : BusinessCollectionBase<UserAccess>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor.
        /// </summary>
        public UserAccessCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides how the items are held.
        /// </summary>
        public UserAccessCollection(IList<UserAccess> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
