/*
 * Serializable list of CanceledNcm rows that adds no behavior to List<CanceledNcm>; the second
 * constructor copies an existing list's items into the new one.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region CanceledNcmCollection
    /// <summary>
    /// Collections of CanceledNcm Business Entities
    /// </summary>
    [Serializable()]
    public class CanceledNcmCollection : BusinessCollectionBase<CanceledNcm>
    {
        public CanceledNcmCollection()
        {

        }

        public CanceledNcmCollection(IList<CanceledNcm> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
