/*
 * Serializable typed list of ERPWorkingTable entities; everything beyond construction comes from
 * BusinessCollectionBase<ERPWorkingTable>.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region ERPWorkingTableCollection
    /// <summary>
    /// Collections of ERPWorkingTable Business Entities
    /// </summary>
    [Serializable()]
    public class ERPWorkingTableCollection : BusinessCollectionBase<ERPWorkingTable>
    {
        public ERPWorkingTableCollection()
        {

        }

        /// <summary>
        /// The list overload forwards initialList to the base constructor without inspecting it.
        /// </summary>
        public ERPWorkingTableCollection(IList<ERPWorkingTable> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
