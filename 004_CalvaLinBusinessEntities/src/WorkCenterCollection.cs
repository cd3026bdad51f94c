/*
 * Gives WorkCenter entities a named, serializable list type. Binary serialization succeeds only if
 * BusinessCollectionBase<WorkCenter> and WorkCenter are serializable as well.
 */
using System;
using System.Collections.Generic;
using Vellaza.Qasa.BusinessEntities;
using CalvaLin.Validation;
using System.ComponentModel.DataAnnotations;
using Vellaza.Qasa.Common.Images;


namespace CalvaLin.BusinessEntities
{
    #region WorkCenterCollection
    /// <summary>
    /// Collections of WorkCenter Business Entities
    /// </summary>
    [Serializable()]
    public class WorkCenterCollection : BusinessCollectionBase<WorkCenter>
    {
        /// <summary>
        /// Builds the collection without an initial list.
        /// </summary>
        public WorkCenterCollection()
        {

        }

        /// <summary>
        /// Hands initialList unchanged to the base constructor, which decides how a null or shared
        /// list is handled.
        /// </summary>
        public WorkCenterCollection(IList<WorkCenter> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
