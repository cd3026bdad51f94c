/*
 * Gives ReceivingDetail entities a named, serializable list type; apart from two constructors, its
 * behavior comes from BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;


namespace CalvaLin.BusinessEntities
{
    #region ReceivingDetailCollection
    /// <summary>
    /// Collections of ReceivingDetail Business Entities
    /// </summary>
    [Serializable()]
    public class ReceivingDetailCollection : BusinessCollectionBase<ReceivingDetail>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public ReceivingDetailCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides whether the items are copied
        /// or the list is kept.
        /// </summary>
        public ReceivingDetailCollection(IList<ReceivingDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
