/*
 * Gives PurchaseRequestDetail entities a named, serializable list type. Apart from two
 * constructors, all of its behavior comes from BusinessCollectionBase<PurchaseRequestDetail>.
 */
using System;
using System.Collections.Generic;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;


namespace CalvaLin.BusinessEntities
{
    #region PurchaseRequestDetailCollection
    /// <summary>
    /// Collections of PurchaseRequestDetail Business Entities
    /// </summary>
    [Serializable()]
    public class PurchaseRequestDetailCollection : BusinessCollectionBase<PurchaseRequestDetail>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public PurchaseRequestDetailCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides whether the items are copied or
        /// the list is kept.
        /// </summary>
        public PurchaseRequestDetailCollection(IList<PurchaseRequestDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
