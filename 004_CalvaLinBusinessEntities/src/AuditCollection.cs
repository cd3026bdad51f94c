/*
 * Serializable list of Audit rows built on BusinessCollectionBase; the list-taking constructor
 * copies the given items, so later changes to that source list do not reach this one.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region AuditCollection
    /// <summary>
    /// Collections of Audit Business Entities
    /// </summary>
    [Serializable()]
    public class AuditCollection : BusinessCollectionBase<Audit>
    {
        public AuditCollection()
        {

        }

        public AuditCollection(IList<Audit> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
