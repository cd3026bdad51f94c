/*
 * Serializable, typed collection of LandedCost entities resting wholly on
 * BusinessCollectionBase<LandedCost>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region LandedCostCollection
    /// <summary>
    /// Collections of LandedCost Business Entities
    /// </summary>
    [Serializable()]
    public class LandedCostCollection : BusinessCollectionBase<LandedCost>
    {
        public LandedCostCollection()
        {

        }

        /// <summary>
        /// Passes initialList through to the base constructor.
        /// </summary>
        public LandedCostCollection(IList<LandedCost> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
