/*
 * Serializable list of CanvassDetailAliasCode rows with nothing added to List<T>; the list-taking
 * constructor copies the items, and a null argument throws as it does for List<T>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region CanvassDetailAliasCodeCollection
    /// <summary>
    /// Collections of CanvassDetailAliasCode Business Entities
    /// </summary>
    [Serializable()]
    public class CanvassDetailAliasCodeCollection : BusinessCollectionBase<CanvassDetailAliasCode>
    {
        public CanvassDetailAliasCodeCollection()
        {

        }

        public CanvassDetailAliasCodeCollection(IList<CanvassDetailAliasCode> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
