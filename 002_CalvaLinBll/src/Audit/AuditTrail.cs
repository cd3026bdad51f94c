using System;
using System.Globalization;
using System.Reflection;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Audit
{
    #region AuditTrail
    /// <summary>
    /// The rule every XxxAudit class applies to an update: one Audit row for each value that
    /// differs between the stored copy and the one being saved
    /// </summary>
    public static class AuditTrail
    {
        #region Methods

        /// <summary>
        /// Compares the public values the entity declares (text, numbers, dates, flags; not the
        /// saving user, not collections or file bytes). A value counts as changed when it is not
        /// equal and its text differs, so null and empty text, or 1.0 and 1.00, are the same.
        /// Returns null when nothing changed or there is no stored copy.
        /// </summary>
        /// <param name="myCurrent">The entity being saved</param>
        /// <param name="myOriginal">The stored copy of the entity</param>
        /// <param name="myTable">The table the entity is saved to</param>
        public static AuditCollection Compare<T>(T myCurrent, T myOriginal, enumAuditableTable myTable)
            where T : BusinessBase
        {
            if (myCurrent == null || myOriginal == null)
            {
                return null;
            }

            AuditCollection myAuditCollection = new AuditCollection();
            foreach (PropertyInfo myProperty in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!IsAudited(myProperty))
                {
                    continue;
                }

                object myOldValue = myProperty.GetValue(myOriginal, null);
                object myNewValue = myProperty.GetValue(myCurrent, null);
                string myOldText = Convert.ToString(myOldValue, CultureInfo.InvariantCulture);
                string myNewText = Convert.ToString(myNewValue, CultureInfo.InvariantCulture);
                if (Equals(myOldValue, myNewValue) || myOldText == myNewText)
                {
                    continue;
                }

                BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
                myAudit.mUserId = myCurrent.mUserId;
                myAudit.mTableId = (Int16)myTable;
                myAudit.mRowId = myCurrent.mId;
                myAudit.mActionId = (Byte)enumAuditAction.Update;
                myAudit.mFieldName = myProperty.Name;
                myAudit.mOldValue = myOldText;
                myAudit.mNewValue = myNewText;
                myAuditCollection.Add(myAudit);
            }

            return myAuditCollection.Count == 0 ? null : myAuditCollection;
        }

        /// <summary>
        /// A single value the entity itself declares. mUserId (BusinessBase) and mUserFullName
        /// name the user saving, not the data.
        /// </summary>
        private static bool IsAudited(PropertyInfo myProperty)
        {
            Type myType = Nullable.GetUnderlyingType(myProperty.PropertyType) ?? myProperty.PropertyType;
            return myProperty.DeclaringType != typeof(BusinessBase)
                && myProperty.Name != "mUserFullName"
                && myProperty.CanRead
                && myProperty.GetIndexParameters().Length == 0
                && (myType.IsPrimitive || myType.IsEnum || myType == typeof(string)
                    || myType == typeof(decimal) || myType == typeof(DateTime));
        }

        #endregion
    }
    #endregion
}
