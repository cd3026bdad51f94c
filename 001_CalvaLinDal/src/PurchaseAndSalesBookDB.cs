/*
 * Turns purchase-journal report rows returned by SQL Server stored procedures into either
 * PurchaseAndSalesBook entity collections or plain DataTables. The two GetListPurchaseBook methods
 * take their dates, transaction book name and (for the local variant) company id from a
 * PurchaseAndSalesBookCriteria. They run a data reader and map each row through
 * FillDataPurchaseBookLocal. The two GetPurchaseJournalData methods take the same values as plain
 * arguments and let the provider's data adapter fill a new DataTable, so callers get whatever
 * columns the procedure returns. Every method opens and closes its own connection, so calls share
 * no state and need no particular order.
 */
using System;
using System.Data;


namespace CalvaLin.Dal
{
    /// <summary>
    /// Reads purchase-journal report data. Two methods return typed collections through
    /// AppConfiguration.CreateCommand; two return a DataTable filled through the configured
    /// provider's data adapter.
    /// </summary>
    public static class PurchaseAndSalesBookDB
    {
        /// <summary>
        /// Every column it reads must be present and non-null.
        /// </summary>
        private static CalvaLin.BusinessEntities.PurchaseAndSalesBook FillDataRecord(System.Data.IDataRecord myDataRecord)
        {
            // Maps a supplier-oriented journal row with TIN, name, address, VAT and net purchase
            // values; mNetPurchase is read from the column spelled net_purchases, so any procedure
            // feeding this method must use that exact name.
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
        /// Maps one row of the pivoted purchase-journal procedures into an entity, filling the PO,
        /// RR and invoice numbers and the account title; mTrxNo comes from the doc_number column.
        /// GetOrdinal throws when a named column is absent and the typed getters throw on DBNull.
        /// Both list methods therefore depend on their procedures returning all ten columns, with
        /// no nulls.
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
        public static CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection
                      GetListPurchaseBookLocal(CalvaLin.BusinessEntities.PurchaseAndSalesBookCriteria criteria)
        {
            // Created before the query runs, so a result with no rows still returns an empty
            // collection rather than null.
            CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection myCollection = new CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection();

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPIVOTPurchasingJournal-Report";

                // All four parameters are always bound, so whatever the criteria holds, defaults
                // included, is passed to the procedure unchanged; the names must match the
                // procedure's declared parameters.
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
                Helpers.CreateParameter(myCommand, DbType.String, "@transaction_book_name", criteria.mTransactionBookName);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@company_id", criteria.mCompanyId);

                // open the connection
                myCommand.Connection.Open();

                // execute and process the results 
                using (System.Data.Common.DbDataReader myReader = myCommand.ExecuteReader())
                {
                    // The collection is rebuilt only when at least one row came back; otherwise
                    // the empty collection created above is returned.
                    if (myReader.HasRows)
                    {
                        myCollection = new CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection();

                        while (myReader.Read())
                        {
                            // Each Read moves to the next row and a new entity is built from it,
                            // so the collection keeps the order in which the procedure returns
                            // rows.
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
        public static CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection
                      GetListPurchaseBookPettyCash(CalvaLin.BusinessEntities.PurchaseAndSalesBookCriteria criteria)
        {
            CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection myCollection = new CalvaLin.BusinessEntities.PurchaseAndSalesBookCollection();

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = CommandType.StoredProcedure;
                // The petty-cash procedure is mapped with the same FillDataPurchaseBookLocal, so
                // it has to return the same ten column names as the local report procedure.
                myCommand.CommandText = "syBa_spPIVOTPurchasingJournalPettyCash-Report";

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
                // Only three parameters are bound here; unlike GetListPurchaseBookLocal, no
                // @company_id is sent.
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

        public static System.Data.DataTable GetPurchaseJournalData(DateTime startDate, DateTime endDate, string transactionBookName, int company_id)
        {
            System.Data.DataTable myHeaderDatatable = new System.Data.DataTable();

            // Takes its command from AppConfiguration.CreateCommand. The using blocks close the
            // connection even if Fill throws.
            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // The connection is opened before the adapter runs; DbDataAdapter.Fill opens and
                // closes only a connection it finds closed, so this one stays open until the
                // enclosing block disposes it.
                myCommand.Connection.Open();

                using (System.Data.Common.DbConnection cn = myCommand.Connection)
                {
                    // set the stored procedure
                    myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    // This name carries the dbo schema prefix and refers to a different procedure
                    // from the one GetListPurchaseBookLocal calls, so the two methods can return
                    // different shapes.
                    myCommand.CommandText = "dbo.syBa_spPIVOTPurchasingJournal"; // name of the stored procedure

                    // fill the procedure's parameters
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", startDate);
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", endDate);
                    Helpers.CreateParameter(myCommand, DbType.String, "@transaction_book_name", transactionBookName);
                    Helpers.CreateParameter(myCommand, DbType.Int32, "@company_id", company_id);


                    // fill the datatable
                    using (System.Data.Common.DbDataAdapter da = AppConfiguration.CreateDataAdapter(myCommand))
                    {
                        // Fill builds the table's columns from the result set's schema and appends
                        // one DataRow per result row, so the column names the caller sees are
                        // exactly those the procedure emits.
                        da.Fill(myHeaderDatatable);
                    }
                }
            }
            return myHeaderDatatable;
        }
        public static System.Data.DataTable GetPurchaseJournalDataPettyCash(DateTime startDate, DateTime endDate, string transactionBookName,int company_id)
        {
            // A new table is created on every call; if opening the connection or Fill throws, the
            // exception leaves the method and no partly filled table is returned.
            System.Data.DataTable myHeaderDatatable = new System.Data.DataTable();

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.Connection.Open();

                using (System.Data.Common.DbConnection cn = myCommand.Connection)
                {
                    // set the stored procedure
                    myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    // Same flow as GetPurchaseJournalData, differing only in the procedure it
                    // calls.
                    myCommand.CommandText = "dbo.syBa_spPIVOTPurchasingJournal-PettyCash"; // name of the stored procedure

                    // fill the procedure's parameters
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", startDate);
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", endDate);
                    Helpers.CreateParameter(myCommand, DbType.String, "@transaction_book_name", transactionBookName);
                    // Here @company_id is sent, unlike GetListPurchaseBookPettyCash, which binds
                    // only the dates and the book name.
                    Helpers.CreateParameter(myCommand, DbType.Int32, "@company_id", company_id);

                    // fill the datatable
                    using (System.Data.Common.DbDataAdapter da = AppConfiguration.CreateDataAdapter(myCommand))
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
