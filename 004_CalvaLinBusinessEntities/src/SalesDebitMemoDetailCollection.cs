/*
 * Gives SalesDebitMemoDetail entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SalesDebitMemoDetailCollection
    /// <summary>
    /// Collections of SalesDebitMemoDetail Business Entities
    /// </summary>
    [Serializable()]
    public class SalesDebitMemoDetailCollection : BusinessCollectionBase<SalesDebitMemoDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public SalesDebitMemoDetailCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides how the items are held.
        /// </summary>
        public SalesDebitMemoDetailCollection(IList<SalesDebitMemoDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
