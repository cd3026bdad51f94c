/*
 * Serializable List<CanvassDetailSupplier> with no members of its own; Canvass holds two of these
 * and each CanvassDetail holds one, all null until assigned.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region CanvassDetailSupplierCollection
    /// <summary>
    /// Collections of CanvassDetailSupplier Business Entities
    /// </summary>
    [Serializable()]
    public class CanvassDetailSupplierCollection : BusinessCollectionBase<CanvassDetailSupplier>
    {
        public CanvassDetailSupplierCollection()
        {

        }

        public CanvassDetailSupplierCollection(IList<CanvassDetailSupplier> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
