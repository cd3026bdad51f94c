/*
 * Serializable typed collection of Product entities; apart from two constructors, all of its
 * behavior comes from BusinessCollectionBase<Product>.
 */
using System;
using System.Collections.Generic;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;
using Vellaza.Qasa.Common.Images;


namespace CalvaLin.BusinessEntities
{
    #region ProductCollection
    /// <summary>
    /// Collections of Product Business Entities
    /// </summary>
    [Serializable()]
    public class ProductCollection : BusinessCollectionBase<Product>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public ProductCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides how the items are stored.
        /// </summary>
        public ProductCollection(IList<Product> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
