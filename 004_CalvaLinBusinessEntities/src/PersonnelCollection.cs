/*
 * Serializable collection of Personnel entities that adds only constructors to
 * BusinessCollectionBase<Personnel>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region PersonnelCollection
    /// <summary>
    /// Collections of Personnel Business Entities
    /// </summary>
    [Serializable()]
    public class PersonnelCollection : BusinessCollectionBase<Personnel>
    {
        public PersonnelCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base, which decides how items are held.
        /// </summary>
        public PersonnelCollection(IList<Personnel> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
