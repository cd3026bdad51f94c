/*
 * Serializable typed collection of Section entities over BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region SectionCollection
    /// <summary>
    /// Collections of Section Business Entities
    /// </summary>
    [Serializable()]
    public class SectionCollection : BusinessCollectionBase<Section>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public SectionCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides how items are held.
        /// </summary>
        public SectionCollection(IList<Section> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
