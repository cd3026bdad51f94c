/*
 * Serializable Users entity on BusinessBase whose only own member is the mId override; with no
 * constructors declared, the compiler supplies a default one.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity Users 
    /// </summary>
    [Serializable()]
    public class Users : BusinessBase
    {
        #region Constructors



        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
