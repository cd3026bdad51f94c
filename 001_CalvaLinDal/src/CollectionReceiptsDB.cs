using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Stateless data access: each method creates, opens and disposes its own command and
    /// connection, so calls share no state.
    /// </summary>
    public class CollectionReceiptsDB
    {

        /// <summary>
        /// Get a single collectionreceipts
        /// </summary>
        /// <param name="collectionreceiptsId">Pass the collectionreceipts id</param>
        /// <returns>Returns a CollectionReceipts object</returns>
        public static CollectionReceipts GetItem(int collectionreceiptsId)
        {
            CollectionReceipts myCollectionReceipts = null;
            // Step 1. create the command object.
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                // Step 2. Decide what type of sql statement to execute
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spCollectionReceiptsSelectSingleItem";

                // Step 3. Create a parameter

                Helpers.CreateParameter(dbCommand,
                        DbType.Int32,
                        "@id",
                        collectionreceiptsId);

                // Step 4. Open a connection
                dbCommand.Connection.Open();

                // Step 5. Select a single collectionreceipts
                using (DbDataReader myDataReader = dbCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        // Step 6 Convert the datarecord into the object
                        myCollectionReceipts = FillDataRecord(myDataReader);
                    }
                    // Step 7. Close the reader
                    myDataReader.Close();
                }
                // Step 8. Close the connection
                dbCommand.Connection.Close();
            }
            return myCollectionReceipts;
        }

        /// <summary>
        /// Get a list of collectionreceipts
        /// </summary>
        /// <param name="collectionreceiptsCriteria">Pass a CollectionReceiptsCriteria</param>
        /// <returns>Returns a CollectionReceiptsCollection collection</returns>
        public static CollectionReceiptsCollection GetList(CollectionReceiptsCriteria collectionreceiptsCriteria)
        {
            // Starts out empty so callers get an empty collection rather than null when no rows
            // match.
            CollectionReceiptsCollection myCollectionReceiptsCollection = new CollectionReceiptsCollection();
            // Step 1. create the command object.
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                // Step 2. Decide what type of sql statement to execute
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spCollectionReceiptsSearchList";

                // Step 3. Create parameters
                if (collectionreceiptsCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", collectionreceiptsCriteria.mStartDate);

                if (collectionreceiptsCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", collectionreceiptsCriteria.mEndDate);

                // Step 4. Open a connection
                dbCommand.Connection.Open();

                // Step 5. Select a list of collectionreceiptss
                using (DbDataReader myDataReader = dbCommand.ExecuteReader())
                {
                    // When there are no rows, the reader is disposed by the using block and the
                    // empty collection created above is returned.
                    if (myDataReader.HasRows)
                    {

                        myCollectionReceiptsCollection = new CollectionReceiptsCollection();
                        while (myDataReader.Read())
                        {
                            // Step 6. Convert the datarecord into the object
                            // and add it to the collection object
                            myCollectionReceiptsCollection.Add(FillDataRecord(myDataReader));
                        }
                        // Step 7. Close the reader
                        myDataReader.Close();
                    }
                }

                // Step 8. Close the connection
                dbCommand.Connection.Close();
            }
            return myCollectionReceiptsCollection;
        }

        public static int SelectCountForGetList(CollectionReceiptsCriteria collectionreceiptsCriteria)
        {
            // Step 1. create the command object.
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                // Step 2. Decide what type of sql statement to execute
                dbCommand.CommandType = CommandType.StoredProcedure;
                // This is the same procedure GetList calls, so a change to its filters changes
                // both the list and its count.
                dbCommand.CommandText = "syBa_spCollectionReceiptsSearchList";

                // Adding @record_count is what makes the shared search procedure return a count
                // instead of rows. GetList omits it and gets the row set, so both methods depend
                // on the procedure branching on this parameter.
                DbParameter dbParamRecordCount = dbCommand.CreateParameter();
                dbParamRecordCount.DbType = DbType.Int32;
                dbParamRecordCount.Direction = ParameterDirection.InputOutput;
                dbParamRecordCount.ParameterName = "@record_count";
                dbParamRecordCount.Value = 0;
                dbCommand.Parameters.Add(dbParamRecordCount);


                // Step 3. Create parameters
                if (collectionreceiptsCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", collectionreceiptsCriteria.mStartDate);

                if (collectionreceiptsCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", collectionreceiptsCriteria.mEndDate);

                // Step 4. Open a connection
                dbCommand.Connection.Open();

                // Step 5
                dbCommand.ExecuteNonQuery();

                // Step 6. Close the connection
                dbCommand.Connection.Close();

                // The count only comes back through the InputOutput parameter, so it can be read
                // only after ExecuteNonQuery has finished. If the procedure leaves it null, this
                // cast throws instead of returning zero.
                return (int)dbCommand.Parameters["@record_count"].Value;
            }
        }
        /// <summary>
        /// Get the ids of the accounts receivable already processed in collection receipts
        /// </summary>
        /// <returns>Returns a list of accounts receivable ids</returns>
        public static List<int> GetProcessedInArIds()
        {

            List<int> myCollectionReceiptsCollection = new List<int> ();
            // Step 1. create the command object.
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                // Step 2. Decide what type of sql statement to execute
                dbCommand.CommandType = CommandType.Text;
                // Each processed_in_ar value is cast straight to int, so the column must be a
                // non-null integer. A NULL or a different numeric type would throw while reading.
                dbCommand.CommandText = "SELECT processed_in_ar FROM dbo.syBa_fnGetProcessedInArIds_CollectionReceipts()";

                // Step 4. Open a connection
                dbCommand.Connection.Open();

                // Step 5. Select a list of collectionreceiptss
                using (DbDataReader myDataReader = dbCommand.ExecuteReader())
                {
                    while (myDataReader.Read())
                    {
                        // Step 6. Convert the datarecord into the object
                        // and add it to the collection object
                        int id = (int)myDataReader["processed_in_ar"];
                        myCollectionReceiptsCollection.Add(id);
                    }
                }

                // Step 8. Close the connection
                dbCommand.Connection.Close();
            }
            return myCollectionReceiptsCollection;
        }

        /// <summary>
        /// Returns status counts for the date range, not receipts. Each row is mapped onto a
        /// CollectionReceipts instance that holds only the four count fields.
        /// </summary>
        public static CollectionReceiptsCollection GetTransactionCount(CollectionReceiptsCriteria collectionreceiptsCriteria)
        {

            CollectionReceiptsCollection myCollectionReceiptsCollection = new CollectionReceiptsCollection();
            // Step 1. create the command object.
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                // Step 2. Decide what type of sql statement to execute
                dbCommand.CommandType = CommandType.Text;
                // Unlike GetList, both dates are always passed here because the table function
                // takes them positionally. A missing bound is sent as NULL rather than being left
                // out.
                dbCommand.CommandText = "SELECT * FROM syBa_fnGetListCollectionReceiptsTransactionCount(@start_date, @end_date)";

                // Step 3. Create parameters
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", (collectionreceiptsCriteria.mStartDate != DateTime.MinValue) ? (object)collectionreceiptsCriteria.mStartDate : DBNull.Value);
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", (collectionreceiptsCriteria.mEndDate != DateTime.MinValue) ? (object)collectionreceiptsCriteria.mEndDate : DBNull.Value);

                // Step 4. Open a connection
                dbCommand.Connection.Open();

                // Step 5. Select a list of collectionreceiptss
                using (DbDataReader myDataReader = dbCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {

                        myCollectionReceiptsCollection = new CollectionReceiptsCollection();
                        while (myDataReader.Read())
                        {
                            // Step 6. Convert the datarecord into the object
                            // and add it to the collection object
                            myCollectionReceiptsCollection.Add(FillDataRecordOfTransactionCount(myDataReader));
                        }
                        // Step 7. Close the reader
                        myDataReader.Close();
                    }
                }

                // Step 8. Close the connection
                dbCommand.Connection.Close();
            }
            return myCollectionReceiptsCollection;
        }

        /// <summary>
        /// Saves the collectionreceipts to the database.
        /// </summary>
        public static int Save(CollectionReceipts myCollectionReceipts)
        {
            // Validation runs before any database work, so an invalid receipt never opens a
            // connection.
            if (!myCollectionReceipts.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a collectionreceipts in an " + "Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int returnValue = 0;
            // Step 1. create the command object.
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                // Step 2. Decide what type of sql statement to execute
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spCollectionReceiptsInsertUpdateSingleItem";

                Helpers.CreateParameter(dbCommand,
                                        DbType.DateTime,
                                        "@date",
                                        myCollectionReceipts.mDate);

                Helpers.CreateParameter(dbCommand,
                                        DbType.Int32,
                                        "@accounts_receivable_id",
                                        myCollectionReceipts.mAccountsReceivableId);

                Helpers.CreateParameter(dbCommand,
                                        DbType.Int32,
                                        "@payment_type_id",
                                        myCollectionReceipts.mPaymentTypeId);

                Helpers.CreateParameter(dbCommand,
                                        DbType.Int32,
                                        "@bank_id",
                                        myCollectionReceipts.mBankId);

                Helpers.CreateParameter(dbCommand,
                                        DbType.DateTime,
                                        "@check_date",
                                        myCollectionReceipts.mCheckDate);

                Helpers.CreateParameter(dbCommand,
                                        DbType.String,
                                        "@check_no",
                                        myCollectionReceipts.mCheckNo);

                Helpers.CreateParameter(dbCommand,
                                        DbType.Int32,
                                        "@prepared_by_id",
                                        myCollectionReceipts.mPreparedById);

                Helpers.CreateParameter(dbCommand,
                                        DbType.Int32,
                                        "@checked_by_id",
                                        myCollectionReceipts.mCheckedById);

                Helpers.CreateParameter(dbCommand,
                                        DbType.Int32,
                                        "@approved_by_id",
                                        myCollectionReceipts.mApprovedById);

                Helpers.CreateParameter(dbCommand,
                                        DbType.String,
                                        "@payment_for",
                                        myCollectionReceipts.mPaymentFor);

                Helpers.CreateParameter(dbCommand,
                                        DbType.String,
                                        "@remarks",
                                        myCollectionReceipts.mRemarks);

                Helpers.CreateParameter(dbCommand,
                                        DbType.Boolean,
                                        "@post",
                                        myCollectionReceipts.mPost);

                // A null name is sent as DBNull.Value.ToString(), which is an empty string and not
                // a database NULL. The cancelled date below, by contrast, is sent as a real NULL.
                Helpers.CreateParameter(dbCommand,
                                        DbType.String,
                                        "@cancelled_by",
                                        (myCollectionReceipts.mCancelledBy != null) ? (object)myCollectionReceipts.mCancelledBy : (object)DBNull.Value.ToString());

                // An uncancelled receipt carries DateTime.MinValue, which is stored as NULL.
                // FillDataRecord reverses this by leaving the field at its default when the column
                // is NULL.
                Helpers.CreateParameter(dbCommand,
                                        DbType.DateTime,
                                        "@cancelled_date",
                                        (myCollectionReceipts.mCancelledDate != DateTime.MinValue) ? (object)myCollectionReceipts.mCancelledDate : (object)DBNull.Value);

                Helpers.CreateParameter(dbCommand,
                                        DbType.String,
                                        "@cancelled_remarks",
                                        (myCollectionReceipts.mCancelledRemarks != null) ? (object)myCollectionReceipts.mCancelledRemarks : (object)DBNull.Value.ToString());


                // The id and concurrency parameters come from the shared helper and must be added
                // before the command runs. GetBusinessBaseId reads the resulting id back from this
                // command afterwards.
                Helpers.SetSaveParameters(dbCommand, myCollectionReceipts);

                // Step 4. Open a connection
                dbCommand.Connection.Open();

                // Step 5. Execute the command
                int rowsAffected = dbCommand.ExecuteNonQuery();
                // Zero rows means the insert/update touched nothing, which is treated as a
                // concurrency conflict, so the stored procedure must report affected rows for both
                // inserts and updates. If it runs with NOCOUNT on, every save would throw here.
                if (rowsAffected == 0) // will only happen if update is attempted and record has not been modified
                {
                    dbCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update collectionreceipts as it has been updated by someone else");
                }


                // This is read only after a non-zero row count, so a conflicting update never
                // returns an id.
                returnValue = Helpers.GetBusinessBaseId(dbCommand);

                // Step 6. Close the connection
                dbCommand.Connection.Close();
            }
            return returnValue;
        }


        /// <summary>
        /// Delete a collectionreceipts from the database
        /// </summary>
        public static bool Delete(int id)
        {
            int result = 0;
            // Step 1. create the command object.
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                // Step 2. Decide what type of sql statement to execute
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spCollectionReceiptsDeleteSingleItem";

                // Step 3. Create a parameter
                Helpers.CreateParameter(dbCommand,
                                    DbType.Int32,
                                    "@id",
                                    id);

                // Step 4. Open a connection
                dbCommand.Connection.Open();

                // Step 5. Execute the command
                result = dbCommand.ExecuteNonQuery();

                // Step 6. Close the connection
                dbCommand.Connection.Close();
            }

            return result > 0;
        }

        /// <summary>
        /// Converts the resultset into its equivalent
        /// business object property. This will save us a
        /// a lot of coding time from writing each property one at a time.
        /// also we are sure that column names will never change as they
        /// are hardcorded.
        /// </summary>
        private static CollectionReceipts FillDataRecord(IDataRecord myDataRecord)
        {
            CollectionReceipts myCollectionReceipts = new CollectionReceipts();
            myCollectionReceipts.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myCollectionReceipts.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myCollectionReceipts.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myCollectionReceipts.mAccountsReceivableId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("accounts_receivable_id"));
            myCollectionReceipts.mPaymentTypeId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("payment_type_id"));
            myCollectionReceipts.mBankId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("bank_id"));
            myCollectionReceipts.mCheckDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("check_date"));
            myCollectionReceipts.mCheckNo = myDataRecord.GetString(myDataRecord.GetOrdinal("check_no"));
            myCollectionReceipts.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            myCollectionReceipts.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            myCollectionReceipts.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
            myCollectionReceipts.mCheckedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));
            myCollectionReceipts.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            myCollectionReceipts.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
            myCollectionReceipts.mPaymentFor = myDataRecord.GetString(myDataRecord.GetOrdinal("payment_for"));
            myCollectionReceipts.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myCollectionReceipts.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myCollectionReceipts.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            myCollectionReceipts.mCustomerName = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_name"));
            myCollectionReceipts.mAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("address"));
            myCollectionReceipts.mTinNo = myDataRecord.GetString(myDataRecord.GetOrdinal("tin_no"));

            // These columns may be NULL for receipts that were never cancelled or have no
            // signature, and in that case the fields keep their defaults: null, or
            // DateTime.MinValue for the date.
            if (myDataRecord["cancelled_by"] != DBNull.Value)
                myCollectionReceipts.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));

            if (myDataRecord["cancelled_date"] != DBNull.Value)
                myCollectionReceipts.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));

            if (myDataRecord["cancelled_remarks"] != DBNull.Value)
                myCollectionReceipts.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));

            // The signature is read as a raw byte array and assigned directly to the field.
            if (myDataRecord["prepared_by_signature"] != DBNull.Value)
                myCollectionReceipts.mPreparedBySignature = (byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("prepared_by_signature"));

            myCollectionReceipts.mCrvNo = myDataRecord.GetString(myDataRecord.GetOrdinal("crv_no"));

            return myCollectionReceipts;
        }

        /// <summary>
        /// Only the count fields are set, and the column names must match what the table function
        /// returns.
        /// </summary>
        private static CollectionReceipts FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            CollectionReceipts myCollectionReceipts = new CollectionReceipts();
            myCollectionReceipts.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForChecking"));
            myCollectionReceipts.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            myCollectionReceipts.mInvoiced = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Invoiced"));
            myCollectionReceipts.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));
            return myCollectionReceipts;
        }
    }

}
