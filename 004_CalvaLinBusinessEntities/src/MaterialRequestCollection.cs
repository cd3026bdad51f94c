/*
 * Serializable typed collection of MaterialRequest entities;
 * BusinessCollectionBase<MaterialRequest> supplies everything except the constructors.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region MaterialRequestCollection
    /// <summary>
    /// Collections of MaterialRequest Business Entities
    /// </summary>
    [Serializable()]
    public class MaterialRequestCollection : BusinessCollectionBase<MaterialRequest>
    {
        public MaterialRequestCollection()
        {

        }

        /// <summary>
        /// Passes initialList straight through to the base.
        /// </summary>
        public MaterialRequestCollection(IList<MaterialRequest> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
