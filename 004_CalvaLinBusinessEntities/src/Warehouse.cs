/*
 * Serializable Warehouse entity built on BusinessBase, holding an overridden id plus a code, a
 * name and two boolean flags.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity Warehouse 
    /// </summary>
    [Serializable()]
    public class Warehouse : BusinessBase
    {
        #region Constructors



        #endregion //Constructors

        #region Properties

        /// <summary>
        /// These are plain auto-properties with no validation attributes, so nothing here rejects
        /// an empty code or name.
        /// </summary>
        public override int mId { get; set; }
        public string mCode { get; set; }
        public string mName { get; set; }
        public bool mPost { get; set; }
        public bool mDisable { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
