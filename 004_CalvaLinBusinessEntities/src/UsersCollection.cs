/*
 * Serializable typed collection of Users entities; apart from two constructors, all of its
 * behavior comes from BusinessCollectionBase<Users>.
 */
using System;
using System.Collections.Generic;
using Vellaza.Qasa.BusinessEntities;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.Common.Images;


namespace CalvaLin.BusinessEntities
{
    #region UsersCollection
    /// <summary>
    /// Collections of Users Business Entities
    /// </summary>
    [Serializable()]
    public class UsersCollection : BusinessCollectionBase<Users>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public UsersCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides whether the items are copied
        /// or the list is kept.
        /// </summary>
        public UsersCollection(IList<Users> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
