/*
 * Reads and writes purchase request rows through stored procedures, table-valued functions and one
 * plain UPDATE, and maps each result row into a PurchaseRequest entity. Every public method
 * follows the same pattern: it gets a command from AppConfiguration.CreateCommand, sets its text
 * and parameters, opens the command's connection, executes, closes it, and lets the using block
 * dispose the command. Read methods stream a DbDataReader row by row into one of three private
 * mappers. Each mapper fills a different subset of PurchaseRequest fields, so callers only see the
 * fields their query populated. Save validates the entity first, then sends every column and reads
 * back the record id. No state is kept between calls, because every method is static.
 */
#region References

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

#endregion

namespace CalvaLin.Dal
{
    /// <summary>
    /// The class has no fields, and every method opens and closes its own connection, so calls are
    /// independent of one another.
    /// </summary>
    public class PurchaseRequestDB
    {
        /// <summary>
        /// Runs the signatories procedure with no parameters and maps each row with
        /// FillDataRecordSignatories, so each entity carries only the id and the three signature
        /// images. An empty result set returns the collection created at the start, never null.
        /// </summary>
        public static PurchaseRequestCollection GetListPurchaseRequestSignatories()
        {
            PurchaseRequestCollection purchaseRequestCollection = new PurchaseRequestCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseRequestSearchListSignatories";
                // The connection is opened explicitly before ExecuteReader and closed only after
                // the reader's using block has ended.
                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        // A fresh collection is created only when rows exist. With no rows, the
                        // first empty collection is what gets returned.
                        purchaseRequestCollection = new PurchaseRequestCollection();

                        while (myDataReader.Read())
                        {
                            purchaseRequestCollection.Add(FillDataRecordSignatories(myDataReader));
                        }

                        // This Close runs only inside the HasRows branch. When there are no rows,
                        // the using block alone releases the reader.
                        myDataReader.Close();
                    }
                }

                myCommand.Connection.Close();
            }

            return purchaseRequestCollection;
        }

        /// <summary>
        /// Loads one purchase request by id through the select-single procedure. Only the first row
        /// is read and mapped with FillDataRecord. If the procedure returns no row, the method
        /// returns null, so callers must check before using the result.
        /// </summary>
        public static PurchaseRequest GetItem(int purchaseRequestId)
        {
            PurchaseRequest myPurchaseRequest = null;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseRequestSelectSingleItem";
                // An id that matches nothing is not an error here; it simply leaves the result
                // null.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", purchaseRequestId);
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myPurchaseRequest = FillDataRecord(myDataReader);
                    }

                    myDataReader.Close();
                }

                myCommand.Connection.Close();
            }
            return myPurchaseRequest;
        }

        /// <summary>
        /// Runs the search procedure with optional date bounds, flags and the user id, and maps
        /// every row fully with FillDataRecord. When nothing matches, it returns an empty
        /// collection, not null.
        /// </summary>
        public static PurchaseRequestCollection GetList(PurchaseRequestCriteria purchaseRequestCriteria)
        {
            PurchaseRequestCollection purchaseRequestCollection = new PurchaseRequestCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseRequestSearchList";

                // A date equal to DateTime.MinValue means no bound, so the parameter is left off
                // entirely and the procedure must supply its own default. For example, criteria
                // with only mStartDatePrepared set add @start_date and skip the other three date
                // parameters.
                if (purchaseRequestCriteria.mStartDatePrepared != DateTime.MinValue)
                {
                    Helpers.CreateParameter(myCommand, DbType.DateTime,
                        "@start_date", purchaseRequestCriteria.mStartDatePrepared);
                }

                if (purchaseRequestCriteria.mEndDatePrepared != DateTime.MinValue)
                {
                    Helpers.CreateParameter(myCommand, DbType.DateTime,
                        "@end_date", purchaseRequestCriteria.mEndDatePrepared);
                }

                if (purchaseRequestCriteria.mStartDateNeeded != DateTime.MinValue)
                {
                    Helpers.CreateParameter(myCommand, DbType.DateTime,
                        "@start_date_needed", purchaseRequestCriteria.mStartDateNeeded);
                }

                if (purchaseRequestCriteria.mEndDateNeeded != DateTime.MinValue)
                {
                    Helpers.CreateParameter(myCommand, DbType.DateTime,
                        "@end_date_needed", purchaseRequestCriteria.mEndDateNeeded);
                }

                // Unlike the dates, the two Boolean flags and the user id are sent on every call,
                // with false and 0 passed as real values.
                Helpers.CreateParameter(myCommand, DbType.Boolean,
                    "@for_po", purchaseRequestCriteria.mForPo);

                Helpers.CreateParameter(myCommand, DbType.Boolean,
                    "@for_canvass", purchaseRequestCriteria.mForCanvass);
                
                Helpers.CreateParameter(myCommand, DbType.Int32, "@current_user", purchaseRequestCriteria.mUserId);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        purchaseRequestCollection = new PurchaseRequestCollection();

                        while (myDataReader.Read())
                        {
                            purchaseRequestCollection.Add(FillDataRecord(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return purchaseRequestCollection;
        }

        public static int SelectCountForGetList(PurchaseRequestCriteria purchaseRequestCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseRequestSearchList";
                // Built by hand so its Direction can be set to InputOutput. The seed value 0 is
                // what the procedure sees on input.
                DbParameter returnParameter = myCommand.CreateParameter();
                returnParameter.DbType = DbType.Int32;
                returnParameter.Direction = ParameterDirection.InputOutput;
                returnParameter.ParameterName = "@record_count";
                returnParameter.Value = 0;
                myCommand.Parameters.Add(returnParameter);

                // Same rule as in GetList: a bound equal to DateTime.MinValue is omitted rather
                // than sent.
                if (purchaseRequestCriteria.mStartDatePrepared != DateTime.MinValue)
                {
                    Helpers.CreateParameter(myCommand, DbType.DateTime,
                        "@start_date", purchaseRequestCriteria.mStartDatePrepared);
                }

                if (purchaseRequestCriteria.mEndDatePrepared != DateTime.MinValue)
                {
                    Helpers.CreateParameter(myCommand, DbType.DateTime,
                        "@end_date", purchaseRequestCriteria.mEndDatePrepared);
                }

                if (purchaseRequestCriteria.mStartDateNeeded != DateTime.MinValue)
                {
                    Helpers.CreateParameter(myCommand, DbType.DateTime,
                        "@start_date_needed", purchaseRequestCriteria.mStartDateNeeded);
                }

                if (purchaseRequestCriteria.mEndDateNeeded != DateTime.MinValue)
                {
                    Helpers.CreateParameter(myCommand, DbType.DateTime,
                        "@end_date_needed", purchaseRequestCriteria.mEndDateNeeded);
                }

                Helpers.CreateParameter(myCommand, DbType.Boolean,
                    "@for_po", purchaseRequestCriteria.mForPo);

                Helpers.CreateParameter(myCommand, DbType.Boolean,
                    "@for_canvass", purchaseRequestCriteria.mForCanvass);

                myCommand.Connection.Open();
                // Any rows the procedure selects are discarded; only the output parameter value is
                // used.
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
                // Output parameter values are filled in when ExecuteNonQuery completes, so reading
                // them after Close still sees the count. The cast requires an integer. If the
                // procedure leaves DBNull there, the cast throws InvalidCastException.
                return (int) myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Inserts or updates one purchase request through a single procedure and returns the id
        /// obtained from Helpers.GetBusinessBaseId. Validation runs first, so an invalid entity
        /// throws InvalidSaveOperationException before any connection is opened.
        /// </summary>
        public static int Save(PurchaseRequest myPurchaseRequest)
        {
            if (!myPurchaseRequest.Validate())
            {
                throw new InvalidSaveOperationException(
                    "Can't save a purchaseRequest in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int businessBaseId = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseRequestInsertUpdateSingleItem";

                Helpers.CreateParameter(myCommand, DbType.String,
                    "@canvass_id", myPurchaseRequest.mCanvassId);
                // The two request dates are bound as DbType.Date, so only the date part of @date
                // and @date_required is carried to the procedure.
                Helpers.CreateParameter(myCommand, DbType.Date,
                    "@date", myPurchaseRequest.mDate);
                Helpers.CreateParameter(myCommand, DbType.Date,
                    "@date_required", myPurchaseRequest.mDateRequired);
                Helpers.CreateParameter(myCommand, DbType.Int32,
                    "@requested_by_id", myPurchaseRequest.mRequestedById);
                Helpers.CreateParameter(myCommand, DbType.Int32,
                    "@prepared_by_id", myPurchaseRequest.mPreparedById);
                Helpers.CreateParameter(myCommand, DbType.Int32,
                    "@checked_by_id", myPurchaseRequest.mCheckedById);
                Helpers.CreateParameter(myCommand, DbType.Int32,
                    "@approved_by_id", myPurchaseRequest.mApprovedById);
                Helpers.CreateParameter(myCommand, DbType.Int32,
                    "@received_by_id", myPurchaseRequest.mReceivedById);
                Helpers.CreateParameter(myCommand, DbType.Int32,
                    "@department_by_id", myPurchaseRequest.mDepartmentById);
                Helpers.CreateParameter(myCommand, DbType.Int32,
                    "@division_by_id", myPurchaseRequest.mDivisionById);
                Helpers.CreateParameter(myCommand, DbType.Int32,
                    "@section_by_id", myPurchaseRequest.mSectionById);
                Helpers.CreateParameter(myCommand, DbType.String,
                    "@purpose", myPurchaseRequest.mPurpose);
                Helpers.CreateParameter(myCommand, DbType.Boolean,
                    "@post", myPurchaseRequest.mPost);
                Helpers.CreateParameter(myCommand, DbType.Int32,
                    "@rsm_ref_id", myPurchaseRequest.mRsmRefId);
                // A null mCancelledBy is replaced with DBNull.Value.ToString(), so a string rather
                // than a database null is bound for @cancelled_by.
                Helpers.CreateParameter(myCommand, DbType.String,
                    "@cancelled_by", myPurchaseRequest.mCancelledBy ?? DBNull.Value.ToString());


			//note for datetime, you need to handle null values.

                if (myPurchaseRequest.mCancelledDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime,
                        "@cancelled_date", myPurchaseRequest.mCancelledDate);
                else
                    Helpers.CreateParameter(myCommand, DbType.DateTime,
                        "@cancelled_date", DBNull.Value);

                // Cancelled remarks follow the same null rule as @cancelled_by, so a string is
                // always bound. The cancelled date above works differently: DateTime.MinValue is
                // sent as DBNull.Value, which stores a real database null for that column.
                Helpers.CreateParameter(myCommand, DbType.String,
                    "@cancelled_remarks", myPurchaseRequest.mCancelledRemarks ?? DBNull.Value.ToString());


                // Supplier, payment terms, browse source and the RSM/PSM number are passed to
                // Helpers.CreateParameter without any null substitution.
                Helpers.CreateParameter(myCommand, DbType.Int32,
                    "@supplier_id", myPurchaseRequest.mSupplierId);
                Helpers.CreateParameter(myCommand, DbType.String,
                    "@payment_terms", myPurchaseRequest.mPaymentTerms);
                Helpers.CreateParameter(myCommand, DbType.String,
                    "@browse_btn_from", myPurchaseRequest.mBrowseBtnFrom);
                Helpers.CreateParameter(myCommand, DbType.String,
                    "@rsm_psm_no", myPurchaseRequest.mRsmNumber);

                // Helpers.SetSaveParameters receives the fully built command and the entity. It
                // runs before the connection opens, so whatever it adds is present when the
                // procedure executes.
                Helpers.SetSaveParameters(myCommand, myPurchaseRequest);

                myCommand.Connection.Open();
                // Zero affected rows is treated as a concurrency conflict. The connection is
                // closed and DBConcurrencyException is thrown, so no id is read and the caller
                // gets no return value.
                int numberOfRecordsAffected = myCommand.ExecuteNonQuery();

                if (numberOfRecordsAffected == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException(
                        "Can't update purchaseRequest as it has been updated by someone else");
                }

                // Get the auto generated id when a new record is added
                businessBaseId = Helpers.GetBusinessBaseId(myCommand);
                myCommand.Connection.Close();
            }

            return businessBaseId;
        }

        /// <summary>
        /// Marks one request as reprinted with a parameterised UPDATE that sets is_reprinted to 1.
        /// Returns true when at least one row matched the id and false for an unknown id. Repeating
        /// the call on the same id still returns true, because the row still matches.
        /// </summary>
        public static bool PrintUpdate(int id)
        {
            int rowsAffected = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "UPDATE syBa_PurchaseRequest SET is_reprinted = 1 WHERE id = @id";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                myCommand.Connection.Open();
                rowsAffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }

            return rowsAffected > 0;
        }

        /// <summary>
        /// Fetches status counts from the table-valued function and returns them as PurchaseRequest
        /// entities. These entities hold only the six count fields: for checking, for approval,
        /// approved, cancelled, ordered and total.
        /// </summary>
        public static PurchaseRequestCollection GetTransactionCount(PurchaseRequestCriteria purchaseRequestCriteria)
        {
            PurchaseRequestCollection purchaseRequestCollection = new PurchaseRequestCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText =
                    "SELECT * FROM syBa_fnGetListPurchaseRequestTransactionCount" +
                    "(@start_date, @end_date, @start_date_needed, @end_date_needed)";

                // Unlike GetList, all four date parameters are always bound, because the query
                // text names every argument. A null criteria date becomes DBNull.Value, which the
                // function receives as SQL NULL.
                Helpers.CreateParameter(myCommand, DbType.DateTime,
                    "@start_date", purchaseRequestCriteria.mStartDatePrepared ?? (object) DBNull.Value);

                Helpers.CreateParameter(myCommand, DbType.DateTime,
                    "@end_date", purchaseRequestCriteria.mEndDatePrepared ?? (object) DBNull.Value);

                Helpers.CreateParameter(myCommand, DbType.DateTime,
                    "@start_date_needed", purchaseRequestCriteria.mStartDateNeeded ?? (object) DBNull.Value);

                Helpers.CreateParameter(myCommand, DbType.DateTime,
                    "@end_date_needed", purchaseRequestCriteria.mEndDateNeeded ?? (object) DBNull.Value);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        // As in the other list methods, the collection is only recreated when rows
                        // exist, so an empty result still returns an empty collection.
                        purchaseRequestCollection = new PurchaseRequestCollection();

                        while (myDataReader.Read())
                        {
                            purchaseRequestCollection.Add(FillDataRecordOfTransactionCount(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return purchaseRequestCollection;
        }

        /// <summary>
        /// Deletes one request by id through the delete procedure. Returns true when the
        /// affected-row count reported by ExecuteNonQuery is above zero.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowsAffected = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseRequestDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();
                rowsAffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }

            return rowsAffected > 0;
        }

        /// <summary>
        /// Returns the ids listed by the processed-in-PO function, one per row, in reader order. No
        /// rows give an empty list, and duplicates are kept as returned.
        /// </summary>
        public static List<int> GetProcessedInPOIds()
        {
            List<int> result = new List<int>();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText =
                    "SELECT processed_in_po FROM dbo.syBa_fnGetProcessedInPOIds_PurchaseRequest()";

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    while (myDataReader.Read())
                    {
                        // The direct int cast requires a non-null integer column. A DBNull value
                        // would throw InvalidCastException and stop the whole read.
                        int id = (int) myDataReader["processed_in_po"];
                        result.Add(id);
                    }
                }

                myCommand.Connection.Close();
            }

            return result;
        }

        /// <summary>
        /// Works the same way as GetProcessedInPOIds, but reads the processed_in_canvass column
        /// from the canvass function.
        /// </summary>
        public static List<int> GetProcessedInCanvassIds()
        {
            List<int> result = new List<int>();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText =
                    "SELECT processed_in_canvass FROM dbo.syBa_fnGetProcessedInCanvassIds_PurchaseRequest()";

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    while (myDataReader.Read())
                    {
                        // Same cast rule as the PO variant: every processed_in_canvass value must
                        // be a non-null integer.
                        int id = (int) myDataReader["processed_in_canvass"];
                        result.Add(id);
                    }
                }

                myCommand.Connection.Close();
            }

            return result;
        }

        #region Private Methods

        /// <summary>
        /// Maps one full search or single-item row to a PurchaseRequest. Every column is looked up
        /// by name with GetOrdinal, so the result set may list them in any order but must contain
        /// all of them. A missing column throws IndexOutOfRangeException.
        /// </summary>
        private static PurchaseRequest FillDataRecord(IDataRecord myDataRecord)
        {
            PurchaseRequest myPurchaseRequest = new PurchaseRequest();
            // Only the three cancelled columns are null-checked. GetInt32, GetString, GetDateTime
            // and GetBoolean throw on a database null, so the query must return values for every
            // other column.
            myPurchaseRequest.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myPurchaseRequest.mCanvassId = myDataRecord.GetString(myDataRecord.GetOrdinal("canvass_id"));
            myPurchaseRequest.mDateRequired = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_required"));
            myPurchaseRequest.mCanvassNo = myDataRecord.GetString(myDataRecord.GetOrdinal("canvass_no"));
            myPurchaseRequest.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myPurchaseRequest.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myPurchaseRequest.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            myPurchaseRequest.mRequestedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("requested_by_id"));
            myPurchaseRequest.mDepartmentById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("department_by_id"));
            myPurchaseRequest.mDivisionById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("division_by_id"));
            myPurchaseRequest.mSectionById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("section_by_id"));
            myPurchaseRequest.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
            myPurchaseRequest.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            myPurchaseRequest.mReceivedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("received_by_id"));
            myPurchaseRequest.mPurpose = myDataRecord.GetString(myDataRecord.GetOrdinal("purpose"));
            myPurchaseRequest.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myPurchaseRequest.mRsmRefId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("rsm_ref_id"));
            // A null cancellation column is skipped, so the field keeps whatever value
            // PurchaseRequest starts with. The indexer does the null test, and GetOrdinal with the
            // typed getter does the read.
            if (myDataRecord["cancelled_by"] != DBNull.Value)
                myPurchaseRequest.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if (myDataRecord["cancelled_date"] != DBNull.Value)
                myPurchaseRequest.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != DBNull.Value)
                myPurchaseRequest.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));
            myPurchaseRequest.mIsReprinted = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_reprinted"));
            myPurchaseRequest.mDepartmentByName = myDataRecord.GetString(myDataRecord.GetOrdinal("department_by_name"));
            myPurchaseRequest.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            myPurchaseRequest.mPaymentTerms = myDataRecord.GetString(myDataRecord.GetOrdinal("payment_terms"));
            myPurchaseRequest.mPurchaseOrderNo = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_order_no"));
            myPurchaseRequest.mRsmNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rsm_psm_no"));
            myPurchaseRequest.mBrowseBtnFrom = myDataRecord.GetString(myDataRecord.GetOrdinal("browse_btn_from"));
            myPurchaseRequest.mRequestedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("requested_by_name"));
            myPurchaseRequest.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            myPurchaseRequest.mCheckedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));
            myPurchaseRequest.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
            myPurchaseRequest.PreparedByDesignation = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_designation"));
            myPurchaseRequest.CheckedByDesignation = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_designation"));
            myPurchaseRequest.ApprovedByDesignation = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_designation"));

            return myPurchaseRequest;
        }

        /// <summary>
        /// Maps one row of the transaction-count function. All other PurchaseRequest fields stay at
        /// their defaults, so these entities are only meaningful for the counts. GetInt32 requires
        /// each count column to be a 32-bit integer.
        /// </summary>
        private static PurchaseRequest FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            PurchaseRequest myPurchaseRequest = new PurchaseRequest();
            myPurchaseRequest.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForChecking"));
            myPurchaseRequest.mForApproval = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForApproval"));
            myPurchaseRequest.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Approved"));
            myPurchaseRequest.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            myPurchaseRequest.mOrdered = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Ordered"));
            myPurchaseRequest.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));

            return myPurchaseRequest;
        }

        /// <summary>
        /// Maps a signatories row: the id plus up to three signature images, read as raw byte
        /// arrays through GetValue and a cast. A null image column leaves that field unset, so
        /// callers must handle a missing signature for any role.
        /// </summary>
        private static PurchaseRequest FillDataRecordSignatories(IDataRecord myDataRecord)
        {
            PurchaseRequest myPurchaseRequest = new PurchaseRequest();
            myPurchaseRequest.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            //note for dataset, you need to handle null values.
            if (myDataRecord["prepared_by_signature"] != DBNull.Value)
                myPurchaseRequest.mPreparedBySignature = (byte[]) myDataRecord.GetValue(myDataRecord.GetOrdinal("prepared_by_signature"));
            // Each signature column is checked on its own, so a row with one signed role and two
            // unsigned roles still maps without error.
            if (myDataRecord["approved_by_signature"] != DBNull.Value)
                myPurchaseRequest.mApprovedBySignature = (byte[]) myDataRecord.GetValue(myDataRecord.GetOrdinal("approved_by_signature"));
            if (myDataRecord["checked_by_signature"] != DBNull.Value)
                myPurchaseRequest.mCheckedBySignature = (byte[]) myDataRecord.GetValue(myDataRecord.GetOrdinal("checked_by_signature"));
         
            return myPurchaseRequest;
        }

        #endregion
    }
}
