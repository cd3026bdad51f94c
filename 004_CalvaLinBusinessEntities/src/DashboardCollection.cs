/*
 * Serializable typed list of Dashboard entities with nothing added to List<Dashboard>; the
 * list-taking constructor copies the given items.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region DashboardCollection
    /// <summary>
    /// Collections of Dashboard Business Entities
    /// </summary>
    [Serializable()]
    public class DashboardCollection : BusinessCollectionBase<Dashboard>
    {
        public DashboardCollection()
        {

        }

        public DashboardCollection(IList<Dashboard> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
