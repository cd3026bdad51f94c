using System;
using System.Data;
using System.Data.SqlClient;


namespace CalvaLin.Dal
{
    /// <summary>
    /// Reads purchase-journal report data. Two methods return typed collections through
    /// AppConfiguration.CreateCommand; two return a DataTable through a SqlConnection built from
    /// the connection string.
    /// </summary>
    public static class PurchaseAndSalesBookDB
    {
        /// <summary>
        /// Takes a SqlDataReader, not an IDataRecord, so it cannot be fed the DbDataReader used by
        /// the collection methods below. Every column it reads must be present and non-null.
        /// </summary>
        private static CalvaLin.BusinessEntities.PurchaseAndSalesBook FillDataRecord(SqlDataReader myDataRecord)
        {
            CalvaLin.BusinessEntities.PurchaseAndSalesBook myPurchaseAndSalesBook = new CalvaLin.BusinessEntities.PurchaseAndSalesBook();

            myPurchaseAndSalesBook.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myPurchaseAndSalesBook.mSuppliersTin = myDataRecord.GetString(myDataRecord.GetOrdinal("suppliers_tin"));
            myPurchaseAndSalesBook.mSuppliersName = myDataRecord.GetString(myDataRecord.GetOrdinal("suppliers_name"));
            myPurchaseAndSalesBook.mAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("address"));
            myPurchaseAndSalesBook.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("description"));
            myPurchaseAndSalesBook.mRefNo = myDataRecord.GetString(myDataRecord.GetOrdinal("ref_no"));
            myPurchaseAndSalesBook.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            myPurchaseAndSalesBook.mVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("vat"));
            myPurchaseAndSalesBook.mNetPurchase = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("net_purchases"));
            myPurchaseAndSalesBook.mTransactionBookName = myDataRecord.GetString(myDataRecord.GetOrdinal("transaction_book_name"));

            return myPurchaseAndSalesBook;
        }

        #region PIVOT Stored Procedure from SQL Server
        /// <summary>
        /// Shared row mapper for both the normal and the petty cash report procedures. Both result
        /// sets must supply all of these columns, none of them null.
        /// </summary>
        private static CalvaLin.BusinessEntities.PurchaseAndSalesBook FillDataPurchaseBookLocal(System.Data.IDataRecord myDataRecord)
        {
            CalvaLin.BusinessEntities.PurchaseAndSalesBook myPurchaseAndSalesBook = new CalvaLin.BusinessEntities.PurchaseAndSalesBook();

            myPurchaseAndSalesBook.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myPurchaseAndSalesBook.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myPurchaseAndSalesBook.mTin = myDataRecord.GetString(myDataRecord.GetOrdinal("tin"));
            myPurchaseAndSalesBook.mPOnumber = myDataRecord.GetString(myDataRecord.GetOrdinal("po_number"));
            myPurchaseAndSalesBook.mRRnumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_number"));
            myPurchaseAndSalesBook.mInvoicenumber = myDataRecord.GetString(myDataRecord.GetOrdinal("invoice_number"));
            myPurchaseAndSalesBook.mTrxNo = myDataRecord.GetString(myDataRecord.GetOrdinal("doc_number"));
            myPurchaseAndSalesBook.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("description"));
            myPurchaseAndSalesBook.mAccountTitle = myDataRecord.GetString(myDataRecord.GetOrdinal("account_title"));
            myPurchaseAndSalesBook.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));

            return myPurchaseAndSalesBook;
        }
        #region Modified GetListPurchaseBookLocal
        /// <summary>
        /// Every criteria value is sent as given, with no MinValue or null screening, so the caller
        /// must fill the dates, book name and company.
        /// </summary>
        public static CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection
                      GetListPurchaseBookLocal(CalvaLin.BusinessEntities.PurchaseAndSalesBookCriteria criteria)
        {
            CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection myCollection = new CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection();

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPIVOTPurchasingJournal-Report";

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
                Helpers.CreateParameter(myCommand, DbType.String, "@transaction_book_name", criteria.mTransactionBookName);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@company_id", criteria.mCompanyId);

                // open the connection
                myCommand.Connection.Open();

                // execute and process the results 
                using (System.Data.Common.DbDataReader myReader = myCommand.ExecuteReader())
                {
                    // With no rows the empty collection made at the start is returned, never null.
                    if (myReader.HasRows)
                    {
                        myCollection = new CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection();

                        while (myReader.Read())
                        {
                            myCollection.Add(FillDataPurchaseBookLocal(myReader));
                        }

                        myReader.Close();
                    }
                }

                // close the connection
                myCommand.Connection.Close();
            }
            return myCollection;
        }
        #endregion
        #region Added GetListPurchaseBookPettyCash 09.09.2014
        /// <summary>
        /// Unlike GetListPurchaseBookLocal, no company parameter is sent; the filters are the
        /// period and the book name only.
        /// </summary>
        public static CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection
                      GetListPurchaseBookPettyCash(CalvaLin.BusinessEntities.PurchaseAndSalesBookCriteria criteria)
        {
            CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection myCollection = new CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection();

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPIVOTPurchasingJournalPettyCash-Report";

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
                Helpers.CreateParameter(myCommand, DbType.String, "@transaction_book_name", criteria.mTransactionBookName);

                // open the connection
                myCommand.Connection.Open();

                // execute and process the results 
                using (System.Data.Common.DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.HasRows)
                    {
                        myCollection = new CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection();

                        while (myReader.Read())
                        {
                            // Reuses the mapper for the non-petty-cash report, so this procedure
                            // must return the same column names.
                            myCollection.Add(FillDataPurchaseBookLocal(myReader));
                        }

                        myReader.Close();
                    }
                }

                // close the connection
                myCommand.Connection.Close();
            }
            return myCollection;
        }
        #endregion

        /// <summary>
        /// Returns whatever columns the procedure produces, loaded into an untyped DataTable.
        /// Callers read the columns by name from the result, not through an entity.
        /// </summary>
        public static System.Data.DataTable GetPurchaseJournalData(DateTime startDate, DateTime endDate, string transactionBookName, int company_id)
        {
            System.Data.DataTable myHeaderDatatable = new System.Data.DataTable();

            // Opens its own connection instead of using AppConfiguration.CreateCommand. The using
            // blocks close it even if Fill throws.
            using (SqlConnection cn = new SqlConnection(AppConfiguration.ConnectionString))
            {
                cn.Open();

                using (System.Data.SqlClient.SqlCommand myCommand = cn.CreateCommand())
                {
                    // set the stored procedure
                    myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    myCommand.CommandText = "dbo.syBa_spPIVOTPurchasingJournal"; // name of the stored procedure

                    // fill the procedure's parameters
                    myCommand.Parameters.AddWithValue("@start_date", startDate);
                    myCommand.Parameters.AddWithValue("@end_date", endDate);
                    myCommand.Parameters.AddWithValue("@transaction_book_name", transactionBookName);
                    myCommand.Parameters.AddWithValue("@company_id", company_id);


                    // fill the datatable
                    using (SqlDataAdapter da = new SqlDataAdapter(myCommand))
                    {
                        // The connection is already open, so Fill uses it and leaves it open; the
                        // using block above closes it.
                        da.Fill(myHeaderDatatable);
                    }
                }
            }
            return myHeaderDatatable;
        }
        /// <summary>
        /// Same steps as GetPurchaseJournalData against the petty cash procedure, including the
        /// company filter that GetListPurchaseBookPettyCash does not send.
        /// </summary>
        public static System.Data.DataTable GetPurchaseJournalDataPettyCash(DateTime startDate, DateTime endDate, string transactionBookName,int company_id)
        {
            System.Data.DataTable myHeaderDatatable = new System.Data.DataTable();

            using (SqlConnection cn = new SqlConnection(AppConfiguration.ConnectionString))
            {
                cn.Open();

                using (System.Data.SqlClient.SqlCommand myCommand = cn.CreateCommand())
                {
                    // set the stored procedure
                    myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    myCommand.CommandText = "dbo.syBa_spPIVOTPurchasingJournal-PettyCash"; // name of the stored procedure

                    // fill the procedure's parameters
                    myCommand.Parameters.AddWithValue("@start_date", startDate);
                    myCommand.Parameters.AddWithValue("@end_date", endDate);
                    // As above, a null book name passed through AddWithValue reaches the procedure
                    // as a missing parameter, not as a database null.
                    myCommand.Parameters.AddWithValue("@transaction_book_name", transactionBookName);
                    myCommand.Parameters.AddWithValue("@company_id", company_id);

                    // fill the datatable
                    using (SqlDataAdapter da = new SqlDataAdapter(myCommand))
                    {
                        da.Fill(myHeaderDatatable);
                    }
                }
            }
            return myHeaderDatatable;
        }
        #endregion


    }
}
