/*
 * Writes one audit row through the insert procedure and returns the id that the procedure writes
 * back into @id; a failure in the procedure propagates to the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    /// <summary>
    /// The DB Helper class for the audit trail
    /// </summary>
    public class AuditDB
    {
        #region Methods

        /// <summary>
        /// Saves one audit row
        /// </summary>
        /// <param name="myAudit">The Audit object that is being saved</param>
        /// <returns>Id for the saved Audit</returns>
        public static int Save(BusinessEntities.Audit myAudit)
        {
            int id = 0;

            // If ExecuteNonQuery throws, the Close call is skipped; leaving the using block still
            // closes the connection.
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spAuditInsertSingleItem";
                // The table id is an Int16 and the action id a byte, matching the casts that
                // AuditTrail and AuditManager apply when they build the Audit.
                Helpers.CreateParameter(dbCommand, DbType.Int16, "@table_id", myAudit.mTableId);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@row_id", myAudit.mRowId);
                Helpers.CreateParameter(dbCommand, DbType.Byte, "@action_id", myAudit.mActionId);
                Helpers.CreateParameter(dbCommand, DbType.String, "@field_name", myAudit.mFieldName);
                Helpers.CreateParameter(dbCommand, DbType.String, "@old_value", myAudit.mOldValue);
                Helpers.CreateParameter(dbCommand, DbType.String, "@new_value", myAudit.mNewValue);
                Helpers.CreateParameter(dbCommand, DbType.String, "@user_full_name", myAudit.mUserFullName);
                Helpers.SetSaveParameters(dbCommand, myAudit);
                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();
                // @id is InputOutput, so its value is the saved id only after ExecuteNonQuery has
                // run.
                id = Helpers.GetBusinessBaseId(dbCommand);
                dbCommand.Connection.Close();
            }

            return id;
        }

        #endregion
    }
}
