/*
 * Reads and writes sales credit memo headers through stored procedures and a table-valued
 * function, turning result rows into SalesCreditMemo entities. Each method builds its own command
 * from AppConfiguration.CreateCommand, opens the connection, executes and closes the connection
 * explicitly. GetList and SelectCountForGetList share the search procedure and the same optional
 * date filters, with the count coming back through @record_count. GetTransactionCount reuses
 * SalesCreditMemo as a holder for status counts filled by FillDataRecordOfTransactionCount, while
 * GetItem and GetList go through FillDataRecord. DateTime.MinValue means an unset date throughout:
 * filters skip it, Save sends it as DBNull, and FillDataRecord leaves DBNull dates unassigned.
 */
#region

using System;
using System.Data;
using System.Data.Common;
using System.Text;
using CalvaLin.BusinessEntities;

#endregion

namespace CalvaLin.Dal
{
    public class SalesCreditMemoDB
    {
        /// <summary>
        /// Fetches one memo by id. It returns null when no row comes back; otherwise only the first
        /// row is mapped.
        /// </summary>
        public static SalesCreditMemo GetItem(int salescreditmemoId)
        {
            #region Get Item

            SalesCreditMemo salescreditmemo = null;

            using (var myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesCreditMemoSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", salescreditmemoId);

                // The connection is closed by the explicit call after the reader block, not by the
                // using statements.
                myCommand.Connection.Open();
                using (var myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        salescreditmemo = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }

                myCommand.Connection.Close();
            }

            return salescreditmemo;

            #endregion
        }

        /// <summary>
        /// Lists memos within the optional date range. It returns an empty, non-null collection
        /// when nothing matches.
        /// </summary>
        public static SalesCreditMemoCollection GetList(SalesCreditMemoCriteria salescreditmemoCriteria)
        {
            var salescreditmemos = new SalesCreditMemoCollection();

            using (var myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesCreditMemoSearchList";

                // A MinValue date adds no parameter at all, so the procedure runs without that
                // argument. With both dates unset, only the command text is sent.
                if (salescreditmemoCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", salescreditmemoCriteria.mStartDate);

                if (salescreditmemoCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", salescreditmemoCriteria.mEndDate);

                myCommand.Connection.Open();
                using (var myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        salescreditmemos = new SalesCreditMemoCollection();

                        while (myDataReader.Read())
                        {
                            salescreditmemos.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }

                myCommand.Connection.Close();
            }

            return salescreditmemos;
        }

        public static int SelectCountForGetList(SalesCreditMemoCriteria salescreditmemoCriteria)
        {
            using (var myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesCreditMemoSearchList";
                var myDbRecordCount = myCommand.CreateParameter();
                myDbRecordCount.DbType = DbType.Int32;
                myDbRecordCount.Direction = ParameterDirection.InputOutput;
                myDbRecordCount.ParameterName = "@record_count";
                // The parameter is seeded with 0 because InputOutput also sends a value in.
                myDbRecordCount.Value = 0;
                myCommand.Parameters.Add(myDbRecordCount);

                if (salescreditmemoCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", salescreditmemoCriteria.mStartDate);

                if (salescreditmemoCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", salescreditmemoCriteria.mEndDate);

                myCommand.Connection.Open();
                // Any result sets are discarded; the count is taken from the parameter after
                // execution.
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // The unboxing cast throws if the procedure leaves the output as DBNull.
                return (int) (myCommand.Parameters["@record_count"]).Value;
            }
        }

        /// <summary>
        /// Returns one SalesCreditMemo per row of the transaction-count function. Each object
        /// serves only as a carrier for the count fields, not as a real memo.
        /// </summary>
        public static SalesCreditMemoCollection GetTransactionCount(SalesCreditMemoCriteria salescreditmemoCriteria)
        {
            var salescreditmemoCollection = new SalesCreditMemoCollection();

            using (var myCommand = AppConfiguration.CreateCommand())
            {
                // This is a text command because the function is selected from rather than
                // executed as a procedure. Both placeholders in the text need a bound value.
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "SELECT * FROM syBa_fnGetListSalesCreditMemoTransactionCount(@start_date, @end_date)";

                // Unlike the search procedure, both dates are always bound here, and a MinValue
                // date is sent as DBNull. For example, with only an end date set, the function
                // receives (NULL, end).
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date",
                    (salescreditmemoCriteria.mStartDate != DateTime.MinValue
                        ? salescreditmemoCriteria.mStartDate
                        : (object) DBNull.Value));
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", (salescreditmemoCriteria.mEndDate != DateTime.MinValue
                        ? salescreditmemoCriteria.mEndDate
                        : (object) DBNull.Value));

                myCommand.Connection.Open();
                using (var myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        salescreditmemoCollection = new SalesCreditMemoCollection();

                        while (myDataReader.Read())
                        {
                            salescreditmemoCollection.Add(FillDataRecordOfTransactionCount(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }

                myCommand.Connection.Close();
            }

            return salescreditmemoCollection;
        }

        /// <summary>
        /// Inserts or updates a memo through one procedure and returns the id read back by
        /// Helpers.GetBusinessBaseId.
        /// </summary>
        public static int Save(SalesCreditMemo mySalesCreditMemo)
        {
            #region Save

            int salescreditmemoId = 0;

            using (var myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesCreditMemoInsertUpdateSingleItem";

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@date", mySalesCreditMemo.mDate);
                Helpers.CreateParameter(myCommand, DbType.String, "@number", mySalesCreditMemo.mNumber);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@customer_id", mySalesCreditMemo.mCustomerId);
                Helpers.CreateParameter(myCommand, DbType.String, "@tin", mySalesCreditMemo.mTin);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@sales_invoice_id", mySalesCreditMemo.mSalesInvoiceId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@currency_by_id", mySalesCreditMemo.mCurrencyById);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@amount", mySalesCreditMemo.mAmount);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@attention_id", mySalesCreditMemo.mAttentionId);
                Helpers.CreateParameter(myCommand, DbType.String, "@attention_type", mySalesCreditMemo.mAttentionType);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@prepared_by_id", mySalesCreditMemo.mPreparedById);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@approved_by_id", mySalesCreditMemo.mApprovedById);

                // MinValue marks a memo that has no approval date, and it is sent as a database
                // null instead of DateTime.MinValue itself.
                if (mySalesCreditMemo.mApprovedDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@approved_date", mySalesCreditMemo.mApprovedDate);
                else
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@approved_date", DBNull.Value);

                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", mySalesCreditMemo.mRemarks);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", mySalesCreditMemo.mPost);
                // A null mCancelledBy is replaced by the string form of DBNull.Value. This
                // parameter therefore always carries a string rather than a database null, unlike
                // the date parameters.
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_by", mySalesCreditMemo.mCancelledBy != null ? mySalesCreditMemo.mCancelledBy : System.DBNull.Value.ToString());

                // This follows the same MinValue-to-DBNull rule as approved_date, which
                // FillDataRecord mirrors by skipping DBNull when reading.
                if (mySalesCreditMemo.mCancelledDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", mySalesCreditMemo.mCancelledDate);
                else
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", DBNull.Value);

                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_remarks", mySalesCreditMemo.mCancelledRemarks != null ? mySalesCreditMemo.mCancelledRemarks : System.DBNull.Value.ToString());
                Helpers.CreateParameter(myCommand, DbType.String, "@particulars", mySalesCreditMemo.mParticulars);

                // This runs after all memo fields are added; any further parameters come from
                // Helpers.
                Helpers.SetSaveParameters(myCommand, mySalesCreditMemo);

                myCommand.Connection.Open();
                int numberOfRecordAffected = myCommand.ExecuteNonQuery();
                // Zero affected rows is reported as a concurrency conflict. A -1 from a procedure
                // that suppresses row counts is not zero, so it passes.
                if (numberOfRecordAffected == 0)
                {
                    // The connection is closed here because throwing skips the Close further down.
                    myCommand.Connection.Close();
                    throw new System.Data.DBConcurrencyException(
                        "Can't update salescreditmemo as it has been updated by someone else");
                }

                salescreditmemoId = Helpers.GetBusinessBaseId(myCommand);

                myCommand.Connection.Close();
            }

            return salescreditmemoId;

            #endregion
        }

        /// <summary>
        /// Deletes by id. It returns true only when the procedure reports at least one affected
        /// row, and false for 0, or for -1 when counts are suppressed.
        /// </summary>
        public static bool Delete(int id)
        {
            #region Delete

            int intNoOfRowEffected = 0;

            using (var myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesCreditMemoDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();
                intNoOfRowEffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }

            return intNoOfRowEffected > 0;

            #endregion
        }

        /// <summary>
        /// Maps a full memo row by column name, including the display columns approved_by_name,
        /// prepared_by_name, salesinvoice_no and customer_name, which Save never sends. Columns
        /// without a DBNull check must be non-null, or their getter throws.
        /// </summary>
        private static SalesCreditMemo FillDataRecord(IDataRecord myDataRecord)
        {
            var mySalesCreditMemo = new SalesCreditMemo();

            mySalesCreditMemo.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySalesCreditMemo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            mySalesCreditMemo.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            mySalesCreditMemo.mCustomerId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("customer_id"));
            mySalesCreditMemo.mTin = myDataRecord.GetString(myDataRecord.GetOrdinal("tin"));
            mySalesCreditMemo.mSalesInvoiceId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("sales_invoice_id"));
            mySalesCreditMemo.mCurrencyById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_by_id"));
            mySalesCreditMemo.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            mySalesCreditMemo.mAttentionId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("attention_id"));
            mySalesCreditMemo.mAttentionType = myDataRecord.GetString(myDataRecord.GetOrdinal("attention_type"));
            mySalesCreditMemo.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            mySalesCreditMemo.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            // Nullable columns are copied only when present, so a null approved or cancelled date
            // leaves the field at its constructed value. Save turns that value back into DBNull
            // when it is MinValue.
            if (myDataRecord["approved_date"] != DBNull.Value)
                mySalesCreditMemo.mApprovedDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("approved_date"));
            mySalesCreditMemo.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            mySalesCreditMemo.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            mySalesCreditMemo.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            if (myDataRecord["cancelled_by"] != DBNull.Value)
                mySalesCreditMemo.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if (myDataRecord["cancelled_date"] != DBNull.Value)
                mySalesCreditMemo.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != DBNull.Value)
                mySalesCreditMemo.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));
            mySalesCreditMemo.mParticulars = myDataRecord.GetString(myDataRecord.GetOrdinal("particulars"));
            mySalesCreditMemo.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
            mySalesCreditMemo.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            mySalesCreditMemo.mSalesInvoiceNo = myDataRecord.GetString(myDataRecord.GetOrdinal("salesinvoice_no"));
            mySalesCreditMemo.mCustomerIdName = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_name"));
            return mySalesCreditMemo;
        }

        /// <summary>
        /// Maps one row of the count function; note that the column named Parked goes into
        /// mInvoiced. All other memo fields keep their constructed values.
        /// </summary>
        private static SalesCreditMemo FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            var purchases = new SalesCreditMemo
                            {
                                mForApproval = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForApproval")),
                                mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Approved")),
                                mInvoiced = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Parked")),
                                mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled")),
                                mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"))
                            };

            return purchases;
        }
    }
}
