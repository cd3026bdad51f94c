using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region BusinessCollectionBase
    /// <summary>
    /// Base of the collections of business entities
    /// </summary>
    [Serializable()]
    public class BusinessCollectionBase<T> : List<T>
    {
        public BusinessCollectionBase()
        {

        }

        public BusinessCollectionBase(IList<T> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
