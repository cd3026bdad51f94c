/*
 * Serializable typed collection of Customer entities built on the generic BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region CustomerCollection
    /// <summary>
    /// Collections of Customer Business Entities
    /// </summary>
    [Serializable()]
    public class CustomerCollection : BusinessCollectionBase<Customer>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public CustomerCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides how its items are held.
        /// </summary>
        public CustomerCollection(IList<Customer> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
