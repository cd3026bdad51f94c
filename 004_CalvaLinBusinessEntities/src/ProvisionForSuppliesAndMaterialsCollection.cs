/*
 * Serializable collection of ProvisionForSuppliesAndMaterials entities; it adds nothing to
 * BusinessCollectionBase<ProvisionForSuppliesAndMaterials> beyond an empty and a list-seeded
 * constructor.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ProvisionForSuppliesAndMaterialsCollection
    /// <summary>
    /// Collections of ProvisionForSuppliesAndMaterials Business Entities
    /// </summary>
    [Serializable()]
    public class ProvisionForSuppliesAndMaterialsCollection : BusinessCollectionBase<ProvisionForSuppliesAndMaterials>
    {
        public ProvisionForSuppliesAndMaterialsCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base, which decides how the items are held.
        /// </summary>
        public ProvisionForSuppliesAndMaterialsCollection(IList<ProvisionForSuppliesAndMaterials> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
