/*
 * Loads, lists, counts and saves sales debit memo headers through stored procedures and one
 * table-valued function, each call on its own command from AppConfiguration.CreateCommand. An
 * optional date that equals DateTime.MinValue counts as not set. The list and count calls then
 * leave that filter parameter off, while the function call and Save send DBNull instead.
 * FillDataRecord maps full memo rows, including joined display names, and
 * FillDataRecordOfTransactionCount maps rows that carry only per-status counts. A save that
 * affects no row is reported as a concurrency exception.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Static methods only and no fields, so each call builds, runs and closes its own command.
    /// </summary>
    public class SalesDebitMemoDB
    {
        #region "Methods"
        /// <summary>
        /// Returns null when the procedure yields no row; otherwise only the first row is mapped.
        /// FillDataRecord needs the joined name columns, so this procedure's result must carry them
        /// as well.
        /// </summary>
        public static BusinessEntities.SalesDebitMemo GetItem(int salesdebitmemoId)
        {
            BusinessEntities.SalesDebitMemo mySalesDebitMemo = null;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesDebitMemoSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", salesdebitmemoId);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        mySalesDebitMemo = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            return mySalesDebitMemo;
        }

        /// <summary>
        /// Each date bound is sent only when it is set. With neither set, the procedure receives no
        /// parameters at all. When nothing matches, the result is the empty collection created
        /// here, not null.
        /// </summary>
        public static BusinessEntities.SalesDebitMemoCollection GetList(BusinessEntities.SalesDebitMemoCriteria salesdebitmemoCriteria)
        {
            BusinessEntities.SalesDebitMemoCollection mySalesDebitMemos = new BusinessEntities.SalesDebitMemoCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesDebitMemoSearchList";

                // Example: a criteria with only mStartDate set adds @start_date alone, and
                // @end_date is left off the command rather than sent as null.
                if (salesdebitmemoCriteria.mStartDate!= DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", salesdebitmemoCriteria.mStartDate);
                if (salesdebitmemoCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", salesdebitmemoCriteria.mEndDate);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        mySalesDebitMemos = new BusinessEntities.SalesDebitMemoCollection();
                        while (myDataReader.Read())
                        {
                            mySalesDebitMemos.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return mySalesDebitMemos;
        }

        public static int SelectCountForGetList(BusinessEntities.SalesDebitMemoCriteria salesdebitmemoCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesDebitMemoSearchList";

                DbParameter myParameter = myCommand.CreateParameter();
                myParameter.DbType = DbType.Int32;
                myParameter.Direction = ParameterDirection.InputOutput;
                myParameter.ParameterName = "@record_count";
                myParameter.Value = 0;

                myCommand.Parameters.Add(myParameter);

                if (salesdebitmemoCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", salesdebitmemoCriteria.mStartDate);
                if (salesdebitmemoCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", salesdebitmemoCriteria.mEndDate);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Returns a collection of memo objects, one per row of the function's result, each
        /// carrying only status counts rather than memo data. It is plain SQL text that names both
        /// parameters, so both must always be bound. An unset date is therefore sent as DBNull
        /// instead of being left off, as GetList does.
        /// </summary>
        public static BusinessEntities.SalesDebitMemoCollection GetTransactionCount(BusinessEntities.SalesDebitMemoCriteria salesdebitmemoCriteria)
        {
            BusinessEntities.SalesDebitMemoCollection mySalesDebitMemoCollection = new BusinessEntities.SalesDebitMemoCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "SELECT * FROM syBa_fnGetListSalesDebitMemoTransactionCount(@start_date, @end_date)";

                // The cast to object lets the conditional choose between a DateTime and
                // DBNull.Value, which have no common type otherwise. Example: a criteria with only
                // mEndDate set sends NULL for @start_date and the end date for @end_date.
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", salesdebitmemoCriteria.mStartDate != DateTime.MinValue ? (object)salesdebitmemoCriteria.mStartDate : DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", salesdebitmemoCriteria.mEndDate != DateTime.MinValue ? (object)salesdebitmemoCriteria.mEndDate:  DBNull.Value);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        mySalesDebitMemoCollection = new BusinessEntities.SalesDebitMemoCollection();
                        while (myDataReader.Read())
                        {
                            mySalesDebitMemoCollection.Add(FillDataRecordOfTransactionCount(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return mySalesDebitMemoCollection;
        }

        /// <summary>
        /// One procedure serves both insert and update. The memo's columns are added here, the rest
        /// are left to Helpers.SetSaveParameters, and the id from Helpers.GetBusinessBaseId is
        /// returned. The display-name fields filled on read are not sent.
        /// </summary>
        public static int Save(BusinessEntities.SalesDebitMemo mySalesDebitMemo)
        {
            int myReturn = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesDebitMemoInsertUpdateSingleItem";

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@date", mySalesDebitMemo.mDate);
                Helpers.CreateParameter(myCommand, DbType.String, "@number", mySalesDebitMemo.mNumber);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@customer_id", mySalesDebitMemo.mCustomerId);
                Helpers.CreateParameter(myCommand, DbType.String, "@tin", mySalesDebitMemo.mTin);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@sales_invoice_id", mySalesDebitMemo.mSalesInvoiceId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@currency_by_id", mySalesDebitMemo.mCurrencyById);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@amount", mySalesDebitMemo.mAmount);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@attention_id", mySalesDebitMemo.mAttentionId);
                Helpers.CreateParameter(myCommand, DbType.String, "@attention_type", mySalesDebitMemo.mAttentionType);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@prepared_by_id", mySalesDebitMemo.mPreparedById);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@approved_by_id", mySalesDebitMemo.mApprovedById);

                // An unset approval date (DateTime.MinValue) is sent as database null rather than
                // as DateTime.MinValue itself. FillDataRecord in turn skips a null approved_date
                // on read.
                if (mySalesDebitMemo.mApprovedDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@approved_date", mySalesDebitMemo.mApprovedDate);
                else Helpers.CreateParameter(myCommand, DbType.DateTime, "@approved_date", DBNull.Value);

                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", mySalesDebitMemo.mRemarks);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", mySalesDebitMemo.mPost);

                // A null canceller is replaced by DBNull.Value.ToString(), so this parameter
                // always carries a string, never a database null. The date below uses DBNull.Value
                // itself.
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_by", mySalesDebitMemo.mCancelledBy != null ? mySalesDebitMemo.mCancelledBy : DBNull.Value.ToString());

                if (mySalesDebitMemo.mCancelledDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", mySalesDebitMemo.mCancelledDate);
                else Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", DBNull.Value);

                // Same handling as @cancelled_by: a null remark becomes the string from
                // DBNull.Value.ToString().
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_remarks", mySalesDebitMemo.mCancelledRemarks != null ? mySalesDebitMemo.mCancelledRemarks : DBNull.Value.ToString());
                Helpers.CreateParameter(myCommand, DbType.String, "@particulars", mySalesDebitMemo.mParticulars);
                Helpers.SetSaveParameters(myCommand, mySalesDebitMemo);

                myCommand.Connection.Open();
                int myRowsAffected = myCommand.ExecuteNonQuery();

                // Zero affected rows is taken as a lost concurrent update. The connection is
                // closed first, and the method throws instead of returning an id.
                if (myRowsAffected == 0)
                {
                    myCommand.Connection.Close();
                    throw new System.Data.DBConcurrencyException("Can't update salesdebitmemo as it has been updated by someone else");
                }

                // Read from the executed command, so it must come after ExecuteNonQuery.
                myReturn = Helpers.GetBusinessBaseId(myCommand);
                myCommand.Connection.Close();
            }

            return myReturn;
        }

        /// <summary>
        /// True when at least one row was affected. Zero affected rows yields false, not an
        /// exception.
        /// </summary>
        public static bool Delete(int id)
        {
            int myReturn = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesDebitMemoDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();
                myReturn = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return myReturn > 0;
        }

        /// <summary>
        /// Only approved_date and the three cancelled_ columns are checked for DBNull, and when
        /// null the matching field is left unassigned. Every other column is read with an unchecked
        /// typed getter, so each procedure whose rows reach here must return all of them under
        /// these names.
        /// </summary>
        private static BusinessEntities.SalesDebitMemo FillDataRecord(IDataRecord myDataRecord)
        {
            BusinessEntities.SalesDebitMemo mySalesDebitMemo = new BusinessEntities.SalesDebitMemo();
            mySalesDebitMemo.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySalesDebitMemo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            mySalesDebitMemo.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            mySalesDebitMemo.mCustomerId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("customer_id"));
            mySalesDebitMemo.mTin = myDataRecord.GetString(myDataRecord.GetOrdinal("tin"));
            mySalesDebitMemo.mSalesInvoiceId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("sales_invoice_id"));
            mySalesDebitMemo.mCurrencyById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_by_id"));
            mySalesDebitMemo.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            mySalesDebitMemo.mAttentionId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("attention_id"));
            mySalesDebitMemo.mAttentionType = myDataRecord.GetString(myDataRecord.GetOrdinal("attention_type"));
            mySalesDebitMemo.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            mySalesDebitMemo.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));

            // Reading through the name indexer yields DBNull.Value for a database null, which is
            // what each of these checks compares against before calling the typed getter.
            if (myDataRecord["approved_date"] != DBNull.Value) mySalesDebitMemo.mApprovedDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("approved_date"));

            mySalesDebitMemo.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            mySalesDebitMemo.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            mySalesDebitMemo.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            if (myDataRecord["cancelled_by"] != DBNull.Value) mySalesDebitMemo.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if (myDataRecord["cancelled_date"] != DBNull.Value) mySalesDebitMemo.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != DBNull.Value) mySalesDebitMemo.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));

            mySalesDebitMemo.mParticulars = myDataRecord.GetString(myDataRecord.GetOrdinal("particulars"));

            // These four name columns come back with the row, but Save never sends them, so they
            // are read-only on the entity as far as this class goes.
            mySalesDebitMemo.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
            mySalesDebitMemo.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            mySalesDebitMemo.mSalesInvoiceNo = myDataRecord.GetString(myDataRecord.GetOrdinal("salesinvoice_no"));
            mySalesDebitMemo.mCustomerIdName = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_name"));

            return mySalesDebitMemo;
        }

        /// <summary>
        /// Maps one row of counts onto a new entity, leaving every other field as its constructor
        /// set it. The Parked column is stored in mInvoiced, and each column must hold a non-null
        /// Int32.
        /// </summary>
        private static BusinessEntities.SalesDebitMemo FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            BusinessEntities.SalesDebitMemo mySalesDebitMemo = new BusinessEntities.SalesDebitMemo();
            mySalesDebitMemo.mForApproval = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForApproval"));
            mySalesDebitMemo.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Approved"));
            mySalesDebitMemo.mInvoiced = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Parked"));
            mySalesDebitMemo.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            mySalesDebitMemo.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));
            return mySalesDebitMemo;
        }
        #endregion
    }
}
