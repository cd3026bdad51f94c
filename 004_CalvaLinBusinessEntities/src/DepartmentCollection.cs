/*
 * Serializable, strongly typed collection of Department entities; all list behavior comes from
 * BusinessCollectionBase<Department>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region DepartmentCollection
    /// <summary>
    /// Collections of Department Business Entities
    /// </summary>
    [Serializable()]
    public class DepartmentCollection : BusinessCollectionBase<Department>
    {
        public DepartmentCollection()
        {

        }

        /// <summary>
        /// Hands initialList straight to the base constructor, which decides how the items are
        /// held.
        /// </summary>
        public DepartmentCollection(IList<Department> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
