/*
 * Gives PurchaseOrderDetail entities a named, serializable list type. Apart from two constructors,
 * all of its behavior comes from BusinessCollectionBase<PurchaseOrderDetail>.
 */
using System;
using System.Collections.Generic;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;


namespace CalvaLin.BusinessEntities
{
    #region PurchaseOrderDetailCollection
    /// <summary>
    /// Collections of PurchaseOrderDetail Business Entities
    /// </summary>
    [Serializable()]
    public class PurchaseOrderDetailCollection : BusinessCollectionBase<PurchaseOrderDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public PurchaseOrderDetailCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides how its items are stored.
        /// </summary>
        public PurchaseOrderDetailCollection(IList<PurchaseOrderDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
