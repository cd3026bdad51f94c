/*
 * Gives ServiceCompletion entities a named, serializable list type over BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region ServiceCompletionCollection
    /// <summary>
    /// Collections of ServiceCompletion Business Entities
    /// </summary>
    [Serializable()]
    public class ServiceCompletionCollection : BusinessCollectionBase<ServiceCompletion>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public ServiceCompletionCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides how the items are held.
        /// </summary>
        public ServiceCompletionCollection(IList<ServiceCompletion> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
