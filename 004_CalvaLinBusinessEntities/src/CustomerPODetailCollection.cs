/*
 * Serializable List<CustomerPODetail> that adds no members; building it from a list copies that
 * list's items, so later edits to either do not affect the other.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region CustomerPODetailCollection
    /// <summary>
    /// Collections of CustomerPODetail Business Entities
    /// </summary>
    [Serializable()]
    public class CustomerPODetailCollection : BusinessCollectionBase<CustomerPODetail>
    {
        public CustomerPODetailCollection()
        {

        }

        public CustomerPODetailCollection(IList<CustomerPODetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
