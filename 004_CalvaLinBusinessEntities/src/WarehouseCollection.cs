/*
 * Serializable typed collection of Warehouse entities. Because it is marked [Serializable], binary
 * serialization succeeds only if the base type and Warehouse are serializable too.
 */
using System;
using System.Collections.Generic;
using Vellaza.Qasa.BusinessEntities;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.Common.Images;


namespace CalvaLin.BusinessEntities
{
    #region WarehouseCollection
    /// <summary>
    /// Collections of Warehouse Business Entities
    /// </summary>
    [Serializable()]
    public class WarehouseCollection : BusinessCollectionBase<Warehouse>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public WarehouseCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how the items are held.
        /// </summary>
        public WarehouseCollection(IList<Warehouse> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
