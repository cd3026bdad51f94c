/*
 * Serializable List<CustomerAddressesDetail> with no behavior of its own; its list constructor
 * copies the items in, and passing null throws as the List<T> constructor does.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region CustomerAddressesDetailCollection
    /// <summary>
    /// Collections of CustomerAddressesDetail Business Entities
    /// </summary>
    [Serializable()]
    public class CustomerAddressesDetailCollection : BusinessCollectionBase<CustomerAddressesDetail>
    {
        public CustomerAddressesDetailCollection()
        {

        }

        public CustomerAddressesDetailCollection(IList<CustomerAddressesDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
