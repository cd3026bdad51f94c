/*
 * Serializable list of Canvass headers with no members beyond List<Canvass>; the second
 * constructor copies the items of the given list.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region CanvassCollection
    /// <summary>
    /// Collections of Canvass Business Entities
    /// </summary>
    [Serializable()]
    public class CanvassCollection : BusinessCollectionBase<Canvass>
    {
        public CanvassCollection()
        {

        }

        public CanvassCollection(IList<Canvass> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
