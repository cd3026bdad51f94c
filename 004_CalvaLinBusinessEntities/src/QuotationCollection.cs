/*
 * Serializable typed collection of Quotation entities; apart from two constructors, all of its
 * behavior comes from BusinessCollectionBase<Quotation>.
 */
using System;
using System.Collections.Generic;
using Vellaza.Qasa.BusinessEntities;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.Common.Images;



namespace CalvaLin.BusinessEntities
{
    #region QuotationCollection
    /// <summary>
    /// Collections of Quotation Business Entities
    /// </summary>
    [Serializable()]
    public class QuotationCollection : BusinessCollectionBase<Quotation>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public QuotationCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base constructor, which decides whether the items are copied
        /// or the list is kept.
        /// </summary>
        public QuotationCollection(IList<Quotation> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
