/*
 * Gives ReceiptsMaterialBarcode entities a named, serializable list type over the generic
 * BusinessCollectionBase.
 */
using System;
using System.Collections.Generic;

namespace CalvaLin.BusinessEntities
{
    #region ReceiptsMaterialBarcodeCollection
    /// <summary>
    /// Collections of ReceiptsMaterialBarcode Business Entities
    /// </summary>
    [Serializable()]
    public class ReceiptsMaterialBarcodeCollection : BusinessCollectionBase<ReceiptsMaterialBarcode>
    {
        /// <summary>
        /// Calls the base type's parameterless constructor; no initial list is given.
        /// </summary>
        public ReceiptsMaterialBarcodeCollection()
        {

        }

        /// <summary>
        /// Forwards initialList unchanged to the base constructor, which decides how the items are
        /// held.
        /// </summary>
        public ReceiptsMaterialBarcodeCollection(IList<ReceiptsMaterialBarcode> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
