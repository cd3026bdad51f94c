/*
 * Serializable collection of Division entities that adds nothing to
 * BusinessCollectionBase<Division> beyond its two constructors.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region DivisionCollection
    /// <summary>
    /// Collections of Division Business Entities
    /// </summary>
    [Serializable()]
    public class DivisionCollection : BusinessCollectionBase<Division>
    {
        public DivisionCollection()
        {

        }

        /// <summary>
        /// Seeds the collection by passing initialList unchanged to the base.
        /// </summary>
        public DivisionCollection(IList<Division> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
