/*
 * Serializable entity with only the id it must override from BusinessBase plus the inherited
 * mUserId; it has no other fields and no validation attributes.
 */
using System;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.BusinessEntities;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity CompanyProfile 
    /// </summary>
    [Serializable()]
    public class CompanyProfile : BusinessBase
    {
        #region Constructors

        #endregion //Constructors

        #region Properties

        public override int mId { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}
