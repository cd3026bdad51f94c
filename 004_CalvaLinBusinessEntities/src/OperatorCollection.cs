/*
 * Serializable, typed collection of Operator entities resting on BusinessCollectionBase<Operator>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region OperatorCollection
    /// <summary>
    /// Collections of Operator Business Entities
    /// </summary>
    [Serializable()]
    public class OperatorCollection : BusinessCollectionBase<Operator>
    {
        public OperatorCollection()
        {

        }

        /// <summary>
        /// Starts from initialList, which goes to the base constructor unchanged.
        /// </summary>
        public OperatorCollection(IList<Operator> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
