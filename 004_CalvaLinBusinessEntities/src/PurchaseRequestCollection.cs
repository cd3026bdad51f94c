/*
 * Serializable typed collection of PurchaseRequest entities. Because it is marked [Serializable],
 * binary serialization succeeds only if the base type and PurchaseRequest are serializable too.
 */
using System;
using System.Collections.Generic;
using Vellaza.Qasa.BusinessEntities;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.Common.Images;


namespace CalvaLin.BusinessEntities
{
    #region PurchaseRequestCollection
    /// <summary>
    /// Collections of PurchaseRequest Business Entities
    /// </summary>
    [Serializable()]
    public class PurchaseRequestCollection : BusinessCollectionBase<PurchaseRequest>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public PurchaseRequestCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides how the items are held.
        /// </summary>
        public PurchaseRequestCollection(IList<PurchaseRequest> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
