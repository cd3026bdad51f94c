/*
 * Serializable typed collection of PurchaseDebitMemoDetail entities built on the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region PurchaseDebitMemoDetailCollection
    /// <summary>
    /// Collections of PurchaseDebitMemoDetail Business Entities
    /// </summary>
    [Serializable()]
    public class PurchaseDebitMemoDetailCollection : BusinessCollectionBase<PurchaseDebitMemoDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public PurchaseDebitMemoDetailCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides whether the items are copied
        /// or the list is kept.
        /// </summary>
        public PurchaseDebitMemoDetailCollection(IList<PurchaseDebitMemoDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
