/*
 * Serializable collection of IssuanceReservation entities; it fixes the element type of
 * BusinessCollectionBase and exposes an empty and a list-seeded constructor.
 */
using System;
using System.Collections.Generic;


namespace CalvaLin.BusinessEntities
{
    #region IssuanceReservationCollection
    /// <summary>
    /// Collections of IssuanceReservation Business Entities
    /// </summary>
    [Serializable()]
    public class IssuanceReservationCollection : BusinessCollectionBase<IssuanceReservation>
    {
        public IssuanceReservationCollection()
        {

        }

        /// <summary>
        /// initialList goes to the base constructor as given.
        /// </summary>
        public IssuanceReservationCollection(IList<IssuanceReservation> initialList)
            : base(initialList)
        {

        }
    }
    #endregion
}
