/*
 * Serializable collection of LandedCostDetail entities; apart from its two constructors, all
 * behavior comes from BusinessCollectionBase<LandedCostDetail>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region LandedCostDetailCollection
    /// <summary>
    /// Collections of LandedCostDetail Business Entities
    /// </summary>
    [Serializable()]
    public class LandedCostDetailCollection : BusinessCollectionBase<LandedCostDetail>
    {
        public LandedCostDetailCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base unchanged.
        /// </summary>
        public LandedCostDetailCollection(IList<LandedCostDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
