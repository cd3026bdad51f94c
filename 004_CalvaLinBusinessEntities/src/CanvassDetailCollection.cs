/*
 * Serializable List<CanvassDetail> with no members of its own; Canvass uses it for both its
 * current and its deleted detail rows.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region CanvassDetailCollection
    /// <summary>
    /// Collections of CanvassDetail Business Entities
    /// </summary>
    [Serializable()]
    public class CanvassDetailCollection : BusinessCollectionBase<CanvassDetail>
    {
        public CanvassDetailCollection()
        {

        }

        public CanvassDetailCollection(IList<CanvassDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
