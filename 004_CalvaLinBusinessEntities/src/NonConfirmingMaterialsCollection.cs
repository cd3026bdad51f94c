/*
 * Serializable collection of NonConfirmingMaterials entities; all behavior beyond construction is
 * inherited from BusinessCollectionBase<NonConfirmingMaterials>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region NonConfirmingMaterialsCollection
    /// <summary>
    /// Collections of NonConfirmingMaterials Business Entities
    /// </summary>
    [Serializable()]
    public class NonConfirmingMaterialsCollection : BusinessCollectionBase<NonConfirmingMaterials>
    {
        public NonConfirmingMaterialsCollection()
        {

        }

        /// <summary>
        /// Hands initialList to the base constructor, which owns how the items are kept.
        /// </summary>
        public NonConfirmingMaterialsCollection(IList<NonConfirmingMaterials> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
