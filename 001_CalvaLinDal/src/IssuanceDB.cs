/*
 * Moves issuance rows between stored procedures and Issuance objects. Each public method creates
 * its own command, opens its connection, runs one stored procedure and closes it again, so calls
 * share no state. GetItem and GetList map rows through the private FillDataRecord, which also
 * reads the issuer and department names returned alongside the ids. SelectCountForGetList runs the
 * same search procedure as GetList with the same filters and reads only an output count. Save
 * validates, moves an out-of-range date into the SQL Server range, sends the fields and reads back
 * the id, treating zero affected rows as a concurrency conflict.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using System.Data.SqlTypes;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Handles database operations for managing Issuance.
    /// </summary>
    public class IssuanceDB
    {
        /// <summary>
        /// Retrieves an Issuance object
        /// </summary>
        /// <returns>
        /// An Issuance object
        /// </returns>
        public static Issuance GetItem(int issuanceId)
        {
            // Stays null when the procedure returns no row, so callers must check for null after
            // asking for an unknown id.
            Issuance issuance = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spIssuanceSelectSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", issuanceId);
                cmd.Connection.Open();
                using (DbDataReader rdr = cmd.ExecuteReader())
                {
                    // Only the first row is used; any extra rows for the same id are ignored.
                    if (rdr.Read())
                    {
                        issuance = FillDataRecord(rdr);
                    }
                    rdr.Close();
                }
                cmd.Connection.Close();
            }
            return issuance;
        }


        /// <summary>
        /// Performs a search and returns an IssuanceCollection of objects
        /// </summary>
        /// <returns>
        /// An Issuance collection of objects
        /// </returns>
        public static IssuanceCollection GetList(IssuanceCriteria issuanceCriteria)
        {
            // A search with no matches returns this empty collection rather than null.
            IssuanceCollection issuanceList = new IssuanceCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spIssuanceSearchList";
                // The flag and the id are always sent, even when they are false or 0.
                Helpers.CreateParameter(cmd, DbType.Boolean, "@for_is", issuanceCriteria.mForIs);
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", issuanceCriteria.mId);
                // DateTime.MinValue marks an unset date, so each bound is added only when the
                // caller set it. For example, an unset start with a set end sends only @end_date.
                if (issuanceCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", issuanceCriteria.mStartDate);
                if (issuanceCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", issuanceCriteria.mEndDate);

                cmd.Connection.Open();
                using (DbDataReader rdr = cmd.ExecuteReader())
                {
                    if (rdr.HasRows)
                    {
                        issuanceList = new IssuanceCollection();
                        while (rdr.Read())
                        {
                            // Each row becomes one Issuance through FillDataRecord, kept in the
                            // order the procedure returns it.
                            issuanceList.Add(FillDataRecord(rdr));
                        }
                        rdr.Close();
                    }
                }

                cmd.Connection.Close();
            }

            return issuanceList;
        }

        /// <summary>
        /// This performs a search and returns the number of records that match the supplied criteria
        /// </summary>
        /// <returns>
        /// Integer with the number of matching records
        /// </returns>
        public static int SelectCountForGetList(IssuanceCriteria issuanceCriteria)
        {
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spIssuanceSearchList";
                // The count is returned through an InputOutput parameter seeded with 0, not as
                // rows, so ExecuteNonQuery is used instead of a reader.
                DbParameter outputParameter = cmd.CreateParameter();
                outputParameter.DbType = DbType.Int32;
                outputParameter.Direction = ParameterDirection.InputOutput;
                outputParameter.ParameterName = "@record_count";
                outputParameter.Value = 0;
                cmd.Parameters.Add(outputParameter);
                // The same filters as GetList, so the count matches the list.
                Helpers.CreateParameter(cmd, DbType.Boolean, "@for_is", issuanceCriteria.mForIs);
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", issuanceCriteria.mId);
                if (issuanceCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", issuanceCriteria.mStartDate);
                if (issuanceCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", issuanceCriteria.mEndDate);

                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();

                // Output values are populated once ExecuteNonQuery completes, so reading after
                // Close works. The cast unboxes and needs an Int32; DBNull would throw here.
                return (int)cmd.Parameters["@record_count"].Value;

            }
        }


        /// <summary>
        /// Persists an Issuance object
        /// </summary>
        /// <param name="myIssuance">
        /// the Issuance object to save
        /// </param>
        /// <returns>
        /// An integer with the id of the saved object.
        /// </returns>
        public static int Save(Issuance myIssuance)
        {
            // Validation happens before the date adjustment and before any connection is opened,
            // so an invalid object is never changed or sent.
            if (!myIssuance.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an issuance in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            // SqlDateTime only covers 1753-01-01 through 9999-12-31, so a date outside that span
            // is replaced with the current local time. For example, an unset DateTime at
            // 0001-01-01 becomes DateTime.Now. The change is written to the caller's object, so it
            // stays visible after Save returns.
            if (myIssuance.mDate < SqlDateTime.MinValue.Value || myIssuance.mDate > SqlDateTime.MaxValue.Value)
            {
                myIssuance.mDate = DateTime.Now;
            }

            int newId = 0;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spIssuanceInsertUpdateSingleItem";
                // Each field is passed as it stands; unlike IssuanceDetailDB, no null string is
                // replaced with an empty one before it reaches Helpers.CreateParameter.
                Helpers.CreateParameter(cmd, DbType.Int32, "@department_id", myIssuance.mDepartmentId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@rsm_by_id", myIssuance.mRsmId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@issued_by_id", myIssuance.mIssuedById);
                Helpers.CreateParameter(cmd, DbType.String, "@issuance_type", myIssuance.mIssuanceType);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_inventory", myIssuance.mIsInventory);
                Helpers.CreateParameter(cmd, DbType.String, "@remarks", myIssuance.mRemarks);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@post", myIssuance.mPost);
                // Helpers.SetSaveParameters adds further parameters taken from the object after
                // the issuance-specific ones.
                Helpers.SetSaveParameters(cmd, myIssuance);
                cmd.Connection.Open();
                int i = cmd.ExecuteNonQuery();

                // Zero affected rows is read as someone else having changed the row first. The
                // connection is closed before the throw because the throw skips the Close further
                // down.
                if (i == 0)
                {
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update issuance as it has been updated by someone else");
                }
                // Helpers.GetBusinessBaseId reads the saved row's id back from the executed
                // command, and that id is what Save returns.
                newId = Helpers.GetBusinessBaseId(cmd);
                cmd.Connection.Close();
            }

            return newId;
        }

        /// <summary>
        /// Deletes an Issuance object
        /// </summary>
        /// <param name="id">
        /// Paramter with the id of the object that is to be deleted
        /// </param>
        /// <returns>
        /// An Boolean which indicates if the delete was successful.
        /// </returns>
        public static bool Delete(int id)
        {
            int i = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Delete issuance
                cmd.CommandText = "syBa_spIssuanceDeleteSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);
                cmd.Connection.Open();
                i = cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }

            // The delete succeeded only if a row count above zero came back; 0 and -1 both give
            // false.
            return (i > 0);
        }

        /// <summary>
        /// Takes an IDataRecord and returns the populated object
        /// </summary>
        private static Issuance FillDataRecord(IDataRecord myDataRecord)
        {
            Issuance myIssuance = new Issuance();
            // Each column is found by name with GetOrdinal, so column order is irrelevant. Both
            // read procedures must return all of these columns, and a NULL in any of them makes
            // its typed getter throw.
            myIssuance.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myIssuance.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myIssuance.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myIssuance.mDepartmentId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("department_id"));
            myIssuance.mRsmId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("rsm_by_id"));
            myIssuance.mIssuedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("issued_by_id"));
            myIssuance.mIssuanceType = myDataRecord.GetString(myDataRecord.GetOrdinal("issuance_type"));
            myIssuance.mIsInventory = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_inventory"));
            myIssuance.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            // The two name columns are read from the same row as the ids, so both the single-item
            // and search procedures must supply them.
            myIssuance.mIssuedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("issued_by_name"));
            myIssuance.mDepartmentByName = myDataRecord.GetString(myDataRecord.GetOrdinal("department_by_name"));
            myIssuance.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            return myIssuance;
        }

    }
}
