/*
 * Serializable typed collection of PurchaseOrder entities. Because it is marked [Serializable],
 * binary serialization succeeds only if the base type and PurchaseOrder are serializable too.
 */
using System;
using System.Collections.Generic;
using Vellaza.Qasa.BusinessEntities;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.Common.Images;


namespace CalvaLin.BusinessEntities
{
    #region PurchaseOrderCollection
    /// <summary>
    /// Collections of PurchaseOrder Business Entities
    /// </summary>
    [Serializable()]
    public class PurchaseOrderCollection : BusinessCollectionBase<PurchaseOrder>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public PurchaseOrderCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides how the items are held.
        /// </summary>
        public PurchaseOrderCollection(IList<PurchaseOrder> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
