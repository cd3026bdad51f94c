/*
 * Serializable typed collection of Receipts entities built on the generic BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;


namespace CalvaLin.BusinessEntities
{
    #region ReceiptsCollection
    /// <summary>
    /// Collections of Receipts Business Entities
    /// </summary>
    [Serializable()]
    public class ReceiptsCollection : BusinessCollectionBase<Receipts>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public ReceiptsCollection()
        {

        }

        /// <summary>
        /// Passes initialList to the base constructor, which decides whether the items are copied
        /// or the list is kept.
        /// </summary>
        public ReceiptsCollection(IList<Receipts> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
