/*
 * Provides static database access for Canvass records: single and list reads, a signatory read,
 * counts, dashboard tallies, save, delete, a reprint flag and lists of processed ids. Every method
 * builds a fresh command from AppConfiguration.CreateCommand, binds values through Helpers, opens
 * that command's connection, executes, and closes it again, so no state carries over between
 * calls. Result rows go through one of three private mappers, each expecting a different column
 * set: full records, per-status counts, or signature images. Save runs the entity's own Validate
 * first and refuses to touch the database when it fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class CanvassDB
    {
        /// <summary>
        /// Returns the Canvass for the id, or null when the procedure yields no row.
        /// </summary>
        public static Canvass GetItem(int canvassId)
        {
            Canvass myCanvass = null;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCanvassSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", canvassId);
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myCanvass = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }
            return myCanvass;
        }
        
        /// <summary>
        /// Searches with optional date ranges, two flags and the current user id. It returns an
        /// empty collection, not null, when nothing matches.
        /// </summary>
        public static CanvassCollection GetList(CanvassCriteria canvassCriteria)
        {
            CanvassCollection myCanvassCollection = new CanvassCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCanvassSearchList";
                // The cast to object lets a null nullable date fall back to DBNull.Value. For
                // example, with no prepare-date start set, @start_date_prepared goes to the
                // procedure as SQL NULL.
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date_prepared", canvassCriteria.mStartDatePrepared ?? (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date_prepared", canvassCriteria.mEndDatePrepared ?? (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date_needed", canvassCriteria.mStartDateNeeded ?? (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date_needed", canvassCriteria.mEndDateNeeded ?? (object)DBNull.Value);
                // The two flags are always sent as booleans; only the four dates can be NULL.
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@for_pr", canvassCriteria.mForPr);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@for_po", canvassCriteria.mForPo);
                // @current_user is bound only here. SelectCountForGetList sends the six date and
                // flag filters without it.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@current_user", canvassCriteria.mUserId);
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    // Rows are mapped only when the reader reports any, so an empty result keeps
                    // the collection created at the top.
                    if (myDataReader.HasRows)
                    {
                        myCanvassCollection = new CanvassCollection();
                        while (myDataReader.Read())
                        {
                            myCanvassCollection.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return myCanvassCollection;
        }

        /// <summary>
        /// Reads only ids and signature images, mapped by FillDataRecordSignatories. Every other
        /// Canvass field stays at its default.
        /// </summary>
        public static CanvassCollection GetListCanvassSignatories()
        {
            CanvassCollection myCanvassCollection = new CanvassCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCanvassSearchListSignatories";
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myCanvassCollection = new CanvassCollection();
                        while (myDataReader.Read())
                        {
                            myCanvassCollection.Add(FillDataRecordSignatories(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return myCanvassCollection;
        }

        public static int SelectCountForGetList(CanvassCriteria canvassCriteria)
        {
            int count;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCanvassSearchList";

                // The count parameter is added before the filters. Parameters are bound by name,
                // so this order has no effect on the procedure.
                DbParameter param = myCommand.CreateParameter();
                param.DbType = DbType.Int32;
                param.Direction = ParameterDirection.InputOutput;
                param.ParameterName = "@record_count";
                param.Value = 0;
                myCommand.Parameters.Add(param);

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date_prepared", canvassCriteria.mStartDatePrepared ?? (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date_prepared", canvassCriteria.mEndDatePrepared ?? (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date_needed", canvassCriteria.mStartDateNeeded ?? (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date_needed", canvassCriteria.mEndDateNeeded ?? (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@for_pr", canvassCriteria.mForPr);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@for_po", canvassCriteria.mForPo);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
                // Output parameters are available once ExecuteNonQuery has finished, so reading
                // after Close is valid.
                count = (int)myCommand.Parameters["@record_count"].Value;
            }
            return count;
        }

        /// <summary>
        /// Uses a parameterized text UPDATE rather than a procedure to set is_reprinted to 1. It
        /// returns false when no row has that id.
        /// </summary>
        public static bool PrintUpdate(int id)
        {
            int rowsAffected = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "UPDATE syBa_Canvass SET is_reprinted = 1 WHERE id = @id";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                myCommand.Connection.Open();
                rowsAffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return rowsAffected > 0;
        }

        /// <summary>
        /// Validate must pass before any command is built; otherwise InvalidSaveOperationException
        /// is thrown and the database is not contacted. On success, it returns the id read back
        /// through Helpers.GetBusinessBaseId.
        /// </summary>
        public static int Save(Canvass myCanvass)
        {
            //validate the canvass instance
            if (!myCanvass.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a canvass in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            int canvassId = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCanvassInsertUpdateSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@rsm_ref_id", myCanvass.mCanvassFromRSMId);
                Helpers.CreateParameter(myCommand, DbType.String, "@rsm_number", myCanvass.mRSMNumber);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@date_prepared", myCanvass.mDatePrepared);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@date_needed", myCanvass.mDateNeeded);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@department_id", myCanvass.mDepartmentId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@warehouse_by_id", myCanvass.mWarehouseId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@requested_by_id", myCanvass.mRequestedById);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@prepared_by_id", myCanvass.mPreparedById);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@approved_by_id", myCanvass.mApprovedById);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@checked_by_id", myCanvass.mCheckedById);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myCanvass.mPost);
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_by", myCanvass.mCancelledBy ?? DBNull.Value.ToString());
                // DateTime.MinValue stands for an unset cancellation date and is stored as NULL.
                // The disapproval date below follows the same rule.
                if (myCanvass.mCancelledDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", myCanvass.mCancelledDate);
                else
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_remarks", myCanvass.mCancelledRemarks ?? DBNull.Value.ToString());
                Helpers.CreateParameter(myCommand, DbType.String, "@status", myCanvass.mStatus);
                Helpers.CreateParameter(myCommand, DbType.String, "@payment_terms", myCanvass.mPaymentTerms);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@purchase_request_id", myCanvass.mPurchaseRequestId);
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myCanvass.mRemarks);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@disapproved_by_id", myCanvass.mDisapprovedById);
                if (myCanvass.mDisapprovedDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@disapproved_date", myCanvass.mDisapprovedDate);
                else
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@disapproved_date", DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.String, "@browse_btn_from", myCanvass.mBrowseBtnFrom);

                // Helpers.SetSaveParameters receives the command after all Canvass-specific
                // parameters are bound.
                Helpers.SetSaveParameters(myCommand, myCanvass);

                myCommand.Connection.Open();
                int rowsAffected = myCommand.ExecuteNonQuery();
                // Zero affected rows is reported as a concurrency conflict instead of returning an
                // id.
                if (rowsAffected == 0)
                {
                    // The connection is closed by hand before throwing, because no finally block
                    // wraps this execution.
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update canvass as it has been updated by someone else");
                }
                // Read only after a successful execute, since the id comes from the finished
                // command.
                canvassId = Helpers.GetBusinessBaseId(myCommand);
                myCommand.Connection.Close();
            }
            return canvassId;
        }

        /// <summary>
        /// Returns per-status tallies for the dashboard. Each row becomes a Canvass that carries
        /// only count fields, filled by FillDataRecordOfTransactionCount.
        /// </summary>
        public static CanvassCollection GetTransactionCount(CanvassCriteria myCanvassCriteria)
        {
            CanvassCollection myCanvassDashboardCounts = new CanvassCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                // Queries a table-valued function with inline text, so its four arguments must be
                // passed in this positional order.
                myCommand.CommandText = "SELECT * FROM syBa_fnGetListCanvassTransactionCount(@start_date, @end_date, @start_date_needed, @end_date_needed)";
                
                // The prepared-date criteria are bound as @start_date and @end_date, the names the
                // SQL text uses, not the @start_date_prepared names used by the search procedure.
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", myCanvassCriteria.mStartDatePrepared ?? (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", myCanvassCriteria.mEndDatePrepared ?? (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date_needed", myCanvassCriteria.mStartDateNeeded ?? (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date_needed", myCanvassCriteria.mEndDateNeeded ?? (object)DBNull.Value);
                
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        // With no rows, the method returns the empty collection created at the
                        // top.
                        myCanvassDashboardCounts = new CanvassCollection();
                        while (myDataReader.Read())
                        {
                            myCanvassDashboardCounts.Add(FillDataRecordOfTransactionCount(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return myCanvassDashboardCounts;
        }
        
        /// <summary>
        /// Returns true when the delete procedure reports at least one affected row.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowsAffected = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCanvassDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                myCommand.Connection.Open();
                rowsAffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return rowsAffected > 0;
        }

        /// <summary>
        /// Collects every processed_in_pr value returned by the function into a list, which is
        /// empty when the function returns no rows.
        /// </summary>
        public static List<int> GetProcessedInPRIds()
        {
            var canvassIds = new List<int>();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "SELECT processed_in_pr FROM dbo.syBa_fnGetProcessedInPRIds_Canvass()";
                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    while (myDataReader.Read())
                    {
                        // The direct int cast requires a non-null integer in every row; DBNull
                        // would throw InvalidCastException.
                        int id = (int)myDataReader["processed_in_pr"];
                        canvassIds.Add(id);

                    }
                }                
                myCommand.Connection.Close();
            }

            return canvassIds;
        }

        /// <summary>
        /// Same pattern as GetProcessedInPRIds, but it reads processed_in_po from the PO function.
        /// </summary>
        public static List<int> GetProcessedInPOIds()
        {
            var canvassIds = new List<int>();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "SELECT processed_in_po FROM dbo.syBa_fnGetProcessedInPOIds_Canvass()";
                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    while (myDataReader.Read())
                    {                        
                        int id = (int)myDataReader["processed_in_po"];
                        canvassIds.Add(id);

                    }
                }              
                myCommand.Connection.Close();
            }

            return canvassIds;
        }

        /// <summary>
        /// Maps a full search or single-item row onto a new Canvass, including joined names,
        /// signatory designations and an item list column.
        /// </summary>
        private static Canvass FillDataRecord(IDataRecord myDataRecord)
        {
            Canvass myCanvass = new Canvass();
            myCanvass.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            // Nullable dates and cancellation fields are set only when present. Otherwise they
            // keep the defaults of a new Canvass, such as a cancelled date that Save will send as
            // NULL if it equals DateTime.MinValue.
            if (myDataRecord["date_prepared"] != DBNull.Value)
                myCanvass.mDatePrepared = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_prepared"));
            if (myDataRecord["date_needed"] != DBNull.Value)
                myCanvass.mDateNeeded = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_needed"));
            // Every column read with a typed getter and no DBNull check must be non-null in each
            // row, or the read throws.
            myCanvass.mDepartmentName = myDataRecord.GetString(myDataRecord.GetOrdinal("department_name"));
            myCanvass.mDepartmentId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("department_id"));
            myCanvass.mWarehouseId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("warehouse_by_id"));
            myCanvass.mRequestedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("requested_by_name"));
            myCanvass.mRequestedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("requested_by_id"));
            myCanvass.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            myCanvass.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            myCanvass.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
            myCanvass.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            myCanvass.mCheckedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));
            myCanvass.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
            myCanvass.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myCanvass.mCanvassFromRSMId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("rsm_ref_id"));
            myCanvass.mRSMNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rsm_number"));
            myCanvass.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            if (myDataRecord["cancelled_by"] != DBNull.Value)
                myCanvass.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if (myDataRecord["cancelled_date"] != DBNull.Value)
                myCanvass.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != DBNull.Value)
                myCanvass.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));
            myCanvass.mIsReprinted = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_reprinted"));
            myCanvass.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("status"));
            myCanvass.mPaymentTerms = myDataRecord.GetString(myDataRecord.GetOrdinal("payment_terms"));
            myCanvass.mPurchaseRequestId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_request_id"));
            myCanvass.mPurchaseRequestNo = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_request_no"));
            myCanvass.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myCanvass.mDisapprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("disapproved_by_id"));
            myCanvass.mDisapprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("disapproved_by_name"));
            if (myDataRecord["disapproved_date"] != DBNull.Value)
                myCanvass.mDisapprovedDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("disapproved_date"));
            myCanvass.mBrowseBtnFrom = myDataRecord.GetString(myDataRecord.GetOrdinal("browse_btn_from"));

            // The designations are assigned through properties, unlike the m-prefixed fields
            // around them.
            myCanvass.PreparedByDesignation = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_designation"));
            myCanvass.CheckedByDesignation = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_designation"));
            myCanvass.ApprovedByDesignation = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_designation"));

            // list_of_items is read as a single string column into mListOfItem.
            myCanvass.mListOfItem = myDataRecord.GetString(myDataRecord.GetOrdinal("list_of_items"));
            return myCanvass;
        }

        /// <summary>
        /// Maps one tally row. Each column holds the number of canvasses in one status, plus Total.
        /// No id or other record field is set on the returned Canvass.
        /// </summary>
        private static Canvass FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            Canvass myCanvass = new Canvass();


            myCanvass.mForCanvassing = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForCanvassing"));
            myCanvass.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForChecking"));
            myCanvass.mForApproval = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForApproval"));
            myCanvass.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Approved"));
            myCanvass.mDisapproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Disapproved"));
            myCanvass.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            myCanvass.mRequested = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Requested"));
            myCanvass.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));


            return myCanvass;
        }

        /// <summary>
        /// Maps only the id and the three signature images, so it suits only rows from the
        /// signatories procedure.
        /// </summary>
        private static Canvass FillDataRecordSignatories(IDataRecord myDataRecord)
        {
            Canvass myCanvass = new Canvass();
            myCanvass.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            // A NULL signature leaves that byte array unset; non-null values are read through
            // GetValue and cast to byte[].
            if (myDataRecord["prepared_by_signature"] != DBNull.Value)
                myCanvass.mPreparedBySignature = (byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("prepared_by_signature"));
            if (myDataRecord["approved_by_signature"] != DBNull.Value)
                myCanvass.mApprovedBySignature = (byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("approved_by_signature"));
            if (myDataRecord["checked_by_signature"] != DBNull.Value)
                myCanvass.mCheckedBySignature = (byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("checked_by_signature"));
            return myCanvass;
        }
    }
}
