/*
 * Serializable typed collection of StatementOfAccountsDetail entities; apart from two
 * constructors, its behavior comes from BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region StatementOfAccountsDetailCollection
    /// <summary>
    /// Collections of StatementOfAccountsDetail Business Entities
    /// </summary>
    [Serializable()]
    public class StatementOfAccountsDetailCollection : BusinessCollectionBase<StatementOfAccountsDetail>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public StatementOfAccountsDetailCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides whether the items are copied
        /// or the list is kept.
        /// </summary>
        public StatementOfAccountsDetailCollection(IList<StatementOfAccountsDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
