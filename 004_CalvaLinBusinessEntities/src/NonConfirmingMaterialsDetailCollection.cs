/*
 * Serializable typed collection of NonConfirmingMaterialsDetail entities that only pins the
 * element type of BusinessCollectionBase and exposes its two constructors.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region NonConfirmingMaterialsDetailCollection
    /// <summary>
    /// Collections of NonConfirmingMaterialsDetail Business Entities
    /// </summary>
    [Serializable()]
    public class NonConfirmingMaterialsDetailCollection : BusinessCollectionBase<NonConfirmingMaterialsDetail>
    {
        public NonConfirmingMaterialsDetailCollection()
        {

        }

        /// <summary>
        /// Forwards initialList to the base without inspecting it.
        /// </summary>
        public NonConfirmingMaterialsDetailCollection(IList<NonConfirmingMaterialsDetail> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
