/*
 * Serializable alias code and description carrying a canvass id and an mDisable flag; it has no
 * validation attributes, so Validate returns true for it.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity CanvassDetailAliasCode 
    /// </summary>
    [Serializable()]
    public class CanvassDetailAliasCode : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }
        public string mAliascode { get; set; }
        public string mAliasdescription { get; set; }
        /// <summary>
        /// False by default on a new instance.
        /// </summary>
        public bool mDisable { get; set; }
        public int mCanvassId { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
