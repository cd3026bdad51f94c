/*
 * Serializable typed collection of Supplier entities. Because it is marked [Serializable], binary
 * serialization succeeds only if the base type and Supplier are serializable too.
 */
using System;
using System.Collections.Generic;
using Vellaza.Qasa.BusinessEntities;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.Common.Images;



namespace CalvaLin.BusinessEntities
{
    #region SupplierCollection
    /// <summary>
    /// Collections of Supplier Business Entities
    /// </summary>
    [Serializable()]
    public class SupplierCollection : BusinessCollectionBase<Supplier>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public SupplierCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how the items are held.
        /// </summary>
        public SupplierCollection(IList<Supplier> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
