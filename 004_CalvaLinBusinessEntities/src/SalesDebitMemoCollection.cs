/*
 * Serializable typed collection of SalesDebitMemo entities built on BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SalesDebitMemoCollection
    /// <summary>
    /// Collections of SalesDebitMemo Business Entities
    /// </summary>
    [Serializable()]
    public class SalesDebitMemoCollection : BusinessCollectionBase<SalesDebitMemo>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public SalesDebitMemoCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides how the items are stored.
        /// </summary>
        public SalesDebitMemoCollection(IList<SalesDebitMemo> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
