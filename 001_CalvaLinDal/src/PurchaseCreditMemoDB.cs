/*
 * Reads and writes PurchaseCreditMemo records through stored procedures plus one table-valued
 * function. Each static call opens and closes the command's connection. A start or end date equal
 * to DateTime.MinValue counts as unset: GetList and the count leave that parameter out, while
 * GetTransactionCount sends it as DBNull. FillDataRecord builds a full memo from a row, including
 * joined display names that Save does not write back. FillDataRecordOfTransactionCount builds a
 * memo that carries only status counts. Save turns unset cancellation fields into DBNull or a
 * substitute string and treats zero affected rows as a concurrency conflict.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class PurchaseCreditMemoDB
    {
        #region GetItem()

        public static PurchaseCreditMemo GetItem(int purchasecreditmemoId)
        {
            // Stays null when no row matches the id; only the first returned row is mapped.
            PurchaseCreditMemo myPurchaseCreditMemo = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseCreditMemoSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", purchasecreditmemoId);
                            
                myCommand.Connection.Open();

 
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myPurchaseCreditMemo = FillDataRecord(myDataReader);
                    }

                    myDataReader.Close();
                }

                myCommand.Connection.Close();
            }

            return myPurchaseCreditMemo;
        }

        #endregion

        #region GetList()

        public static PurchaseCreditMemoCollection GetList(PurchaseCreditMemoCriteria purchasecreditmemoCriteria)
        {
            // An empty collection is returned when the search has no rows, never null.
            PurchaseCreditMemoCollection myPurchaseCreditMemoCollection = new PurchaseCreditMemoCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseCreditMemoSearchList";

                // A DateTime.MinValue start date means no lower bound, so the parameter is
                // omitted; the end date below follows the same rule.
                if (purchasecreditmemoCriteria.mStartDate != DateTime.MinValue)
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", purchasecreditmemoCriteria.mStartDate);
            
                if (purchasecreditmemoCriteria.mEndDate != DateTime.MinValue)
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", purchasecreditmemoCriteria.mEndDate);

                // @current_user is always added from mUserId, including when it is 0.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@current_user", purchasecreditmemoCriteria.mUserId);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchaseCreditMemoCollection = new PurchaseCreditMemoCollection();

                        while (myDataReader.Read())
                        {
                            myPurchaseCreditMemoCollection.Add(FillDataRecord(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }

                myCommand.Connection.Close();
            }

            return myPurchaseCreditMemoCollection;
        }

        #endregion

        #region SelectCountForGetList()

        /// <summary>
        /// Sends the same date range as GetList, so the count matches the list.
        /// </summary>
        public static int SelectCountForGetList(PurchaseCreditMemoCriteria purchasecreditmemoCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseCreditMemoSearchList";

                // In-out count parameter, seeded with 0 and read back after the command runs.
                DbParameter outParam = myCommand.CreateParameter();
                outParam.DbType = DbType.Int32;
                outParam.Direction = ParameterDirection.InputOutput;
                outParam.ParameterName = "@record_count";
                outParam.Value = 0;
                myCommand.Parameters.Add(outParam);

                // Only the two date filters are added here; unlike GetList, this call passes no
                // @current_user parameter.
                if (purchasecreditmemoCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", purchasecreditmemoCriteria.mStartDate);
                if (purchasecreditmemoCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", purchasecreditmemoCriteria.mEndDate);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // Unboxing to int needs an Int32 in the parameter; a DBNull value would throw
                // InvalidCastException.
                return (int)myCommand.Parameters["@record_count"].Value;

            }
        }

        #endregion

        #region GetTransactionCount()

        public static PurchaseCreditMemoCollection GetTransactionCount(PurchaseCreditMemoCriteria purchasecreditmemoCriteria)
        {
            PurchaseCreditMemoCollection myPurchaseCreditMemoCollection = new PurchaseCreditMemoCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // Plain text is used because the table-valued function is queried with SELECT
                // rather than called as a procedure.
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "SELECT * FROM syBa_fnGetListPurchaseCreditMemoTransactionCount(@start_date, @end_date)";

                // Both arguments appear in the query text, so both parameters are always added,
                // and an unset date goes as DBNull.Value. The (object) cast gives the conditional
                // operator one type for its DateTime and DBNull branches.
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", (purchasecreditmemoCriteria.mStartDate != DateTime.MinValue) ? (object)purchasecreditmemoCriteria.mStartDate : DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", (purchasecreditmemoCriteria.mEndDate != DateTime.MinValue) ? (object)purchasecreditmemoCriteria.mEndDate : DBNull.Value);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchaseCreditMemoCollection = new PurchaseCreditMemoCollection();

                        while (myDataReader.Read())
                        {
                            // Rows are mapped by FillDataRecordOfTransactionCount, so the returned
                            // memos hold only count fields, not memo data.
                            myPurchaseCreditMemoCollection.Add(FillDataRecordOfTransactionCount(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }

                myCommand.Connection.Close();
            }

            return myPurchaseCreditMemoCollection;
        }

        #endregion

        #region Save()

        public static int Save(PurchaseCreditMemo myPurchaseCreditMemo)
        {
            int resultId = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseCreditMemoInsertUpdateSingleItem";
                                                                    
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@date", myPurchaseCreditMemo.mDate);
                Helpers.CreateParameter(myCommand, DbType.String, "@number", myPurchaseCreditMemo.mNumber);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@supplier_id", myPurchaseCreditMemo.mSupplierId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@purchase_order_id", myPurchaseCreditMemo.mPurchaseOrderId);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@amount", myPurchaseCreditMemo.mAmount);
                Helpers.CreateParameter(myCommand, DbType.String, "@particulars", myPurchaseCreditMemo.mParticulars);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@prepared_by_id", myPurchaseCreditMemo.mPreparedById);
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myPurchaseCreditMemo.mRemarks);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myPurchaseCreditMemo.mPost);       
                // A null mCancelledBy is replaced with DBNull.Value.ToString(), so this parameter
                // always receives a string object.
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_by", myPurchaseCreditMemo.mCancelledBy ?? DBNull.Value.ToString());
                // An unset cancellation date (DateTime.MinValue) is sent as DBNull.Value rather
                // than as the MinValue date itself.
                if (myPurchaseCreditMemo.mCancelledDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", myPurchaseCreditMemo.mCancelledDate);
                else
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", DBNull.Value);

                // Same null substitution as @cancelled_by, applied to the cancellation remarks.
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_remarks", myPurchaseCreditMemo.mCancelledRemarks ?? DBNull.Value.ToString());


                // Helpers.SetSaveParameters adds its parameters from the same memo after all the
                // field-specific ones.
                Helpers.SetSaveParameters(myCommand, myPurchaseCreditMemo);

                myCommand.Connection.Open();
                int rowsAffected = myCommand.ExecuteNonQuery();

                // Zero affected rows counts as a conflict; the connection is closed first because
                // throwing skips the Close further down.
                if (rowsAffected == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update purchasedebitmemo as it has been updated by someone else");
                }

                // The id is read from the command only after the execute has affected at least one
                // row.
                resultId = Helpers.GetBusinessBaseId(myCommand);

                myCommand.Connection.Close();
            }

            return resultId;
        }

        #endregion

        #region Delete()

        public static bool Delete(int id)
        {
            int rowsAffected = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseCreditMemoDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                              
                myCommand.Connection.Open();
                rowsAffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }

            // True when at least one row was deleted; a missing id gives false rather than an
            // exception.
            return (rowsAffected > 0);
        }

        #endregion

        #region FillDataRecord()

        private static PurchaseCreditMemo FillDataRecord(IDataRecord myDataRecord)
        {       
            PurchaseCreditMemo myPurchaseCreditMemo = new PurchaseCreditMemo();

            // Columns are looked up by name. Apart from the three cancellation columns, each is
            // read without a null check and must hold a non-null value of the matching type.
            myPurchaseCreditMemo.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));

            myPurchaseCreditMemo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myPurchaseCreditMemo.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myPurchaseCreditMemo.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            myPurchaseCreditMemo.mPurchaseOrderId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_order_id"));
            myPurchaseCreditMemo.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            myPurchaseCreditMemo.mParticulars = myDataRecord.GetString(myDataRecord.GetOrdinal("particulars"));
            myPurchaseCreditMemo.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            myPurchaseCreditMemo.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myPurchaseCreditMemo.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));

            myPurchaseCreditMemo.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            // Only the cancellation columns are checked against DBNull; when null, each field
            // keeps the value the new memo was created with.
            if (myDataRecord["cancelled_by"] != DBNull.Value) myPurchaseCreditMemo.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if (myDataRecord["cancelled_date"] != DBNull.Value) myPurchaseCreditMemo.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != DBNull.Value) myPurchaseCreditMemo.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));

            // These joined display values come from the row but are not parameters of Save, so
            // they only flow out of the database.
            myPurchaseCreditMemo.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            myPurchaseCreditMemo.mReceivingNo = myDataRecord.GetString(myDataRecord.GetOrdinal("receiving_no"));
            myPurchaseCreditMemo.mSupplierIdName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            myPurchaseCreditMemo.mPurchaseOrderNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_order_number"));

            return myPurchaseCreditMemo;
        }

        /// <summary>
        /// Builds a memo carrying only status counts; all other fields keep their defaults. Columns
        /// map by name: ForParking to mForChecking, Parked to mApproved, and Cancelled and Total to
        /// their namesakes.
        /// </summary>
        private static PurchaseCreditMemo FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            PurchaseCreditMemo myPurchaseCreditMemo = new PurchaseCreditMemo();

            myPurchaseCreditMemo.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForParking"));
            myPurchaseCreditMemo.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Parked"));
            myPurchaseCreditMemo.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            myPurchaseCreditMemo.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));

            return myPurchaseCreditMemo;
        }

        #endregion
    }
}
