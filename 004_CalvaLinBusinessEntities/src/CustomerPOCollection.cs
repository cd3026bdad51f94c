/*
 * Serializable typed list of CustomerPO entities; both constructors forward to
 * BusinessCollectionBase, the second copying the given list's items.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region CustomerPOCollection
    /// <summary>
    /// Collections of CustomerPO Business Entities
    /// </summary>
    [Serializable()]
    public class CustomerPOCollection : BusinessCollectionBase<CustomerPO>
    {
        public CustomerPOCollection()
        {

        }

        public CustomerPOCollection(IList<CustomerPO> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
