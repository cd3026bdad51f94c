/*
 * Reads five report datasets from stored procedures and turns each result row into a BIRReports
 * entry inside a BIRReportsCollection. Each public method builds a stored-procedure command from
 * AppConfiguration, adds date parameters from the criteria, opens the connection, streams the rows
 * through a reader and hands each row to its matching private mapper. The mappers each fill a
 * different subset of BIRReports fields, so an entry holds meaningful values only for the report
 * it came from. All members are static and each call builds its own command, so no state is shared
 * between calls.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.Collection;
using CalvaLin.BusinessEntities.SearchCriteria;

namespace CalvaLin.Dal
{
    public class BIRReportsDB
    {
        #region private methods
       
        /// <summary>
        /// Maps one inventory-book row. Every column is looked up by name with GetOrdinal, which
        /// throws if the result set lacks that name, so renaming a column in the procedure needs
        /// the matching change here; the typed getters also require quantities as Int32 and money
        /// as Decimal.
        /// </summary>
        private static BIRReports FillDataInventoryBook(IDataRecord myDataRecord)
        {
            BIRReports objInfo = new BIRReports();
            objInfo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            objInfo.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            objInfo.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            objInfo.mBeginningQty = myDataRecord.GetInt32(myDataRecord.GetOrdinal("beginning_qty"));
            objInfo.mBeginningAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("beginning_amount"));
            objInfo.mReceivedQty = myDataRecord.GetInt32(myDataRecord.GetOrdinal("received_qty"));
            objInfo.mReceivedAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("received_amount"));
            objInfo.mIssuedQty = myDataRecord.GetInt32(myDataRecord.GetOrdinal("issued_qty"));
            objInfo.mIssuedPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("issued_price"));
            // The ending_qty column lands in mEndingUnitQty, whose name differs from the column's.
            objInfo.mEndingUnitQty = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ending_qty"));
            objInfo.mEndingUnitCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("ending_unit_cost"));
            objInfo.mEndingTotalCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("ending_total_cost"));
            return objInfo;
        }

        /// <summary>
        /// Maps one sales-journal row; the customer fields, mNetSales and mOutputVat are filled
        /// here and stay at their defaults on entries from other reports.
        /// </summary>
        private static BIRReports FillDataSalesBook(IDataRecord myDataRecord)
        {
            BIRReports objInfo = new BIRReports();
            objInfo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            // The shared tin_no column goes to the customer TIN here but to the supplier TIN in
            // the purchase mapper, so one entry never has both set.
            objInfo.mCustomerTin = myDataRecord.GetString(myDataRecord.GetOrdinal("tin_no"));
            objInfo.mCustomerName = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_name"));
            objInfo.mAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("address"));
            objInfo.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("description"));
            objInfo.mRefNo = myDataRecord.GetString(myDataRecord.GetOrdinal("ref_no"));
            objInfo.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            objInfo.mDiscount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("discount"));
            objInfo.mVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("vat"));
            objInfo.mNetSales = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("net_sales"));
            objInfo.mWithholdingTax = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("withholding_tax"));
            objInfo.mOutputVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("output_vat"));
            return objInfo;
        }

        /// <summary>
        /// Mirrors the sales mapper for purchase rows: same layout except supplier_name,
        /// net_purchase and input_vat, which fill the supplier and purchase fields instead.
        /// </summary>
        private static BIRReports FillDataPurchaseBookLocal(IDataRecord myDataRecord)
        {
            BIRReports objInfo = new BIRReports();
            objInfo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            objInfo.mSuppliersTin = myDataRecord.GetString(myDataRecord.GetOrdinal("tin_no"));
            objInfo.mSuppliersName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            objInfo.mAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("address"));
            objInfo.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("description"));
            objInfo.mRefNo = myDataRecord.GetString(myDataRecord.GetOrdinal("ref_no"));
            objInfo.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            objInfo.mDiscount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("discount"));
            objInfo.mVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("vat"));
            objInfo.mNetPurchase = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("net_purchase"));
            objInfo.mWithholdingTax = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("withholding_tax"));
            objInfo.mInputVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("input_vat"));
            return objInfo;
        }

        /// <summary>
        /// Maps a general-journal row. Unlike the book mappers, the amounts are read with
        /// GetDouble, so the procedure must return them as floating-point columns or the read fails
        /// with a cast error.
        /// </summary>
        private static BIRReports FillDataGeneralJournal(IDataRecord myDataRecord)
        {
            BIRReports objInfo = new BIRReports();
            objInfo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_created"));
            objInfo.mAccountCode = myDataRecord.GetString(myDataRecord.GetOrdinal("account_code"));
            // The trx_no column is stored in mRefNo, the same field the sales and purchase books
            // fill from ref_no.
            objInfo.mRefNo = myDataRecord.GetString(myDataRecord.GetOrdinal("trx_no"));
            objInfo.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            objInfo.mDebitAmount = myDataRecord.GetDouble(myDataRecord.GetOrdinal("debit_amount"));
            objInfo.mCreditAmount = myDataRecord.GetDouble(myDataRecord.GetOrdinal("credit_amount"));
            return objInfo;
        }

        /// <summary>
        /// Maps a general-ledger row whose column names carry an m prefix, unlike the snake_case
        /// names the other procedures return.
        /// </summary>
        private static BIRReports FillDataRecordGeneralLedger(IDataRecord myDataRecord)
        {
            BIRReports objInfo = new BIRReports();
            // Only the calendar date is kept, so 03-15-24 14:30 comes back as 03-15-24 00:00.
            objInfo.mPreparedByDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("mDateCreated")).Date;
            // Here the reference number goes into mTrxNo, not mRefNo as in the journal mapper, so
            // consumers must read the field that matches the report.
            objInfo.mTrxNo = myDataRecord.GetString(myDataRecord.GetOrdinal("mReferenceNo"));
            objInfo.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("mDescription"));
            // Code and title are joined with a spaced hyphen, so code 1010 and title Cash become
            // "1010 - Cash"; both columns must hold strings for GetString to succeed.
            objInfo.mChartOfAccountIdName = myDataRecord.GetString(myDataRecord.GetOrdinal("mAccountCode")) + " - " + myDataRecord.GetString(myDataRecord.GetOrdinal("mAccountTitle"));
            objInfo.mDebitAmount = myDataRecord.GetDouble(myDataRecord.GetOrdinal("mDebitAmount"));
            objInfo.mCreditAmount = myDataRecord.GetDouble(myDataRecord.GetOrdinal("mCreditAmount"));

            return objInfo;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fetches inventory-book rows for the criteria's date range; both dates are always sent,
        /// even when unset, unlike the journal and ledger readers.
        /// </summary>
        public static BIRReportsCollection GetListInventoryBook(BIRReportsCriteria criteria)
        {
            BIRReportsCollection colInfo = new BIRReportsCollection();

            // The command comes from AppConfiguration with a connection attached; the using block
            // disposes the command once reading is done.
            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "syBa_spBIRInventoryBook";
                Helpers.CreateParameter(command, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(command, DbType.DateTime, "@end_date", criteria.mEndDate);

                // ExecuteReader needs an open connection, so opening must come first.
                command.Connection.Open();
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    // With no rows the loop is skipped and the empty collection created above is
                    // returned, so callers get an empty collection, never null.
                    if (dataReader.HasRows)
                    {
                        colInfo = new BIRReportsCollection();
                        // Rows are added in the order the reader yields them, so the collection
                        // keeps the procedure's ordering.
                        while (dataReader.Read())
                        {
                            colInfo.Add(FillDataInventoryBook(dataReader));
                        }
                        dataReader.Close();
                    }
                }
                command.Connection.Close();
            }
            return colInfo;
        }

        /// <summary>
        /// Same flow as the inventory book against the sales-journal procedure, with
        /// FillDataSalesBook mapping each row.
        /// </summary>
        public static BIRReportsCollection GetListSalesBook(BIRReportsCriteria criteria)
        {
            BIRReportsCollection colInfo = new BIRReportsCollection();

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "syBa_spBIRSalesJournal";
                Helpers.CreateParameter(command, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(command, DbType.DateTime, "@end_date", criteria.mEndDate);

                command.Connection.Open();
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        colInfo = new BIRReportsCollection();
                        while (dataReader.Read())
                        {
                            colInfo.Add(FillDataSalesBook(dataReader));
                        }
                        dataReader.Close();
                    }
                }
                command.Connection.Close();
            }
            return colInfo;
        }

        /// <summary>
        /// Same flow against the purchase-journal procedure, mapping rows with
        /// FillDataPurchaseBookLocal.
        /// </summary>
        public static BIRReportsCollection GetListPurchaseBookLocal(BIRReportsCriteria criteria)
        {
            BIRReportsCollection colInfo = new BIRReportsCollection();

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "syBa_spBIRPurchaseJournal";
                Helpers.CreateParameter(command, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(command, DbType.DateTime, "@end_date", criteria.mEndDate);

                command.Connection.Open();
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        colInfo = new BIRReportsCollection();
                        while (dataReader.Read())
                        {
                            colInfo.Add(FillDataPurchaseBookLocal(dataReader));
                        }
                        dataReader.Close();
                    }
                }
                command.Connection.Close();
            }
            return colInfo;
        }

        /// <summary>
        /// Fetches general-journal rows; unlike the three book readers, either date bound may be
        /// left off.
        /// </summary>
        public static BIRReportsCollection GetListGeneralJournal(BIRReportsCriteria criteria)
        {
            BIRReportsCollection colInfo = new BIRReportsCollection();

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "syBa_spBIRGeneralJournal";

                // DateTime.MinValue is the default of an unassigned DateTime, so a start date that
                // was never set sends no @start_date parameter at all rather than the year 0001.
                if (criteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(command, DbType.DateTime, "@start_date", criteria.mStartDate);
                if (criteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(command, DbType.DateTime, "@end_date", criteria.mEndDate);

                command.Connection.Open();
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        colInfo = new BIRReportsCollection();
                        while (dataReader.Read())
                        {
                            colInfo.Add(FillDataGeneralJournal(dataReader));
                        }
                        dataReader.Close();
                    }
                }
                command.Connection.Close();
            }
            return colInfo;
        }

        /// <summary>
        /// Ledger counterpart of the journal reader: same optional date bounds, with rows mapped by
        /// FillDataRecordGeneralLedger.
        /// </summary>
        public static BIRReportsCollection GetListGeneralLedger(BIRReportsCriteria criteria)
        {
            BIRReportsCollection colInfo = new BIRReportsCollection();

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "syBa_spBIRGeneralLedger";

                // Each bound is tested on its own, so giving only an end date sends just
                // @end_date.
                if (criteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(command, DbType.DateTime, "@start_date", criteria.mStartDate);
                if (criteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(command, DbType.DateTime, "@end_date", criteria.mEndDate);

                command.Connection.Open();
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        colInfo = new BIRReportsCollection();
                        while (dataReader.Read())
                        {
                            colInfo.Add(FillDataRecordGeneralLedger(dataReader));
                        }
                        dataReader.Close();
                    }
                }
                command.Connection.Close();
            }

            return colInfo;
        }

        #endregion
    }
}
