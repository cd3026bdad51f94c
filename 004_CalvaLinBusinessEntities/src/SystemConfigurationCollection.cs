/*
 * Gives SystemConfiguration entities a named, serializable list type over BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region SystemConfigurationCollection
    /// <summary>
    /// Collections of SystemConfiguration Business Entities
    /// </summary>
    [Serializable()]
    public class SystemConfigurationCollection : BusinessCollectionBase<SystemConfiguration>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public SystemConfigurationCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides whether the items are copied or
        /// kept.
        /// </summary>
        public SystemConfigurationCollection(IList<SystemConfiguration> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
