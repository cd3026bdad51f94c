/*
 * Serializable typed list of Currency entities that adds nothing to List<Currency>; the second
 * constructor copies the items of a given list.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region CurrencyCollection
    /// <summary>
    /// Collections of Currency Business Entities
    /// </summary>
    [Serializable()]
    public class CurrencyCollection : BusinessCollectionBase<Currency>
    {
        public CurrencyCollection()
        {

        }

        public CurrencyCollection(IList<Currency> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
