/*
 * Serializable, typed collection of Module entities built on BusinessCollectionBase<Module>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ModuleCollection
    /// <summary>
    /// Collections of Module Business Entities
    /// </summary>
    [Serializable()]
    public class ModuleCollection : BusinessCollectionBase<Module>
    {
        public ModuleCollection()
        {

        }

        /// <summary>
        /// Seeds the collection by forwarding initialList to the base.
        /// </summary>
        public ModuleCollection(IList<Module> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
