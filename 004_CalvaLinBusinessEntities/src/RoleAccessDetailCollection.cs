/*
 * Gives RoleAccessDetail entities a named, serializable list type over BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region RoleAccessDetailCollection
    /// <summary>
    /// Collections of RoleAccessDetail Business Entities
    /// </summary>
    [Serializable()]
    public class RoleAccessDetailCollection : BusinessCollectionBase<RoleAccessDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public RoleAccessDetailCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how the items are held.
        /// </summary>
        public RoleAccessDetailCollection(IList<RoleAccessDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
