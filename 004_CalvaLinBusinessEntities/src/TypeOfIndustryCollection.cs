/*
 * Serializable typed collection of TypeOfIndustry entities built on BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region TypeOfIndustryCollection
    /// <summary>
    /// Collections of TypeOfIndustry Business Entities
    /// </summary>
    [Serializable()]
    public class TypeOfIndustryCollection : BusinessCollectionBase<TypeOfIndustry>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public TypeOfIndustryCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides how the items are stored.
        /// </summary>
        public TypeOfIndustryCollection(IList<TypeOfIndustry> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
