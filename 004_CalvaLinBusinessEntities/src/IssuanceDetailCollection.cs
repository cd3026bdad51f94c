/*
 * Serializable typed list of IssuanceDetail entities whose behavior all comes from
 * BusinessCollectionBase<IssuanceDetail>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region IssuanceDetailCollection
    /// <summary>
    /// Collections of IssuanceDetail Business Entities
    /// </summary>
    [Serializable()]
    public class IssuanceDetailCollection : BusinessCollectionBase<IssuanceDetail>
    {
        public IssuanceDetailCollection()
        {

        }

        /// <summary>
        /// Starts from initialList by passing it straight to the base constructor.
        /// </summary>
        public IssuanceDetailCollection(IList<IssuanceDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
