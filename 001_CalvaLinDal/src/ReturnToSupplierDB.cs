/*
 * Reads and writes return-to-supplier headers and produces per-status transaction counts. The
 * single-item, search, save and delete methods share one pattern: a command from
 * AppConfiguration.CreateCommand, a stored procedure, a connection opened explicitly and closed
 * after execution, and rows mapped through FillDataRecord. GetList and SelectCountForGetList share
 * the search procedure and the rule that a DateTime.MinValue date is left off the call.
 * GetTransactionCount instead runs a SQL text query over a table-valued function, passes unset
 * dates as DBNull, and maps rows through FillDataRecordOfTransactionCount into entities that carry
 * only counts. Save treats zero affected rows as a concurrency conflict.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;


namespace CalvaLin.Dal
{
    public class ReturnToSupplierDB
    {
        #region ReturnToSupplier Single Item
        /// <summary>
        /// Returns null when no row matches the id; otherwise only the first row is mapped.
        /// </summary>
        public static ReturnToSupplier GetItem(int returntosupplierId)
        {
            ReturnToSupplier myReturnToSupplier = null;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReturnToSupplierSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", returntosupplierId);
                myCommand.Connection.Open();
                using (IDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myReturnToSupplier = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }
            return myReturnToSupplier;
        }
        #endregion

        #region ReturnToSupplier Collection
        /// <summary>
        /// An empty result yields the empty collection created at the start, never null. Each date
        /// is added only when it differs from DateTime.MinValue, so with both unset the procedure
        /// is called with no filter parameters.
        /// </summary>
        public static ReturnToSupplierCollection GetList(ReturnToSupplierCriteria returntosupplierCriteria)
        {
            ReturnToSupplierCollection myReturnToSuppliers = new ReturnToSupplierCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReturnToSupplierSearchList";
                if (returntosupplierCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", returntosupplierCriteria.mStartDate);
                if (returntosupplierCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", returntosupplierCriteria.mEndDate);
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myReturnToSuppliers = new ReturnToSupplierCollection();
                        while (myDataReader.Read())
                        {
                            myReturnToSuppliers.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return myReturnToSuppliers;
        }
        #endregion

        #region Select Count for GetList
        /// <summary>
        /// Sends the same date range as GetList, so the count matches the list.
        /// </summary>
        public static int SelectCountForGetList(ReturnToSupplierCriteria returntosupplierCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReturnToSupplierSearchList";
                // The parameter is seeded with 0 and marked InputOutput so the procedure's count
                // can be read back from it after ExecuteNonQuery.
                DbParameter myParameter = myCommand.CreateParameter();
                myParameter.DbType = DbType.Int32;
                myParameter.Direction = ParameterDirection.InputOutput;
                myParameter.ParameterName = "@record_count";
                myParameter.Value = 0;
                myCommand.Parameters.Add(myParameter);
                if (returntosupplierCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", returntosupplierCriteria.mStartDate);
                if (returntosupplierCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", returntosupplierCriteria.mEndDate);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
                // The unboxing cast requires the procedure to leave an Int32 here; a null value
                // would throw.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }
        #endregion



        #region ReceivingTransactionCount Collection
        /// <summary>
        /// Returns one entity per row of the function's result, each holding status counts rather
        /// than a return record. Returns an empty collection when the function yields no rows.
        /// </summary>
        public static ReturnToSupplierCollection GetTransactionCount(ReturnToSupplierCriteria returntosupplierCriteria)
        {
            ReturnToSupplierCollection myReturnToSuppliers = new ReturnToSupplierCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // This is plain SQL text rather than a procedure call because the counts come from
                // a table-valued function selected in a FROM clause.
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "SELECT * FROM syBa_fnGetListReturnToSupplierTransactionCount(@start_date, @end_date)";
                // Both parameters are always added because the query text names them. An unset
                // MinValue date is passed as DBNull instead of being omitted as in GetList. For
                // example, criteria with only mStartDate set send that date and a NULL end date.
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", returntosupplierCriteria.mStartDate != DateTime.MinValue ? returntosupplierCriteria.mStartDate : (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", returntosupplierCriteria.mEndDate != DateTime.MinValue ? returntosupplierCriteria.mEndDate : (object)DBNull.Value);
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myReturnToSuppliers = new ReturnToSupplierCollection();
                        while (myDataReader.Read())
                        {
                            myReturnToSuppliers.Add(FillDataRecordOfTransactionCount(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return myReturnToSuppliers;
        }
        #endregion

        #region Save Method
        /// <summary>
        /// Inserts or updates one header and returns the id read by Helpers.GetBusinessBaseId, once
        /// the procedure has affected at least one row.
        /// </summary>
        public static int Save(ReturnToSupplier myReturnToSupplier)
        {
            int identityValue = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReturnToSupplierInsertUpdateSingleItem";
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@date", myReturnToSupplier.mDate);
                Helpers.CreateParameter(myCommand, DbType.String, "@ncm_id", myReturnToSupplier.mNcmId);
                Helpers.CreateParameter(myCommand, DbType.String, "@purchase_order_no", myReturnToSupplier.mPurchaseOrderNo);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@supplier_id", myReturnToSupplier.mSupplierId);
                Helpers.CreateParameter(myCommand, DbType.String, "@disposition", myReturnToSupplier.mDisposition);
                Helpers.CreateParameter(myCommand, DbType.String, "@settlement_method", myReturnToSupplier.mSettlementMethod);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@pull_out_date", myReturnToSupplier.mPullOutDate);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@prepared_by_id", myReturnToSupplier.mPreparedById);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@noted_by_id", myReturnToSupplier.mNotedById);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@issued_by_id", myReturnToSupplier.mIssuedById);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@received_by_id", myReturnToSupplier.mReceivedById);
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myReturnToSupplier.mRemarks);
                // A null mCancelledBy is replaced with DBNull.Value.ToString(), which is the empty
                // string. This parameter therefore carries text rather than a database NULL, and
                // the same holds for @cancelled_remarks below.
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_by", myReturnToSupplier.mCancelledBy ?? DBNull.Value.ToString());
                // An unset cancelled date (DateTime.MinValue) is sent as DBNull, unlike the
                // cancelled text fields around it.
                if(myReturnToSupplier.mCancelledDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", myReturnToSupplier.mCancelledDate);
                else Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_remarks", myReturnToSupplier.mCancelledRemarks ?? DBNull.Value.ToString());
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myReturnToSupplier.mPost);

                // This is called after all entity fields are added, so the command is complete
                // before the connection opens.
                Helpers.SetSaveParameters(myCommand, myReturnToSupplier);
                myCommand.Connection.Open();
                int result = myCommand.ExecuteNonQuery();
                // Zero affected rows is reported as DBConcurrencyException. The connection is
                // closed first because the throw leaves the method before the later Close.
                if (result == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update returntosupplier as it has been updated by someone else");
                }
                else
                {
                    identityValue = Helpers.GetBusinessBaseId(myCommand);
                }
                myCommand.Connection.Close();
            }
            return identityValue;
        }
        #endregion

        #region Delete
        /// <summary>
        /// Returns true only if the delete procedure affected at least one row.
        /// </summary>
        public static bool Delete(int id)
        {
            int result = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReturnToSupplierDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                myCommand.Connection.Open();
                result = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return result > 0;
        }
        #endregion
        #region Fill Business Entity
        /// <summary>
        /// Maps a search or single-item row by column name. The three cancelled_* columns are the
        /// only ones checked for NULL, and when one is NULL the matching field is left untouched on
        /// the new entity. Every other column must be non-null, since its typed getter throws on
        /// NULL.
        /// </summary>
        private static ReturnToSupplier FillDataRecord(IDataRecord myDataRecord)
        {
            ReturnToSupplier myReturnToSupplier = new ReturnToSupplier();
            myReturnToSupplier.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myReturnToSupplier.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myReturnToSupplier.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myReturnToSupplier.mNcmId = myDataRecord.GetString(myDataRecord.GetOrdinal("ncm_id"));
            myReturnToSupplier.mPurchaseOrderNo = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_order_no"));
            myReturnToSupplier.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            myReturnToSupplier.mDisposition = myDataRecord.GetString(myDataRecord.GetOrdinal("disposition"));
            myReturnToSupplier.mSettlementMethod = myDataRecord.GetString(myDataRecord.GetOrdinal("settlement_method"));
            myReturnToSupplier.mPullOutDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("pull_out_date"));
            myReturnToSupplier.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            myReturnToSupplier.mNotedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("noted_by_id"));
            myReturnToSupplier.mIssuedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("issued_by_id"));
            myReturnToSupplier.mReceivedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("received_by_id"));
            myReturnToSupplier.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            // The name indexer yields DBNull.Value for a NULL column, so the typed getter is
            // skipped for it.
            if(myDataRecord["cancelled_by"] != DBNull.Value) 
                myReturnToSupplier.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if(myDataRecord["cancelled_date"] != DBNull.Value )
                myReturnToSupplier.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != DBNull.Value)
                myReturnToSupplier.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));
            myReturnToSupplier.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myReturnToSupplier.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            myReturnToSupplier.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            myReturnToSupplier.mNotedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("noted_by_name"));
            myReturnToSupplier.mIssuedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("issued_by_name"));
            myReturnToSupplier.mNcmNo = myDataRecord.GetString(myDataRecord.GetOrdinal("ncm_no"));
            myReturnToSupplier.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            return myReturnToSupplier;
        }

        /// <summary>
        /// Maps one row of the count function. The columns map as they stand: ForNotation to
        /// mForNotation, ForIssuance to mForApproval, Issued to mApproved, Closed to mDisapproved,
        /// Cancelled to mCancelled and Total to mTotal. All six must be non-null integers, or
        /// GetInt32 throws.
        /// </summary>
        private static ReturnToSupplier FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            ReturnToSupplier myReturnToSupplier = new ReturnToSupplier();
            myReturnToSupplier.mForNotation = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForNotation"));
            myReturnToSupplier.mForApproval = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForIssuance"));
            myReturnToSupplier.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Issued"));
            myReturnToSupplier.mDisapproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Closed"));
            myReturnToSupplier.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            myReturnToSupplier.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));
            return myReturnToSupplier;
        }
        #endregion

    }
}
