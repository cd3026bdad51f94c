/*
 * Serializable collection of Issuance entities; it adds nothing but constructors to
 * BusinessCollectionBase<Issuance>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region IssuanceCollection
    /// <summary>
    /// Collections of Issuance Business Entities
    /// </summary>
    [Serializable()]
    public class IssuanceCollection : BusinessCollectionBase<Issuance>
    {
        public IssuanceCollection()
        {

        }

        /// <summary>
        /// Hands initialList over to the base unchanged.
        /// </summary>
        public IssuanceCollection(IList<Issuance> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
