/*
 * Serializable typed collection of PurchaseCreditMemoDetail entities; apart from two constructors,
 * its behavior comes from BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region PurchaseCreditMemoDetailCollection
    /// <summary>
    /// Collections of PurchaseCreditMemoDetail Business Entities
    /// </summary>
    [Serializable()]
    public class PurchaseCreditMemoDetailCollection : BusinessCollectionBase<PurchaseCreditMemoDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public PurchaseCreditMemoDetailCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides how a null or shared list is
        /// handled.
        /// </summary>
        public PurchaseCreditMemoDetailCollection(IList<PurchaseCreditMemoDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
