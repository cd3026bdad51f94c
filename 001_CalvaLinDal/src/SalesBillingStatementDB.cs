/*
 * Reads and writes sales billing statements through stored procedures, and reads two table-valued
 * functions with plain SQL text. Each public method opens its own command and connection, runs one
 * statement and closes the connection, so nothing is shared between calls. The list and count
 * methods send the same @for_si flag and optional date bounds to one search procedure: the list
 * maps rows through FillDataRecord, and the count reads an InputOutput parameter.
 * GetTransactionCount maps its rows through FillDataRecordOfTransactionCount into entities that
 * carry only tallies. Save first requires Validate() to pass, then sends the fields and returns
 * the id the database reports.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

#endregion

namespace CalvaLin.Dal
{
    /// <summary>
    /// All members are static and stateless, and each call creates and closes its own connection,
    /// so the order of calls does not matter.
    /// </summary>
    public class SalesBillingStatementDB
    {
        #region Methods

        /// <summary>
        /// Returns null when no row comes back; only the first row is mapped if there are several.
        /// </summary>
        public static SalesBillingStatement GetItem(int salesbillingstatementId)
        {
            SalesBillingStatement mySalesBillingStatement = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesBillingStatementSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", salesbillingstatementId);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        mySalesBillingStatement = FillDataRecord(myDataReader);
                    }

                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            return mySalesBillingStatement;
        }

        public static SalesBillingStatementCollection GetList(SalesBillingStatementCriteria salesbillingstatementCriteria)
        {
            SalesBillingStatementCollection mySalesBillingStatementCollection = new SalesBillingStatementCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesBillingStatementSearchList";
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@for_si", salesbillingstatementCriteria.mForSi);
                // A bound equal to DateTime.MinValue counts as unset, and its parameter is left
                // off the call entirely rather than sent as NULL. For example, a criteria with
                // only mEndDate set sends @for_si and @end_date.
                if (salesbillingstatementCriteria.mStartDate != null && salesbillingstatementCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", salesbillingstatementCriteria.mStartDate);
                if (salesbillingstatementCriteria.mEndDate != null && salesbillingstatementCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", salesbillingstatementCriteria.mEndDate);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        mySalesBillingStatementCollection = new SalesBillingStatementCollection();

                        while (myDataReader.Read())
                        {
                            mySalesBillingStatementCollection.Add(FillDataRecord(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return mySalesBillingStatementCollection;
        }
        
        public static int SelectCountForGetList(SalesBillingStatementCriteria salesbillingstatementCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesBillingStatementSearchList";

                DbParameter myParameter = myCommand.CreateParameter();
                myParameter.DbType = DbType.Int32;
                myParameter.Direction = ParameterDirection.InputOutput;

                myParameter.ParameterName = "@record_count";
                myParameter.Value = 0;

                myCommand.Parameters.Add(myParameter);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@for_si", salesbillingstatementCriteria.mForSi);
                if (salesbillingstatementCriteria.mStartDate != null && salesbillingstatementCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", salesbillingstatementCriteria.mStartDate);
                if (salesbillingstatementCriteria.mEndDate != null && salesbillingstatementCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", salesbillingstatementCriteria.mEndDate);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // The output value is available only after execution completes; a NULL here would
                // make the int cast throw.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Runs a plain SELECT against a table-valued function and returns every
        /// processed_in_invoice value in the order read, duplicates included. Returns an empty list
        /// when there are no rows.
        /// </summary>
        public static List<int> GetProcessedInInvoiceIds()
        {
            List<int> listOfProcessedInInvoiceIds = new List<int>();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "SELECT processed_in_invoice FROM dbo.syBa_fnGetProcessedInInvoiceIds_SalesBillingStatement()";
                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    while (myDataReader.Read())
                    {
                        // A direct cast, so a NULL in this column throws instead of being skipped.
                        int processedInInvoiceId = (int)myDataReader["processed_in_invoice"];
                        listOfProcessedInInvoiceIds.Add(processedInInvoiceId);
                    }
                }

                myCommand.Connection.Close();
            }

            return listOfProcessedInInvoiceIds;
        }
        
        /// <summary>
        /// Each result row becomes a SalesBillingStatement whose six count fields are filled in.
        /// Its ordinary statement fields stay at the values a new instance starts with.
        /// </summary>
        public static SalesBillingStatementCollection GetTransactionCount(SalesBillingStatementCriteria salesbillingstatementCriteria)
        {
            SalesBillingStatementCollection myCollection = new SalesBillingStatementCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "SELECT * FROM syBa_fnGetListSalesBillingStatementTransactionCount(@start_date, @end_date)";

                // Unlike the search procedure, both parameters are always added, because the query
                // text names @start_date and @end_date; an unset date goes in as DBNull. The cast
                // to object lets both branches of the conditional share a type.
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", salesbillingstatementCriteria.mStartDate != DateTime.MinValue ? salesbillingstatementCriteria.mStartDate : (object)DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", salesbillingstatementCriteria.mEndDate != DateTime.MinValue ? salesbillingstatementCriteria.mEndDate : (object)DBNull.Value);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myCollection = new SalesBillingStatementCollection();

                        while (myDataReader.Read())
                        {
                            myCollection.Add(FillDataRecordOfTransactionCount(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myCollection;
        }

        /// <summary>
        /// Validate() must return true before any command is created. Otherwise
        /// InvalidSaveOperationException is thrown and nothing reaches the database.
        /// </summary>
        public static int Save(SalesBillingStatement mySalesBillingStatement)
        {
            if (!mySalesBillingStatement.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a salesbillingstatement in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int myId = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesBillingStatementInsertUpdateSingleItem";

                #region Parameters
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@date", mySalesBillingStatement.mDate);
                Helpers.CreateParameter(myCommand, DbType.String, "@payment_terms", mySalesBillingStatement.mPaymentTerms);
                // The id and number fields are not sent; the number comes back only through
                // FillDataRecord.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@delivery_receipts_id", mySalesBillingStatement.mDeliveryReceiptsId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@prepared_by_id", mySalesBillingStatement.mPreparedById);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@approved_by_id", mySalesBillingStatement.mApprovedById);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@checked_by_id", mySalesBillingStatement.mCheckedById);
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", mySalesBillingStatement.mRemarks);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@vat_inclusive", mySalesBillingStatement.mVatInclusive);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_cwt", mySalesBillingStatement.mIsCwt);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@cwt_value", mySalesBillingStatement.mCwtValue);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_vat", mySalesBillingStatement.mIsVat);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@vat_value", mySalesBillingStatement.mVatValue);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_exempt", mySalesBillingStatement.mIsExempt);
                Helpers.CreateParameter(myCommand, DbType.String, "@discount_type", mySalesBillingStatement.mDiscountType);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@discount_value", mySalesBillingStatement.mDiscountValue);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", mySalesBillingStatement.mPost);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@mode_of_payment_id", mySalesBillingStatement.mModeOfPaymentId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@shipping_method_id", mySalesBillingStatement.mShippingMethodId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@currency_id", mySalesBillingStatement.mCurrencyId);
                // A null canceller is replaced by DBNull.Value.ToString(), which is a string, so
                // this parameter receives a string value rather than a database NULL.
                // @cancelled_remarks is handled the same way, unlike @cancelled_date.
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_by", mySalesBillingStatement.mCancelledBy??System.DBNull.Value.ToString());
                // DateTime.MinValue stands for "not cancelled" and is sent as a database NULL.
                if (mySalesBillingStatement.mCancelledDate != System.DateTime.MinValue) 
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", mySalesBillingStatement.mCancelledDate); 
                else
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", System.DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_remarks", mySalesBillingStatement.mCancelledRemarks??System.DBNull.Value.ToString());
                // The shared save parameters are added last, and GetBusinessBaseId later reads its
                // result from this same command.
                Helpers.SetSaveParameters(myCommand, mySalesBillingStatement);
                #endregion

                myCommand.Connection.Open();

                int records = myCommand.ExecuteNonQuery();

                // Zero rows affected is treated as a concurrency conflict; the connection is
                // closed before this throws.
                if (records == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update salesbillingstatement as it has been updated by someone else");
                }

                // Reads the id from the executed command, so this call must stay after
                // ExecuteNonQuery; it is skipped when the concurrency exception is thrown.
                myId = Helpers.GetBusinessBaseId(myCommand);
                myCommand.Connection.Close();
            }

            return myId;
        }

        /// <summary>
        /// Returns true when the procedure reports at least one affected row and false otherwise.
        /// </summary>
        public static bool Delete(int id)
        {
            int records = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesBillingStatementDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();

                records = myCommand.ExecuteNonQuery();

                myCommand.Connection.Close();
            }

            return records > 0;
        }

        /// <summary>
        /// Maps one row to an entity, looking every column up by name, so each named column must
        /// exist in the result set. This mapping also carries display values that Save does not
        /// send: the number, dr_no, the three approver names, customer details, shipping method
        /// name and the signature.
        /// </summary>
        private static SalesBillingStatement FillDataRecord(IDataRecord myDataRecord)
        {
            SalesBillingStatement mySalesBillingStatement = new SalesBillingStatement();

            mySalesBillingStatement.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySalesBillingStatement.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            mySalesBillingStatement.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            mySalesBillingStatement.mPaymentTerms = myDataRecord.GetString(myDataRecord.GetOrdinal("payment_terms"));
            mySalesBillingStatement.mDeliveryReceiptsId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("delivery_receipts_id"));
            mySalesBillingStatement.mDRNo = myDataRecord.GetString(myDataRecord.GetOrdinal("dr_no"));
            mySalesBillingStatement.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            mySalesBillingStatement.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            mySalesBillingStatement.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
            // These three name columns may be NULL and map to null. The other string columns use
            // GetString directly and so must not be NULL.
            mySalesBillingStatement.mPreparedByName = myDataRecord.IsDBNull(myDataRecord.GetOrdinal("prepared_by_name")) ? null : myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            mySalesBillingStatement.mApprovedByName = myDataRecord.IsDBNull(myDataRecord.GetOrdinal("approved_by_name")) ? null : myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
            mySalesBillingStatement.mCheckedByName = myDataRecord.IsDBNull(myDataRecord.GetOrdinal("checked_by_name")) ? null : myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));
            mySalesBillingStatement.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            mySalesBillingStatement.mVatInclusive = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("vat_inclusive"));
            mySalesBillingStatement.mIsCwt = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_cwt"));
            mySalesBillingStatement.mCwtValue = myDataRecord.GetInt32(myDataRecord.GetOrdinal("cwt_value"));
            mySalesBillingStatement.mIsVat = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_vat"));
            mySalesBillingStatement.mVatValue = myDataRecord.GetInt32(myDataRecord.GetOrdinal("vat_value"));
            mySalesBillingStatement.mIsExempt = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_exempt"));
            mySalesBillingStatement.mDiscountType = myDataRecord.GetString(myDataRecord.GetOrdinal("discount_type"));
            mySalesBillingStatement.mDiscountValue = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("discount_value"));
            mySalesBillingStatement.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));

            mySalesBillingStatement.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            mySalesBillingStatement.mModeOfPaymentId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("mode_of_payment_id"));
            mySalesBillingStatement.mShippingMethodId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("shipping_method_id"));
            mySalesBillingStatement.mCurrencyId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_id"));
            mySalesBillingStatement.mCustomerName = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_name"));
            mySalesBillingStatement.mCustomerAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_address"));
            mySalesBillingStatement.mCustomerTin = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_tin_no"));
            mySalesBillingStatement.mCustomerTelNo = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_tel_no"));
            mySalesBillingStatement.mShippingMethodName = myDataRecord.GetString(myDataRecord.GetOrdinal("shipping_method_name"));

            // The signature is copied as a raw byte array and set to null when the column is NULL.
            if (myDataRecord["approved_signature"] != System.DBNull.Value)
                mySalesBillingStatement.mApprovedSignature = ((byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("approved_signature")));
            else
                mySalesBillingStatement.mApprovedSignature = null;

            // Each cancellation field is assigned only when its column is not NULL. Otherwise it
            // keeps the new entity's initial value, so for an uncancelled statement Save again
            // sends a NULL @cancelled_date when that value is DateTime.MinValue.
            if (myDataRecord["cancelled_by"] != System.DBNull.Value) mySalesBillingStatement.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if (myDataRecord["cancelled_date"] != System.DBNull.Value) mySalesBillingStatement.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != System.DBNull.Value) mySalesBillingStatement.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));

            return mySalesBillingStatement;
        }

        /// <summary>
        /// Reads only the six integer tally columns ForChecking, ForApproval, Approved, Cancelled,
        /// Invoiced and Total. Any other column in the row is ignored, and a NULL in one of these
        /// six makes GetInt32 throw.
        /// </summary>
        private static SalesBillingStatement FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            SalesBillingStatement myTransactionCount = new SalesBillingStatement();
            
            myTransactionCount.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForChecking"));
            myTransactionCount.mForApproval = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForApproval"));
            myTransactionCount.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Approved"));
            myTransactionCount.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            myTransactionCount.mInvoiced = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Invoiced"));
            myTransactionCount.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));

            return myTransactionCount;
        }

        #endregion
    }
}
