/*
 * Serializable collection of MaterialRequestDetail entities, adding nothing to
 * BusinessCollectionBase<MaterialRequestDetail> beyond an empty and a list-seeded constructor.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region MaterialRequestDetailCollection
    /// <summary>
    /// Collections of MaterialRequestDetail Business Entities
    /// </summary>
    [Serializable()]
    public class MaterialRequestDetailCollection : BusinessCollectionBase<MaterialRequestDetail>
    {
        public MaterialRequestDetailCollection()
        {

        }

        /// <summary>
        /// initialList goes unchanged to the base constructor.
        /// </summary>
        public MaterialRequestDetailCollection(IList<MaterialRequestDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
