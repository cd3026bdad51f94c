/*
 * Reads and writes provision-for-supplies-and-materials header records through SQL Server stored
 * procedures, inline SQL and table-valued functions. Each static method creates its own command
 * from AppConfiguration, opens the connection, runs one statement and closes the connection again.
 * Read methods turn each result row into a business entity through FillDataRecord, or through
 * FillDataRecordOfTransactionCount for the per-status counts. Criteria dates equal to
 * DateTime.MinValue mean "no bound": the search procedures get no parameter for them, while the
 * count function gets a database null. Save sends the editable fields plus the shared save
 * parameters from Helpers, and returns the id the database reports.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Stateless: every member is static, and each call builds its own command and connection, so
    /// nothing is carried from one call to the next.
    /// </summary>
    public class ProvisionForSuppliesAndMaterialsDB
    {
        /// <summary>
        /// Looks up one header by primary key. Returns null when the procedure yields no row; when
        /// it yields several, only the first is mapped and the rest are ignored.
        /// </summary>
        public static ProvisionForSuppliesAndMaterials GetItem(int provisionforsuppliesandmaterialsId)
        {
            ProvisionForSuppliesAndMaterials provisionforsuppliesandmaterials = null;

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spProvisionForSuppliesAndMaterialsSelectSingleItem";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", provisionforsuppliesandmaterialsId);
                // Open is called explicitly, so the connection supplied by
                // AppConfiguration.CreateCommand is expected to arrive closed; opening a
                // connection that is already open throws InvalidOperationException.
                dbCommand.Connection.Open();
                using (DbDataReader dbDataReader = dbCommand.ExecuteReader())
                {
                    if (dbDataReader.Read())
                    {
                        provisionforsuppliesandmaterials = FillDataRecord(dbDataReader);
                    }

                    dbDataReader.Close();
                }
                dbCommand.Connection.Close();
            }
            return provisionforsuppliesandmaterials;
        }

        /// <summary>
        /// Searches headers, optionally bounded by a date range. The result is never null: with no
        /// matching rows the caller receives an empty collection.
        /// </summary>
        public static ProvisionForSuppliesAndMaterialsCollection GetList(ProvisionForSuppliesAndMaterialsCriteria provisionforsuppliesandmaterialsCriteria)
        {
            ProvisionForSuppliesAndMaterialsCollection provisionforsuppliesandmaterialsCollection = new ProvisionForSuppliesAndMaterialsCollection();
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spProvisionForSuppliesAndMaterialsSearchList";
                // A start or end date left at DateTime.MinValue is treated as unset and its
                // parameter is not added at all, so a criteria object with both dates unset sends
                // the procedure no arguments.
                if (provisionforsuppliesandmaterialsCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", provisionforsuppliesandmaterialsCriteria.mStartDate);
                if (provisionforsuppliesandmaterialsCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", provisionforsuppliesandmaterialsCriteria.mEndDate);
                dbCommand.Connection.Open();
                using (DbDataReader dbDataReader = dbCommand.ExecuteReader())
                {
                    if (dbDataReader.HasRows)
                    {
                        provisionforsuppliesandmaterialsCollection = new ProvisionForSuppliesAndMaterialsCollection();

                        while (dbDataReader.Read())
                        {
                            // Rows are mapped in the order the procedure returns them, and
                            // FillDataRecord expects every column it reads to be present in this
                            // result set.
                            provisionforsuppliesandmaterialsCollection.Add(FillDataRecord(dbDataReader));
                        }

                        dbDataReader.Close();
                    }
                }
                dbCommand.Connection.Close();
            }
            return provisionforsuppliesandmaterialsCollection;
        }

        /// <summary>
        /// Marks one header as reprinted, using inline SQL rather than a procedure. Returns true
        /// when at least one row matched the id and false for an unknown id; a row that is already
        /// marked still matches, so running it again reports true.
        /// </summary>
        public static bool PrintUpdate(int id)
        {
            int result = 0;
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.Text;
                dbCommand.CommandText = "UPDATE syBa_ProvisionForSuppliesAndMaterials SET is_reprinted = 1 WHERE id = @id";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);
                dbCommand.Connection.Open();
                result = dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();                
            }
            return (result > 0);
        }

        public static int SelectCountForGetList(ProvisionForSuppliesAndMaterialsCriteria provisionforsuppliesandmaterialsCriteria)
        {
            int count = 0;
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spProvisionForSuppliesAndMaterialsSearchList";
                if (provisionforsuppliesandmaterialsCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", provisionforsuppliesandmaterialsCriteria.mStartDate);
                if (provisionforsuppliesandmaterialsCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", provisionforsuppliesandmaterialsCriteria.mEndDate);
                // @record_count is InputOutput and starts at 0, and the procedure is expected to
                // write the total into it. ExecuteNonQuery discards any rows the procedure also
                // returns.
                DbParameter dbRecordCount = dbCommand.CreateParameter();
                dbRecordCount.DbType = DbType.Int32;
                dbRecordCount.Direction = ParameterDirection.InputOutput;
                dbRecordCount.ParameterName = "@record_count";
                dbRecordCount.Value = 0;
                dbCommand.Parameters.Add(dbRecordCount);
                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();
                // The output value is read after the connection is closed; output parameters are
                // filled once execution finishes, so this order works. The direct int cast throws
                // if the procedure sets the value to a database null.
                count = (int) dbCommand.Parameters[ "@record_count" ].Value;
            }
            return count;
        }

        /// <summary>
        /// Returns per-status document counts for a date range from a table-valued function. Each
        /// row is carried in a ProvisionForSuppliesAndMaterials entity whose count fields are the
        /// only ones set, and the collection is empty when the function returns nothing.
        /// </summary>
        public static ProvisionForSuppliesAndMaterialsCollection GetTransactionCount(ProvisionForSuppliesAndMaterialsCriteria myProvisionForSuppliesAndMaterialsCriteria)
        {
            ProvisionForSuppliesAndMaterialsCollection provisionforsuppliesandmaterialsCollection = new ProvisionForSuppliesAndMaterialsCollection();
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.Text;
                // Both parameters are always added here, unlike in the search procedures, because
                // the SQL text passes both arguments to the function by position.
                dbCommand.CommandText = "SELECT * FROM syBa_fnGetListProvisionForSuppliesAndMaterialsTransactionCount(@start_date, @end_date)";
                // An unset date (DateTime.MinValue) is sent as a database null.
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", myProvisionForSuppliesAndMaterialsCriteria.mStartDate != DateTime.MinValue ? (object)myProvisionForSuppliesAndMaterialsCriteria.mStartDate : DBNull.Value);
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", myProvisionForSuppliesAndMaterialsCriteria.mEndDate != DateTime.MinValue ? (object)myProvisionForSuppliesAndMaterialsCriteria.mEndDate : DBNull.Value);
                dbCommand.Connection.Open();
                using (DbDataReader dbDataReader = dbCommand.ExecuteReader())
                {
                    if (dbDataReader.HasRows)
                    {
                        provisionforsuppliesandmaterialsCollection = new ProvisionForSuppliesAndMaterialsCollection();
                        while (dbDataReader.Read())
                        {
                            provisionforsuppliesandmaterialsCollection.Add(FillDataRecordOfTransactionCount(dbDataReader));
                        }
                        dbDataReader.Close();
                    }
                }
                dbCommand.Connection.Close();
            }
            return provisionforsuppliesandmaterialsCollection;
        }

        /// <summary>
        /// Collects the processed_in_pr values from a parameterless table-valued function in the
        /// order returned. Duplicates are kept, and the list is empty when there are no rows.
        /// </summary>
        public static List<int> GetProcessedInPRIds()
        {
            List<int> ret = new List<int>();
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.Text;
                dbCommand.CommandText = "SELECT processed_in_pr FROM dbo.syBa_fnGetProcessedInPRIds_ProvisionForSuppliesAndMaterials()";
                dbCommand.Connection.Open();
                using (DbDataReader dbDataReader = dbCommand.ExecuteReader())
                {
                    while (dbDataReader.Read())
                    {
                        // The direct cast requires a non-null int column; a database null would
                        // raise InvalidCastException.
                        int id = (int) dbDataReader["processed_in_pr"];
                        ret.Add(id);
                    }
                }
                dbCommand.Connection.Close();
            }
            return ret;
        }

        /// <summary>
        /// Follows the same pattern as GetProcessedInPRIds, but reads processed_in_canvass from its
        /// own function, with the same duplicate and empty-list behaviour.
        /// </summary>
        public static List<int> GetProcessedInCanvassIds()
        {
            List<int> ret = new List<int>();
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.Text;
                dbCommand.CommandText = "SELECT processed_in_canvass FROM dbo.syBa_fnGetProcessedInCanvassIds_ProvisionForSuppliesAndMaterials()";
                dbCommand.Connection.Open();
                using (DbDataReader dbDataReader = dbCommand.ExecuteReader())
                {
                    while (dbDataReader.Read())
                    {
                        int id = (int) dbDataReader["processed_in_canvass"];
                        ret.Add(id);
                    }
                }
                dbCommand.Connection.Close();
            }            
            return ret;
        }
        
        /// <summary>
        /// Inserts or updates one header through a single procedure and returns the id read by
        /// Helpers.GetBusinessBaseId after execution. Display values filled by FillDataRecord, such
        /// as number, names and related document numbers, are not sent; only the fields below go to
        /// the procedure, plus whatever Helpers.SetSaveParameters adds from the entity.
        /// </summary>
        public static int Save(ProvisionForSuppliesAndMaterials myProvisionForSuppliesAndMaterials)
        {
            int result = 0;
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spProvisionForSuppliesAndMaterialsInsertUpdateSingleItem";
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@date", myProvisionForSuppliesAndMaterials.mDate);
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@date_needed", myProvisionForSuppliesAndMaterials.mDateNeeded);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@department_id", myProvisionForSuppliesAndMaterials.mDepartmentId);
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@is_confirmation", myProvisionForSuppliesAndMaterials.mIsConfirmation);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@prepared_by_id", myProvisionForSuppliesAndMaterials.mPreparedById);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@reviewed_by_id", myProvisionForSuppliesAndMaterials.mReviewedById);
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@post", myProvisionForSuppliesAndMaterials.mPost);
                Helpers.CreateParameter(dbCommand, DbType.String, "@remarks", myProvisionForSuppliesAndMaterials.mRemarks);
                Helpers.CreateParameter(dbCommand, DbType.String, "@cancelled_by", myProvisionForSuppliesAndMaterials.mCancelledBy ?? DBNull.Value.ToString());
                // An unset cancellation date (DateTime.MinValue) goes to the database as null, so
                // a header that was never cancelled stores no date.
                if (myProvisionForSuppliesAndMaterials.mCancelledDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@cancelled_date", myProvisionForSuppliesAndMaterials.mCancelledDate);
                else
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@cancelled_date", DBNull.Value);
                Helpers.CreateParameter(dbCommand, DbType.String, "@cancelled_remarks", myProvisionForSuppliesAndMaterials.mCancelledRemarks ?? DBNull.Value.ToString());
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@is_reprinted", myProvisionForSuppliesAndMaterials.mIsReprinted);
                // Runs after the field parameters and before execution, since parameters added
                // after ExecuteNonQuery would not reach the procedure.
                Helpers.SetSaveParameters(dbCommand, myProvisionForSuppliesAndMaterials);
                dbCommand.Connection.Open();
                int rowAffected = dbCommand.ExecuteNonQuery();
                // Zero rows affected is read as another user having changed the row first, so the
                // save fails rather than returning a stale id. The connection is closed before the
                // exception is raised.
                if (rowAffected == 0)
                {
                    dbCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update provisionforsuppliesandmaterials as it has been updated by someone else");
                }
                // The id is read after execution and before the connection is closed.
                result = Helpers.GetBusinessBaseId(dbCommand);
                dbCommand.Connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Deletes one header by id through its procedure. Returns true when the database reports
        /// at least one affected row, so false covers an unknown id.
        /// </summary>
        public static bool Delete(int id)
        {
            int result = 0;
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spProvisionForSuppliesAndMaterialsDeleteSingleItem";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);
                dbCommand.Connection.Open();
                result = dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();
            }
            return result > 0;
        }

        /// <summary>
        /// Maps the current row of a header search or single-item result into a new entity. Columns
        /// are located by name, so the procedure's column order does not matter, but every name
        /// must exist or GetOrdinal throws.
        /// </summary>
        private static ProvisionForSuppliesAndMaterials FillDataRecord(IDataRecord myDataRecord)
        {
            ProvisionForSuppliesAndMaterials myProvisionForSuppliesAndMaterials = new ProvisionForSuppliesAndMaterials();
            myProvisionForSuppliesAndMaterials.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myProvisionForSuppliesAndMaterials.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myProvisionForSuppliesAndMaterials.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myProvisionForSuppliesAndMaterials.mDateNeeded = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_needed"));
            myProvisionForSuppliesAndMaterials.mDepartmentId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("department_id"));
            myProvisionForSuppliesAndMaterials.mIsConfirmation = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_confirmation"));
            myProvisionForSuppliesAndMaterials.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            myProvisionForSuppliesAndMaterials.mReviewedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("reviewed_by_id"));
            myProvisionForSuppliesAndMaterials.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            // Only the three cancellation columns are checked for DBNull, and when null they leave
            // the entity's field untouched. Every other column is read with a typed getter that
            // throws on a database null.
            if (myDataRecord["cancelled_by"] != DBNull.Value) myProvisionForSuppliesAndMaterials.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if (myDataRecord["cancelled_date"] != DBNull.Value) myProvisionForSuppliesAndMaterials.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != DBNull.Value) myProvisionForSuppliesAndMaterials.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));
            myProvisionForSuppliesAndMaterials.mIsReprinted = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_reprinted"));
            myProvisionForSuppliesAndMaterials.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myProvisionForSuppliesAndMaterials.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            // The department name comes from the department_by_name column, and the purchase
            // request, purchase order and receiving numbers come from pr_no, po_no and rr_no.
            myProvisionForSuppliesAndMaterials.mDepartmentName = myDataRecord.GetString(myDataRecord.GetOrdinal("department_by_name"));
            myProvisionForSuppliesAndMaterials.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            myProvisionForSuppliesAndMaterials.mReviewedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("reviewed_by_name"));
            myProvisionForSuppliesAndMaterials.mPurchaseRequestNo = myDataRecord.GetString(myDataRecord.GetOrdinal("pr_no"));
            myProvisionForSuppliesAndMaterials.mPurchaseOrderNo = myDataRecord.GetString(myDataRecord.GetOrdinal("po_no"));
            myProvisionForSuppliesAndMaterials.mReceivingNo = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_no"));
            return myProvisionForSuppliesAndMaterials;
        }

        /// <summary>
        /// Maps one row of the transaction-count function. Column names differ from field names:
        /// ForReview fills mForChecking, Reviewed fills mChecked, Submitted fills mApproved and
        /// Canvassed fills mOrdered. Every column must be a non-null int.
        /// </summary>
        private static ProvisionForSuppliesAndMaterials FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            ProvisionForSuppliesAndMaterials myProvisionForSuppliesAndMaterials = new ProvisionForSuppliesAndMaterials();
            myProvisionForSuppliesAndMaterials.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForReview"));
            myProvisionForSuppliesAndMaterials.mChecked = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Reviewed"));
            myProvisionForSuppliesAndMaterials.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Submitted"));
            myProvisionForSuppliesAndMaterials.mRequested = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Requested"));
            myProvisionForSuppliesAndMaterials.mOrdered = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Canvassed"));
            myProvisionForSuppliesAndMaterials.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            myProvisionForSuppliesAndMaterials.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));
            return myProvisionForSuppliesAndMaterials;
        }
    }
}
