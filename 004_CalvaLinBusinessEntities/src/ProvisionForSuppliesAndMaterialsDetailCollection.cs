/*
 * Serializable typed collection of ProvisionForSuppliesAndMaterialsDetail entities; all behavior
 * beyond construction is inherited from
 * BusinessCollectionBase<ProvisionForSuppliesAndMaterialsDetail>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ProvisionForSuppliesAndMaterialsDetailCollection
    /// <summary>
    /// Collections of ProvisionForSuppliesAndMaterialsDetail Business Entities
    /// </summary>
    [Serializable()]
    public class ProvisionForSuppliesAndMaterialsDetailCollection : BusinessCollectionBase<ProvisionForSuppliesAndMaterialsDetail>
    {
        public ProvisionForSuppliesAndMaterialsDetailCollection()
        {

        }

        /// <summary>
        /// Builds the collection from initialList, passed straight to the base constructor without
        /// any check here.
        /// </summary>
        public ProvisionForSuppliesAndMaterialsDetailCollection(IList<ProvisionForSuppliesAndMaterialsDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
