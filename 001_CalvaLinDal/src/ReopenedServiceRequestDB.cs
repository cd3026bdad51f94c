/*
 * Reads and writes reopened service request records through stored procedures, and reads
 * per-status counts through an inline query over a table-valued function. Each method gets a
 * command from AppConfiguration.CreateCommand, adds parameters with Helpers.CreateParameter, opens
 * the connection, executes and closes it. Full rows go through FillDataRecord; count rows go
 * through FillDataRecordOfTransactionCount, which fills only the count fields of the entity. Save
 * treats zero affected rows as a concurrency conflict before reading back the id.
 */
using CalvaLin.BusinessEntities;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;

namespace CalvaLin.Dal
{
    public class ReopenedServiceRequestDB
    {
        /// <summary>
        /// Runs the single-item procedure and maps only the first row; returns null when no row
        /// matches the id.
        /// </summary>
        public static ReopenedServiceRequest GetItem(int reopenedservicerequestId)
        {
            ReopenedServiceRequest item = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReopenedServiceRequestSelectSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", reopenedservicerequestId);

                cmd.Connection.Open();
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        item = FillDataRecord(dr);
                    }
                    dr.Close();
                }
                cmd.Connection.Close();
            }
            return item;
        }

        /// <summary>
        /// Returns every row the search procedure yields, mapped through FillDataRecord; the result
        /// is never null, only empty when nothing matches.
        /// </summary>
        public static ReopenedServiceRequestCollection GetList(ReopenedServiceRequestCriteria reopenedservicerequestCriteria)
        {
            ReopenedServiceRequestCollection reopenedservicerequestCollection = new ReopenedServiceRequestCollection();

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReopenedServiceRequestSearchList";

                // An unset date (DateTime.MinValue) is left out of the parameter list entirely, so
                // the procedure applies whatever default it declares for that parameter; a
                // criteria with no dates sends no parameters at all.
                if (reopenedservicerequestCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", reopenedservicerequestCriteria.mStartDate);
                if (reopenedservicerequestCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", reopenedservicerequestCriteria.mEndDate);

                cmd.Connection.Open();
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    // With no rows the collection created at the top is returned empty; otherwise
                    // a new empty collection replaces it before filling.
                    if (dr.HasRows)
                    {
                        reopenedservicerequestCollection = new ReopenedServiceRequestCollection();
                        while (dr.Read())
                        {
                            reopenedservicerequestCollection.Add(FillDataRecord(dr));
                        }
                        dr.Close();
                    }
                }
                cmd.Connection.Close();
            }
            return reopenedservicerequestCollection;
        }

        /// <summary>
        /// Calls the same search procedure as GetList with the same optional date parameters, so
        /// the count follows the same filter.
        /// </summary>
        public static int SelectCountForGetList(ReopenedServiceRequestCriteria reopenedservicerequestCriteria)
        {
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReopenedServiceRequestSearchList";

                // @record_count is InputOutput and seeded with 0; the procedure is expected to
                // write the total into it, and it is read after execution.
                DbParameter output = cmd.CreateParameter();
                output.DbType = DbType.Int32;
                output.Direction = ParameterDirection.InputOutput;
                output.ParameterName = "@record_count";
                output.Value = 0;
                cmd.Parameters.Add(output);

                if (reopenedservicerequestCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", reopenedservicerequestCriteria.mStartDate);
                if (reopenedservicerequestCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", reopenedservicerequestCriteria.mEndDate);

                cmd.Connection.Open();
                // Only the output parameter is used, so any rows the procedure returns are not
                // read.
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
                return (int)cmd.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Returns one collection entry per row of the transaction count function, each holding
        /// only the status counts filled by FillDataRecordOfTransactionCount.
        /// </summary>
        public static ReopenedServiceRequestCollection GetTransactionCount(ReopenedServiceRequestCriteria scCriteria)
        {
            ReopenedServiceRequestCollection scCollection = new ReopenedServiceRequestCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                // The function takes both dates as arguments, so both parameters are always added
                // here, unlike the search methods, which may omit them.
                cmd.CommandText = @"SELECT * FROM syBa_fnGetListReopenedServiceRequestTransactionCount(@start_date, @end_date)";

                // An unset date is sent as DBNull, so the function receives NULL for that bound.
                // The cast to object lets the two branches of the conditional share a type.
                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", scCriteria.mStartDate != DateTime.MinValue ? (object)scCriteria.mStartDate : DBNull.Value);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", scCriteria.mEndDate != DateTime.MinValue ? (object)scCriteria.mEndDate : DBNull.Value);

                cmd.Connection.Open();
                using (DbDataReader dr = cmd.ExecuteReader())
		        {
			        if (dr.HasRows) 
			        {
				        scCollection = new ReopenedServiceRequestCollection();
				        while(dr.Read())
				        {
					        scCollection.Add(FillDataRecordOfTransactionCount(dr));
				        }
				        dr.Close();
			        }
		        }
                cmd.Connection.Close();
            }
            return scCollection;
        }

        /// <summary>
        /// Inserts or updates one record through a single procedure and returns the id read back by
        /// Helpers.GetBusinessBaseId.
        /// </summary>
        public static int Save(ReopenedServiceRequest myReopenedServiceRequest)
        {
            int _reopenedservicerequestId = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReopenedServiceRequestInsertUpdateSingleItem";

                // Date, start date and finish date are sent as they stand, with no
                // DateTime.MinValue check, so they must hold values the datetime column accepts.
                Helpers.CreateParameter(cmd, DbType.DateTime, "@date", myReopenedServiceRequest.mDate);
                Helpers.CreateParameter(cmd, DbType.Int32, "@service_completion_id", myReopenedServiceRequest.mServiceCompletionId);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@date_started", myReopenedServiceRequest.mDateStarted);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@date_finished", myReopenedServiceRequest.mDateFinished);
                Helpers.CreateParameter(cmd, DbType.Int32, "@prepared_by_id", myReopenedServiceRequest.mPreparedById);
                Helpers.CreateParameter(cmd, DbType.Int32, "@noted_by_id", myReopenedServiceRequest.mNotedById);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@post", myReopenedServiceRequest.mPost);
                // DBNull.Value.ToString() is an empty string, so a null cancelled-by or
                // cancelled-remarks value is stored as an empty string, not SQL NULL.
                Helpers.CreateParameter(cmd, DbType.String, "@cancelled_by", myReopenedServiceRequest.mCancelledBy ?? DBNull.Value.ToString());
                // A cancelled date left at DateTime.MinValue is sent as DBNull so an uncancelled
                // request stores NULL.
                if (myReopenedServiceRequest.mCancelledDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@cancelled_date", myReopenedServiceRequest.mCancelledDate); else Helpers.CreateParameter(cmd, DbType.DateTime, "@cancelled_date", DBNull.Value);
                Helpers.CreateParameter(cmd, DbType.String, "@cancelled_remarks", myReopenedServiceRequest.mCancelledRemarks ?? DBNull.Value.ToString());
                Helpers.CreateParameter(cmd, DbType.String, "@remarks", myReopenedServiceRequest.mRemarks);
                Helpers.CreateParameter(cmd, DbType.String, "@problem_description", myReopenedServiceRequest.mProblemDescription);
                Helpers.CreateParameter(cmd, DbType.String, "@job_completion_details", myReopenedServiceRequest.mJobCompletionDetails);
                // Helpers.SetSaveParameters adds the remaining save parameters after the
                // entity-specific ones.
                Helpers.SetSaveParameters(cmd, myReopenedServiceRequest);

                cmd.Connection.Open();
                int ret = cmd.ExecuteNonQuery();
                // Zero affected rows is read as a concurrency conflict; the connection is closed
                // before DBConcurrencyException is thrown and no id is returned.
                if (ret == 0)
                {
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update reopenedservicerequest as it has been updated by someone else");
                }
                _reopenedservicerequestId = Helpers.GetBusinessBaseId(cmd);
                cmd.Connection.Close();
            }
            return _reopenedservicerequestId;
        }

        /// <summary>
        /// Returns true when the delete procedure reports at least one affected row.
        /// </summary>
        public static Boolean Delete(int id)
        {
            int ret = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReopenedServiceRequestDeleteSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

                cmd.Connection.Open();
                ret = cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }
            return ret > 0;
        }

        /// <summary>
        /// Maps one result row by column name. Only the three cancelled_* columns are checked for
        /// DBNull; every other column, including the joined name and number columns, is read with
        /// typed getters that throw on NULL.
        /// </summary>
        private static ReopenedServiceRequest FillDataRecord(IDataRecord myDataRecord)
        {
            ReopenedServiceRequest myReopenedServiceRequest = new ReopenedServiceRequest();

            myReopenedServiceRequest.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myReopenedServiceRequest.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myReopenedServiceRequest.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myReopenedServiceRequest.mServiceCompletionId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("service_completion_id"));
            myReopenedServiceRequest.mDateStarted = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_started"));
            myReopenedServiceRequest.mDateFinished = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_finished"));
            myReopenedServiceRequest.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            myReopenedServiceRequest.mNotedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("noted_by_id"));
            myReopenedServiceRequest.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myReopenedServiceRequest.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            // When these columns are NULL the entity fields keep their defaults, which is the
            // state Save later turns back into empty strings or DBNull.
            if (myDataRecord["cancelled_by"] != DBNull.Value) myReopenedServiceRequest.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if (myDataRecord["cancelled_date"] != DBNull.Value) myReopenedServiceRequest.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != DBNull.Value) myReopenedServiceRequest.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));
            myReopenedServiceRequest.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myReopenedServiceRequest.mProblemDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("problem_description"));
            myReopenedServiceRequest.mJobCompletionDetails = myDataRecord.GetString(myDataRecord.GetOrdinal("job_completion_details"));
            myReopenedServiceRequest.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            myReopenedServiceRequest.mNotedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("noted_by_name"));
            myReopenedServiceRequest.mSupplierByName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_by_name"));
            myReopenedServiceRequest.mPurchaseOrderNo = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_order_no"));
            myReopenedServiceRequest.mServiceCompletionNo = myDataRecord.GetString(myDataRecord.GetOrdinal("service_completion_no"));
            return myReopenedServiceRequest;
        }

        /// <summary>
        /// Builds an entity that carries only the four count columns returned by the transaction
        /// count function; its other fields keep their defaults.
        /// </summary>
        private static ReopenedServiceRequest FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            ReopenedServiceRequest myReopenedServiceRequest = new ReopenedServiceRequest();

            myReopenedServiceRequest.mForNotation = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForNotation"));
            // The function's Closed column is stored in mApproved.
            myReopenedServiceRequest.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Closed"));
            myReopenedServiceRequest.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            myReopenedServiceRequest.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));

            return myReopenedServiceRequest;
        }
    }
}
