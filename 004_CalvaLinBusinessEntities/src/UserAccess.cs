/*
 * Serializable UserAccess entity deriving from BusinessBase that carries nothing but its
 * overridden integer id.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity UserAccess 
    /// </summary>
    [Serializable()]
    public class UserAccess : BusinessBase
    {
        #region Constructors



        #endregion //Constructors

        #region Properties

        /// <summary>
        /// A plain auto-property replaces the base mId, so reads and writes skip any base logic.
        /// </summary>
        public override int mId { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
