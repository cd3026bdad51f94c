/*
 * Serializable typed collection of Unit entities over BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region UnitCollection
    /// <summary>
    /// Collections of Unit Business Entities
    /// </summary>
    [Serializable()]
    public class UnitCollection : BusinessCollectionBase<Unit>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public UnitCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how it is held.
        /// </summary>
        public UnitCollection(IList<Unit> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
