/*
 * Serializable collection of MachineAndPreventive entities that only narrows
 * BusinessCollectionBase to that element type.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region MachineAndPreventiveCollection
    /// <summary>
    /// Collections of MachineAndPreventive Business Entities
    /// </summary>
    [Serializable()]
    public class MachineAndPreventiveCollection : BusinessCollectionBase<MachineAndPreventive>
    {
        public MachineAndPreventiveCollection()
        {

        }

        /// <summary>
        /// Builds the collection from initialList, handing it to the base constructor, which
        /// decides how items are held.
        /// </summary>
        public MachineAndPreventiveCollection(IList<MachineAndPreventive> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
