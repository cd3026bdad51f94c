/*
 * Serializable, typed collection of Incoterms entities that only pins the element type of
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region IncotermsCollection
    /// <summary>
    /// Collections of Incoterms Business Entities
    /// </summary>
    [Serializable()]
    public class IncotermsCollection : BusinessCollectionBase<Incoterms>
    {
        public IncotermsCollection()
        {

        }

        /// <summary>
        /// Passes initialList directly to the base constructor.
        /// </summary>
        public IncotermsCollection(IList<Incoterms> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
