/*
 * Gives QuotationDetail entities a named, serializable list type over BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;


namespace CalvaLin.BusinessEntities
{
    #region QuotationDetailCollection
    /// <summary>
    /// Collections of QuotationDetail Business Entities
    /// </summary>
    [Serializable()]
    public class QuotationDetailCollection : BusinessCollectionBase<QuotationDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public QuotationDetailCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which decides how a null or shared list is
        /// handled.
        /// </summary>
        public QuotationDetailCollection(IList<QuotationDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
