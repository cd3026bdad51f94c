/*
 * Reads, counts, saves and deletes purchase debit memos through stored procedures, and reads
 * status counts from one table-valued function. Each public method builds a command from
 * AppConfiguration.CreateCommand, binds values through Helpers.CreateParameter, opens the
 * command's connection, executes, and closes it again, so the methods share no state and may be
 * called in any order. Read paths turn rows into PurchaseDebitMemo entities through
 * FillDataRecord, or through FillDataRecordOfTransactionCount for the counts query. Save passes
 * the entity to Helpers.SetSaveParameters, returns the id from Helpers.GetBusinessBaseId and
 * treats zero affected rows as a concurrency conflict.
 */
using System;
using System.Data;
using System.Data.Common; // for DbParameter

namespace CalvaLin.Dal
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing carries over between calls.
    /// </summary>
    public class PurchaseDebitMemoDB
    {
        /// <summary>
        /// Returns null when the procedure yields no row; when it yields several, only the first is
        /// mapped and the rest are dropped when the reader closes.
        /// </summary>
        public static CalvaLin.BusinessEntities.PurchaseDebitMemo GetItem(int purchasedebitmemoId)
        {
            CalvaLin.BusinessEntities.PurchaseDebitMemo myPurchaseDebitMemo = null;

            using (System.Data.Common.DbCommand myCommand = CalvaLin.Dal.AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseDebitMemoSelectSingleItem";

                CalvaLin.Dal.Helpers.CreateParameter(myCommand,
                                                       System.Data.DbType.Int32,
                                                       "@id",
                                                       purchasedebitmemoId);
                // open the connection
                myCommand.Connection.Open();

                // execute and process the results 
                using (System.Data.Common.DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.Read())
                    {
                        myPurchaseDebitMemo = FillDataRecord(myReader);
                    }
                    myReader.Close();
                }

                // close the connection
                myCommand.Connection.Close();
            }
            return myPurchaseDebitMemo;
        }

        public static CalvaLin.BusinessEntities.PurchaseDebitMemoCollection
                        GetList(CalvaLin.BusinessEntities.PurchaseDebitMemoCriteria purchasedebitmemoCriteria)
        {
            // Returned as is when the search matches nothing, so callers get an empty collection
            // rather than null.
            CalvaLin.BusinessEntities.PurchaseDebitMemoCollection myPurchaseDebitMemoCollection = new CalvaLin.BusinessEntities.PurchaseDebitMemoCollection();

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseDebitMemoSearchList";

                // DateTime.MinValue means no date was given: the parameter is left off the call
                // entirely, so the procedure must accept being called without it.
                if (purchasedebitmemoCriteria.mStartDate != DateTime.MinValue)
                    CalvaLin.Dal.Helpers.CreateParameter(myCommand,
                                                               System.Data.DbType.DateTime,
                                                               "@start_date",
                                                               purchasedebitmemoCriteria.mStartDate);

                if (purchasedebitmemoCriteria.mEndDate != DateTime.MinValue)
                    CalvaLin.Dal.Helpers.CreateParameter(myCommand,
                                                               System.Data.DbType.DateTime,
                                                               "@end_date",
                                                               purchasedebitmemoCriteria.mEndDate);

                // @current_user is always bound, whatever value mUserId holds.
                CalvaLin.Dal.Helpers.CreateParameter(myCommand,
                                                           System.Data.DbType.Int32,
                                                           "@current_user",
                                                           purchasedebitmemoCriteria.mUserId);

                // open the connection
                myCommand.Connection.Open();

                // execute and process the results 
                using (System.Data.Common.DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.HasRows)
                    {
                        myPurchaseDebitMemoCollection = new CalvaLin.BusinessEntities.PurchaseDebitMemoCollection();

                        while (myReader.Read())
                        {
                            // Each row is mapped by FillDataRecord, so this search procedure must
                            // return every column that method reads, including the joined name and
                            // number columns.
                            myPurchaseDebitMemoCollection.Add(FillDataRecord(myReader));
                        }

                        myReader.Close();
                    }
                }

                // close the connection
                myCommand.Connection.Close();
            }
            return myPurchaseDebitMemoCollection;
        }

        public static int SelectCountForGetList(CalvaLin.BusinessEntities.PurchaseDebitMemoCriteria purchasedebitmemoCriteria)
        {
            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                // Runs the same search procedure as GetList, but only for its @record_count
                // output; no rows are read here.
                myCommand.CommandText = "syBa_spPurchaseDebitMemoSearchList";

                // Create out params
                DbParameter myCountParam = myCommand.CreateParameter();
                myCountParam.DbType = DbType.Int32;
                myCountParam.Direction = System.Data.ParameterDirection.InputOutput;
                myCountParam.ParameterName = "@record_count";
                myCountParam.Value = 0;
                myCommand.Parameters.Add(myCountParam);

                // Only the two optional dates are bound here; the @current_user parameter that
                // GetList sends is not added.
                if (purchasedebitmemoCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", purchasedebitmemoCriteria.mStartDate);
                if (purchasedebitmemoCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", purchasedebitmemoCriteria.mEndDate);

                // open the connection
                myCommand.Connection.Open();
                // Output parameter values are copied back once execution completes, so they can
                // still be read after the connection is closed below.
                myCommand.ExecuteNonQuery();

                // close the connection
                myCommand.Connection.Close();

                // The cast unboxes the returned value, so it throws if the procedure leaves
                // @record_count as DBNull or returns a type other than a boxed int.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        public static CalvaLin.BusinessEntities.PurchaseDebitMemoCollection
            GetTransactionCount(CalvaLin.BusinessEntities.PurchaseDebitMemoCriteria purchasedebitmemoCriteria)
        {
            CalvaLin.BusinessEntities.PurchaseDebitMemoCollection myCollection = new CalvaLin.BusinessEntities.PurchaseDebitMemoCollection();

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = System.Data.CommandType.Text;
                // Plain text query against a table-valued function whose two arguments are written
                // into the SQL, so both parameters must exist on every call.
                myCommand.CommandText = @"SELECT * FROM syBa_fnGetListPurchaseDebitMemoTransactionCount(@start_date, @end_date)";

                // Unlike GetList, an unset MinValue date cannot simply be left off because the SQL
                // text names both parameters, so it is sent as DBNull instead.
                Helpers.CreateParameter(myCommand, System.Data.DbType.DateTime, "@start_date", purchasedebitmemoCriteria.mStartDate != DateTime.MinValue ? purchasedebitmemoCriteria.mStartDate : (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, System.Data.DbType.DateTime, "@end_date", purchasedebitmemoCriteria.mEndDate != DateTime.MinValue ? purchasedebitmemoCriteria.mEndDate : (object)DBNull.Value);

                // open the connection
                myCommand.Connection.Open();

                // execute and process the results 
                using (System.Data.Common.DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.HasRows)
                    {
                        myCollection = new CalvaLin.BusinessEntities.PurchaseDebitMemoCollection();

                        while (myReader.Read())
                        {
                            // Each result row becomes a separate PurchaseDebitMemo that carries
                            // only the four count fields.
                            myCollection.Add(FillDataRecordOfTransactionCount(myReader));
                        }

                        myReader.Close();
                    }
                }

                // close the connection
                myCommand.Connection.Close();
            }
            return myCollection;
        }

        public static int Save(CalvaLin.BusinessEntities.PurchaseDebitMemo myPurchaseDebitMemo)
        {
            // Save purchasedebitmemo
            int myId = 0;

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseDebitMemoInsertUpdateSingleItem";

                // Every field parameter is bound on each save, in the order the entity's fields
                // are listed, before the shared parameters added by SetSaveParameters.
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@date", myPurchaseDebitMemo.mDate);
                Helpers.CreateParameter(myCommand, DbType.String, "@number", myPurchaseDebitMemo.mNumber);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@supplier_id", myPurchaseDebitMemo.mSupplierId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@purchase_order_id", myPurchaseDebitMemo.mPurchaseOrderId);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@amount", myPurchaseDebitMemo.mAmount);
                Helpers.CreateParameter(myCommand, DbType.String, "@particulars", myPurchaseDebitMemo.mParticulars);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@prepared_by_id", myPurchaseDebitMemo.mPreparedById);
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myPurchaseDebitMemo.mRemarks);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myPurchaseDebitMemo.mPost);
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_by", myPurchaseDebitMemo.mCancelledBy == null ? DBNull.Value.ToString() : myPurchaseDebitMemo.mCancelledBy);
                
                // An unset cancellation date (MinValue) is sent as DBNull rather than as the
                // MinValue date itself.
                if (myPurchaseDebitMemo.mCancelledDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", myPurchaseDebitMemo.mCancelledDate);
                else
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", DBNull.Value);

                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_remarks", myPurchaseDebitMemo.mCancelledRemarks == null ? DBNull.Value.ToString() : myPurchaseDebitMemo.mCancelledRemarks);

                // Adds the remaining save parameters, taken from the entity, after the field
                // parameters and before the connection opens.
                CalvaLin.Dal.Helpers.SetSaveParameters(myCommand, myPurchaseDebitMemo);

                // open the connection
                myCommand.Connection.Open();

                int rowsaffected;

                rowsaffected = myCommand.ExecuteNonQuery();

                // Zero affected rows is treated as another user having changed the row first; the
                // connection is closed before the DBConcurrencyException is thrown, and no id is
                // returned.
                if (rowsaffected == 0)
                {
                    myCommand.Connection.Close();
                    throw new System.Data.DBConcurrencyException("Can't update purchasedebitmemo as it has been updated by someone else");
                }

                // Read only after ExecuteNonQuery has run, so any value the procedure returned
                // through the command's parameters is already in place.
                myId = CalvaLin.Dal.Helpers.GetBusinessBaseId(myCommand);

                // close the connection
                myCommand.Connection.Close();
            }
            return myId;
        }

        /// <summary>
        /// Returns whether the delete procedure reported at least one affected row; the entity
        /// itself is not touched.
        /// </summary>
        public static bool Delete(int id)
        {
            // Delete purchasedebitmemo
            int myRowsAffected = 0;

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseDebitMemoDeleteSingleItem";
                CalvaLin.Dal.Helpers.CreateParameter(myCommand,
                                                           System.Data.DbType.Int32,
                                                           "@id",
                                                           id);

                myCommand.Connection.Open();
                myRowsAffected = myCommand.ExecuteNonQuery();

                myCommand.Connection.Close();
            }

            // For example, a result of 1 gives true and a result of 0 gives false.
            return myRowsAffected > 0;
        }

        /// <summary>
        /// Maps one search or single-item row. Only the three cancellation columns are checked for
        /// DBNull, so mCancelledBy, mCancelledDate and mCancelledRemarks keep the entity's defaults
        /// for memos with no cancellation. Every other column, including the joined
        /// prepared_by_name, receiving_no, supplier_name and purchase_order_number, must be present
        /// and non-null, or GetOrdinal or the typed getter throws.
        /// </summary>
        private static CalvaLin.BusinessEntities.PurchaseDebitMemo FillDataRecord(System.Data.IDataRecord myDataRecord)
        {
            CalvaLin.BusinessEntities.PurchaseDebitMemo myPurchaseDebitMemo = new CalvaLin.BusinessEntities.PurchaseDebitMemo();

            myPurchaseDebitMemo.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myPurchaseDebitMemo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myPurchaseDebitMemo.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myPurchaseDebitMemo.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            myPurchaseDebitMemo.mPurchaseOrderId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_order_id"));
            myPurchaseDebitMemo.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            myPurchaseDebitMemo.mParticulars = myDataRecord.GetString(myDataRecord.GetOrdinal("particulars"));
            myPurchaseDebitMemo.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            myPurchaseDebitMemo.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myPurchaseDebitMemo.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myPurchaseDebitMemo.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            // The name indexer returns DBNull.Value for a SQL NULL; comparing against it first
            // keeps GetString and GetDateTime from throwing on a null column.
            if (myDataRecord["cancelled_by"] != DBNull.Value)
                myPurchaseDebitMemo.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if (myDataRecord["cancelled_date"] != DBNull.Value)
                myPurchaseDebitMemo.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != DBNull.Value)
                myPurchaseDebitMemo.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));
            // From here the values come from joined lookup columns, not from the memo's own
            // fields, and they are not sent back by Save.
            myPurchaseDebitMemo.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            myPurchaseDebitMemo.mReceivingNo = myDataRecord.GetString(myDataRecord.GetOrdinal("receiving_no"));
            myPurchaseDebitMemo.mSupplierIdName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            myPurchaseDebitMemo.mPurchaseOrderIdNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_order_number"));

            return myPurchaseDebitMemo;
        }

        /// <summary>
        /// Reads the four integer counts returned by the transaction-count function. The column
        /// names differ from the field names: ForParking goes into mForChecking and Parked into
        /// mApproved, while Cancelled and Total map directly.
        /// </summary>
        private static CalvaLin.BusinessEntities.PurchaseDebitMemo FillDataRecordOfTransactionCount(System.Data.IDataRecord myDataRecord)
        {
            CalvaLin.BusinessEntities.PurchaseDebitMemo myPurchaseDebitMemo = new CalvaLin.BusinessEntities.PurchaseDebitMemo();

            myPurchaseDebitMemo.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForParking"));
            myPurchaseDebitMemo.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Parked"));
            myPurchaseDebitMemo.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            myPurchaseDebitMemo.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));

            return myPurchaseDebitMemo;
        }
        
    } // end class PurchaseDebitMemoDB
    
}
