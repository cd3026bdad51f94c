/*
 * Maps issuance reservation rows to and from the database through stored procedures, using a fresh
 * command and connection for each call. GetItem, GetItemDetail and GetList run a reader and build
 * each IssuanceReservation through the shared FillDataRecord, so every read procedure has to
 * return the same column set. GetList and SelectCountForGetList send the same four search
 * parameters to the same search procedure, and the count variant also reads back an @record_count
 * output. Save validates the entity, sends its fields plus whatever Helpers.SetSaveParameters
 * adds, and treats zero affected rows as a concurrency conflict. Delete reports whether any row
 * was affected.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Static members only, with no fields, so calls share no state; each method opens
    /// myCommand.Connection directly, so the command from AppConfiguration.CreateCommand must
    /// already carry a connection.
    /// </summary>
    public class IssuanceReservationDB
    {
        /// <summary>
        /// Returns the row the select procedure yields for the id, or null when it yields none;
        /// Read is called once, so only the first row is mapped if several come back.
        /// </summary>
        public static IssuanceReservation GetItem(int issuancereservationId)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spIssuanceReservationSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", issuancereservationId);
                IssuanceReservation myIssuanceReservation = null;
                // The connection is opened only after every parameter is attached, and it is
                // closed explicitly once the reader is done; the using block disposes the command
                // itself.
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myIssuanceReservation = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
                return myIssuanceReservation;
            }
        }

        /// <summary>
        /// Returns an empty collection, never null, when the search finds no rows: the collection
        /// created here is kept unless HasRows is true, and in that case a fresh one replaces it
        /// and is filled row by row.
        /// </summary>
        public static IssuanceReservationCollection GetList(IssuanceReservationCriteria issuancereservationCriteria)
        {
            IssuanceReservationCollection issuancereservations = new IssuanceReservationCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spIssuanceReservationSearchList";
                // All four criteria values are sent, with an unset date (DateTime.MinValue) sent as
                // a database null, so the procedure has to treat null as "no filter" itself.
                // This differs from the landed cost search, which leaves unset dates out.
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", issuancereservationCriteria.mStartDate != DateTime.MinValue ? (object)issuancereservationCriteria.mStartDate : System.DBNull.Value);
                // The end date follows the same rule as the start date; for example, criteria with
                // only mStartDate set send a real start date and DBNull for @end_date.
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", issuancereservationCriteria.mEndDate != DateTime.MinValue ? (object)issuancereservationCriteria.mEndDate : System.DBNull.Value);
                // The two flags have no unset state here, so false is sent as false and not as
                // null.
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_reserved", issuancereservationCriteria.mIsReserved);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_available_to_reserve", issuancereservationCriteria.mIsAvailableToReserved);
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    // Start of populating issuancereservation list
                    if (myDataReader.HasRows)
                    {
                        issuancereservations = new IssuanceReservationCollection();
                        while (myDataReader.Read())
                        {
                            // Build the IssuanceReservation object using the data
                            issuancereservations.Add(FillDataRecord(myDataReader));
                        }
                        // This Close runs only when there were rows; with no rows the using block
                        // still disposes the reader.
                        myDataReader.Close();
                    }
                    // End of populating issuancereservation list
                }
                myCommand.Connection.Close();

                return issuancereservations;
            }
        }

        /// <summary>
        /// Follows the same flow as GetItem but calls the item-level select procedure; it reuses
        /// FillDataRecord, so that procedure must also return every column the mapper reads.
        /// </summary>
        public static IssuanceReservation GetItemDetail(int issuancereservationId)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spIssuanceReservationItemSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", issuancereservationId);
                IssuanceReservation myIssuanceReservation = null;
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myIssuanceReservation = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
                return myIssuanceReservation;
            }
        }

        public static int SelectCountForGetList(IssuanceReservationCriteria issuancereservationCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spIssuanceReservationSearchList";
                DbParameter dbParam_numRows = myCommand.CreateParameter();
                dbParam_numRows.DbType = DbType.Int32;
                // The direction is InputOutput with a starting value of 0, so the parameter is
                // both sent and read back; the search parameters below mirror GetList, so the
                // count and the list use the same filters.
                dbParam_numRows.Direction = ParameterDirection.InputOutput;
                dbParam_numRows.ParameterName = "@record_count";
                dbParam_numRows.Value = 0;
                myCommand.Parameters.Add(dbParam_numRows);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", issuancereservationCriteria.mStartDate != DateTime.MinValue ? (object)issuancereservationCriteria.mStartDate : System.DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", issuancereservationCriteria.mEndDate != DateTime.MinValue ? (object)issuancereservationCriteria.mEndDate : System.DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_reserved", issuancereservationCriteria.mIsReserved);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_available_to_reserve", issuancereservationCriteria.mIsAvailableToReserved);
                myCommand.Connection.Open();
                // ExecuteNonQuery is called only for its effect on the output parameter, and its
                // own row count is discarded; output values are readable once it returns.
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
                // The value is unboxed with a direct (int) cast, so the procedure must set
                // @record_count to a non-null Int32 or the cast throws.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Inserts or updates through a single procedure and returns the id that
        /// Helpers.GetBusinessBaseId reads from the command after execution.
        /// </summary>
        public static int Save(IssuanceReservation myIssuanceReservation)
        {
            // Validation runs before any command is built, so an entity that fails Validate never
            // reaches the database.
            if (myIssuanceReservation.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save a issuancereservation in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            int id = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spIssuanceReservationInsertUpdateSingleItem";
                
                Helpers.CreateParameter(myCommand, DbType.Int32,         "@receiving_detail_id", myIssuanceReservation.mReceivingDetailId);
                Helpers.CreateParameter(myCommand, DbType.Int32,         "@job_order_id"       , myIssuanceReservation.mJobOrderId);
                Helpers.CreateParameter(myCommand, DbType.Int32,         "@quantity"           , myIssuanceReservation.mQuantity);
                Helpers.CreateParameter(myCommand, DbType.String,        "@remarks"            , myIssuanceReservation.mRemarks);
                // A null mReservedBy is replaced by DBNull.Value.ToString(), which is an empty
                // string, so the column receives '' rather than a database null; @remarks is
                // passed as it stands, with no replacement.
                Helpers.CreateParameter(myCommand, DbType.String,        "@reserved_by"        , myIssuanceReservation.mReservedBy ?? System.DBNull.Value.ToString());
                // An unset reservation date (DateTime.MinValue) is sent as a database null rather
                // than as the year-1 date.
                if (myIssuanceReservation.mReservationDate != DateTime.MinValue)
                        Helpers.CreateParameter(myCommand, DbType.DateTime,        "@reservation_date", myIssuanceReservation.mReservationDate);
                else
                        Helpers.CreateParameter(myCommand, DbType.DateTime,        "@reservation_date", System.DBNull.Value);
                
                Helpers.CreateParameter(myCommand, DbType.String,        "@reservation_remarks", myIssuanceReservation.mReservationRemarks ?? System.DBNull.Value.ToString());


                // Helpers.SetSaveParameters runs after the entity fields are attached and before
                // the connection opens, so any parameters it adds are in place when the procedure
                // executes.
                Helpers.SetSaveParameters(myCommand, myIssuanceReservation);
                myCommand.Connection.Open();
                // The try/finally closes the connection whether the procedure throws, reports zero
                // rows or succeeds.
                try
                {
                int rowAffected = myCommand.ExecuteNonQuery();
                // Zero affected rows is taken to mean the row changed after it was read and is
                // raised as a DBConcurrencyException; in that case the id is never read and Save
                // does not return.
                if (rowAffected == 0)
                {
                    throw new System.Data.DBConcurrencyException("Can't update issuancereservation as it has been updated by someone else");
                }
                id = Helpers.GetBusinessBaseId(myCommand);
                }
                finally
                {
                myCommand.Connection.Close();
                }
            }
            return id;
        }


        /// <summary>
        /// Returns true when the delete procedure reports at least one affected row, and false when
        /// it reports zero, for example for an id with no matching row.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spIssuanceReservationDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                myCommand.Connection.Open();
                rowAffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return (rowAffected > 0);
        }

        /// <summary>
        /// Maps the current reader row and is shared by GetItem, GetItemDetail and GetList. No
        /// column is tested with IsDBNull, so a null in any of these columns makes its typed getter
        /// throw, and a missing column name makes GetOrdinal throw.
        /// </summary>
        private static IssuanceReservation FillDataRecord(IDataRecord myDataRecord)
        {
            IssuanceReservation myIssuanceReservation = new IssuanceReservation();
            myIssuanceReservation.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myIssuanceReservation.mReceivingDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_detail_id"));
            myIssuanceReservation.mJobOrderId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("job_order_id"));
            myIssuanceReservation.mQuantity = myDataRecord.GetInt32(myDataRecord.GetOrdinal("quantity"));
            myIssuanceReservation.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myIssuanceReservation.mRsmNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rsm_number"));
            myIssuanceReservation.mRrNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_no"));
            myIssuanceReservation.mReservedBy = myDataRecord.GetString(myDataRecord.GetOrdinal("reserved_by"));
            myIssuanceReservation.mReservationDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("reservation_date"));
            myIssuanceReservation.mReservationRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("reservation_remarks"));
            myIssuanceReservation.mSupplier = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier"));
            myIssuanceReservation.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
            myIssuanceReservation.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("item_name"));
            myIssuanceReservation.mQuantity = myDataRecord.GetInt32(myDataRecord.GetOrdinal("quantity"));
            myIssuanceReservation.mReservedQty = myDataRecord.GetInt32(myDataRecord.GetOrdinal("reserved_qty"));
            myIssuanceReservation.mAvailableQtyReserve = myDataRecord.GetInt32(myDataRecord.GetOrdinal("available_reserved_qty"));
            myIssuanceReservation.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));

            return myIssuanceReservation;
        }

    }
}
