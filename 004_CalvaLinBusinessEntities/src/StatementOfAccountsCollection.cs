/*
 * Gives StatementOfAccounts entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region StatementOfAccountsCollection
    /// <summary>
    /// Collections of StatementOfAccounts Business Entities
    /// </summary>
    [Serializable()]
    public class StatementOfAccountsCollection : BusinessCollectionBase<StatementOfAccounts>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public StatementOfAccountsCollection()
        {

        }

        /// <summary>
        /// Hands initialList unchanged to the base constructor, which decides how the items are
        /// held.
        /// </summary>
        public StatementOfAccountsCollection(IList<StatementOfAccounts> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
