/*
 * Gives SalesBillingStatementDetail entities a named, serializable list type; apart from two
 * constructors, all of its behavior comes from BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SalesBillingStatementDetailCollection
    /// <summary>
    /// Collections of SalesBillingStatementDetail Business Entities
    /// </summary>
    [Serializable()]
    public class SalesBillingStatementDetailCollection : BusinessCollectionBase<SalesBillingStatementDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public SalesBillingStatementDetailCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides how a null or shared list is
        /// handled.
        /// </summary>
        public SalesBillingStatementDetailCollection(IList<SalesBillingStatementDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
