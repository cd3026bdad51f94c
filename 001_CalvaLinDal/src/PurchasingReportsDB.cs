/*
 * Reads purchasing report data from the database into PurchasingReportsCollection objects. Each
 * public GetList method creates a text command, binds values taken from a
 * PurchasingReportsCriteria, opens the command's connection and streams the rows through a
 * matching private FillData mapper. Most methods select from a table-valued function, while the
 * two control-number methods select from a table named in the criteria. Every mapper copies named
 * columns into a new PurchasingReports entity, so each report fills only the fields its columns
 * supply and leaves the others as the constructor set them. The class shares no state except the
 * compiled table-name pattern. When a query returns no rows, or a table name is rejected, the
 * caller gets an empty collection rather than null.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;

using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.Collection;

namespace CalvaLin.Dal
{
    public class PurchasingReportsDB
    {
        /// <summary>
        /// Pattern for identifiers that are spliced into SQL text. It allows one or more letters,
        /// digits, underscores, dots or square brackets, and it is anchored at both ends so the
        /// whole string must match. For example, "dbo.[rr_header]" matches, while "rr header" and
        /// "rr;x" fail because the space and the semicolon are outside the set.
        /// </summary>
        private static readonly Regex SafeTableName = new Regex(@"^[A-Za-z0-9_.\[\]]+$");

        /// <summary>
        /// Guard for the control-number queries, which format the table name into the command text
        /// instead of binding it. Null and empty names fail before the regex runs, so IsMatch is
        /// never given null.
        /// </summary>
        private static bool IsSafeTableName(string tableName)
        {
            return !string.IsNullOrEmpty(tableName) && SafeTableName.IsMatch(tableName);
        }

        /// <summary>
        /// Maps one purchase order register row. Each column is found by name through GetOrdinal,
        /// so the function's result must keep these exact column names, but their order does not
        /// matter. The typed getters do not convert NULL, so each column has to carry a value of
        /// the matching type.
        /// </summary>
        private static PurchasingReports FillDataPurchaseOrderRegister(IDataRecord myDataRecord)
        {
            PurchasingReports myPurchasingReports = new PurchasingReports();
            myPurchasingReports.mInvoiceNo = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_invoice_no"));
            myPurchasingReports.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myPurchasingReports.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("order_date"));
            myPurchasingReports.mGoodThruDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("good_thru_date"));
			// The supplier code and supplier name land in separate fields, while most other
			// mappers keep only a supplier name.
			myPurchasingReports.mSupplierCode = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_code"));
            myPurchasingReports.mSupplier = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            myPurchasingReports.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            return myPurchasingReports;
        }

        /// <summary>
        /// Maps one transaction history row. Header columns (number, date, payment terms, supplier)
        /// and line columns (item description, quantity, unit price, currency, amount) end up
        /// together in one entity.
        /// </summary>
        private static PurchasingReports FillDataSupplierTransactionHistory(IDataRecord myDataRecord)
        {
            PurchasingReports myPurchasingReports = new PurchasingReports();
            myPurchasingReports.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myPurchasingReports.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("order_date"));
            myPurchasingReports.mPaymentTerms = myDataRecord.GetString(myDataRecord.GetOrdinal("payment_terms"));
            myPurchasingReports.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("item_description"));
            myPurchasingReports.mQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            myPurchasingReports.mPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("unit_price"));
            myPurchasingReports.mCurrency = myDataRecord.GetString(myDataRecord.GetOrdinal("currency"));
            myPurchasingReports.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
			// The supplier comes from supplier_by_name here, not supplier_name as in the register
			// mapper, so the two functions must name this column differently.
			myPurchasingReports.mSupplier = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_by_name"));
            return myPurchasingReports;
        }

		/// <summary>
		/// Maps a row that traces a request through ordering to receiving. The PR, PO and RR
		/// numbers sit side by side in one entity. The PR quantity goes into mQty, and the PO and
		/// RR quantities go into their own fields.
		/// </summary>
		private static PurchasingReports FillDataPRtoRRHistory(IDataRecord myDataRecord)
        {
            PurchasingReports myPurchasingReports = new PurchasingReports();
            myPurchasingReports.mPRNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("pr_no"));
            // The code column is stored in mDescription, because this mapper sets no separate code
            // field.
            myPurchasingReports.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myPurchasingReports.mQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("pr_qty"));
            myPurchasingReports.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("pr_unit"));
            myPurchasingReports.mPONumber = myDataRecord.GetString(myDataRecord.GetOrdinal("po_no"));
            myPurchasingReports.mSupplier = myDataRecord.GetString(myDataRecord.GetOrdinal("po_supplier_name"));
            myPurchasingReports.mPOQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("po_qty"));
            myPurchasingReports.mRRNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_no"));
            // rr_date is read with GetString, so the function must return it as text. This differs
            // from mDate, which the other mappers fill through GetDateTime.
            myPurchasingReports.mRRDate = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_date"));
            myPurchasingReports.mRRQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("rr_qty"));
            return myPurchasingReports;
        }

		/// <summary>
		/// Maps a supplier master record. vat_registered is read with GetBoolean, so the column
		/// must come back as a bit or boolean value, not as text.
		/// </summary>
		private static PurchasingReports FillDataSupplierMasterList(IDataRecord myDataRecord)
        {
            PurchasingReports myPurchasingReports = new PurchasingReports();
            myPurchasingReports.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myPurchasingReports.mSupplier = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myPurchasingReports.mTin = myDataRecord.GetString(myDataRecord.GetOrdinal("tin"));
            myPurchasingReports.mAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("address"));
            myPurchasingReports.mContactNo = myDataRecord.GetString(myDataRecord.GetOrdinal("contact_no"));
            myPurchasingReports.mEmailAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("email_address"));
            myPurchasingReports.mIsVatRegister = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("vat_registered"));
            myPurchasingReports.mAtcCode = myDataRecord.GetString(myDataRecord.GetOrdinal("atc_code"));
            return myPurchasingReports;
        }

		/// <summary>
		/// Maps a ranked supplier row. The summed total_amount is stored in mAmount, the same field
		/// the register mapper uses for a single order amount.
		/// </summary>
		private static PurchasingReports FillDataTopSupplierList(IDataRecord myDataRecord)
        {
            PurchasingReports myPurchasingReports = new PurchasingReports();
            myPurchasingReports.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myPurchasingReports.mSupplier = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myPurchasingReports.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("total_amount"));
            return myPurchasingReports; 
        }

		/// <summary>
		/// Maps a ranked item row. The item name goes into mDescription, and the summed quantity
		/// and amount go into mQty and mAmount.
		/// </summary>
		private static PurchasingReports FillDataTopItemList(IDataRecord myDataRecord)
        {
            PurchasingReports myPurchasingReports = new PurchasingReports();
            myPurchasingReports.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myPurchasingReports.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myPurchasingReports.mQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("total_quantity"));
            myPurchasingReports.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("total_amount"));
            return myPurchasingReports;
        }

		/// <summary>
		/// Maps a purchase order listing row. The date column here is named date, not order_date,
		/// and the status text comes from trx_status.
		/// </summary>
		private static PurchasingReports FillDataPurchaseOrderList(IDataRecord myDataRecord)
        {
            PurchasingReports myPurchasingReports = new PurchasingReports();
            myPurchasingReports.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myPurchasingReports.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myPurchasingReports.mSupplier = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_by_name"));
            myPurchasingReports.mPaymentTerms = myDataRecord.GetString(myDataRecord.GetOrdinal("payment_terms"));
            myPurchasingReports.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("total_amount"));
            myPurchasingReports.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("trx_status"));
            return myPurchasingReports;
        }

		/// <summary>
		/// Maps a receiving listing row. posted_by_name is stored as mReceivedByName, and no amount
		/// column is read.
		/// </summary>
		private static PurchasingReports FillDataReceivingList(IDataRecord myDataRecord)
        {
            PurchasingReports myPurchasingReports = new PurchasingReports();
            myPurchasingReports.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myPurchasingReports.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myPurchasingReports.mSupplier = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_by_name"));
            myPurchasingReports.mInvoiceNo = myDataRecord.GetString(myDataRecord.GetOrdinal("invoice_no"));
            myPurchasingReports.mReceivedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("posted_by_name"));
            myPurchasingReports.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("trx_status"));
            return myPurchasingReports;
        }

        /// <summary>
        /// Maps the id and number pair used by the control-number lookups. id is read with
        /// GetInt32, so the table's id column must be a 32-bit integer.
        /// </summary>
        private static PurchasingReports FillDataControlNo(IDataRecord myDataRecord)
        {
            PurchasingReports myPurchasingReports = new PurchasingReports();
            myPurchasingReports.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myPurchasingReports.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            return myPurchasingReports;
        }

        /// <summary>
        /// Runs the register function for the criteria's start and end dates and maps every
        /// returned row with the register mapper.
        /// </summary>
        public static PurchasingReportsCollection GetListPurchaseOrderRegister(PurchasingReportsCriteria criteria)
        {
            // Created up front so that the method still returns an empty, non-null collection when
            // the reader has no rows.
            PurchasingReportsCollection myPurchasingReportsCollection = new PurchasingReportsCollection();

            // A new command is created on every call and disposed when this block ends, so no
            // command or connection is kept between calls.
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                // The @ names in this text must match the parameter names created below. The
                // values travel as parameters and are not part of the SQL string.
                myCommand.CommandText = "SELECT * FROM syBa_fnGetListPurchaseOrderRegister(@start_date, @end_date)";

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);

                // The connection is opened only after the text and parameters are set, and it
                // stays open just for the read below.
                myCommand.Connection.Open();

                // The reader is disposed at the end of this block even when no rows are read or a
                // mapper throws.
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    // With an empty result the loop is skipped, and the method returns the
                    // collection created at the start.
                    if (myDataReader.HasRows)
                    {
                        myPurchasingReportsCollection = new PurchasingReportsCollection();

                        // The reader itself is passed as the IDataRecord, so each mapper must copy
                        // its values out before the next Read moves to another row.
                        while (myDataReader.Read())
                        {
                            myPurchasingReportsCollection.Add(FillDataPurchaseOrderRegister(myDataReader));
                        }

                        // This only runs when rows exist. With no rows, the reader is closed by
                        // the using block's disposal instead.
                        myDataReader.Close();
                    }
                }
                // This runs after the reader's block has disposed it, so the connection closes
                // with no reader still attached.
                myCommand.Connection.Close();
            }

            return myPurchasingReportsCollection;
        }

        /// <summary>
        /// Same flow as the register, with a third parameter for the supplier name. mSupplier is
        /// passed unchanged here, without the empty-string substitution used by the two listing
        /// methods.
        /// </summary>
        public static PurchasingReportsCollection GetListSupplierTransactionHistory(PurchasingReportsCriteria criteria)
        {
            PurchasingReportsCollection myPurchasingReportsCollection = new PurchasingReportsCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                // The three placeholders are positional arguments of the function, so their order
                // here must follow the function's signature.
                myCommand.CommandText = "SELECT * FROM syBa_fnGetListSupplierTransactionHistory(@start_date, @end_date, @supplier_name)";

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
				Helpers.CreateParameter(myCommand, DbType.String, "@supplier_name", criteria.mSupplier);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchasingReportsCollection = new PurchasingReportsCollection();

                        while (myDataReader.Read())
                        {
                            myPurchasingReportsCollection.Add(FillDataSupplierTransactionHistory(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myPurchasingReportsCollection;
        }

		/// <summary>
		/// Runs the PR to RR function for a date range that is narrowed by a transaction type
		/// string and a from and to transaction number.
		/// </summary>
		public static PurchasingReportsCollection GetListPRtoRRHistory(PurchasingReportsCriteria criteria)
        {
            PurchasingReportsCollection myPurchasingReportsCollection = new PurchasingReportsCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                // The five arguments are positional, so reordering the placeholders changes which
                // criteria value the function treats as each filter.
                myCommand.CommandText = @"SELECT * FROM syBa_fnGetListPRtoRRHistory(@start_date, @end_date, @filter_trx, @trx_no_from, @trx_no_to)";

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
				// module_type is sent as the @filter_trx argument. The from and to numbers below
				// are sent as strings, so their comparison happens inside the function.
				Helpers.CreateParameter(myCommand, DbType.String, "@filter_trx", criteria.module_type);
				Helpers.CreateParameter(myCommand, DbType.String, "@trx_no_from", criteria.trx_no_from);
				Helpers.CreateParameter(myCommand, DbType.String, "@trx_no_to", criteria.trx_no_to);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchasingReportsCollection = new PurchasingReportsCollection();

                        while (myDataReader.Read())
                        {
                            myPurchasingReportsCollection.Add(FillDataPRtoRRHistory(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myPurchasingReportsCollection;
        }

		/// <summary>
		/// Runs the supplier master list function with a single string filter and no date range.
		/// </summary>
		public static PurchasingReportsCollection GetListSupplierMasterList(PurchasingReportsCriteria criteria)
        {
            PurchasingReportsCollection myPurchasingReportsCollection = new PurchasingReportsCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
				myCommand.CommandText = @"SELECT * FROM syBa_fnGetListSupplierMasterList(@filter)";

                // supplier_master_list_filter is the only input, and it is passed as the
                // function's single argument.
                Helpers.CreateParameter(myCommand, DbType.String, "@filter", criteria.supplier_master_list_filter);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchasingReportsCollection = new PurchasingReportsCollection();

                        while (myDataReader.Read())
                        {
                            myPurchasingReportsCollection.Add(FillDataSupplierMasterList(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myPurchasingReportsCollection;
        }

		/// <summary>
		/// Runs the top supplier function for a date range plus an integer filter, and maps each
		/// row with the top-supplier mapper.
		/// </summary>
		public static PurchasingReportsCollection GetListTopSupplierList(PurchasingReportsCriteria criteria)
        {
            PurchasingReportsCollection myPurchasingReportsCollection = new PurchasingReportsCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = @"SELECT * FROM syBa_fnGetListTopSupplierList(@start_date, @end_date, @top_filter)";

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
				// top_filter is bound as Int32, so the criteria value must fit that type.
				Helpers.CreateParameter(myCommand, DbType.Int32, "@top_filter", criteria.top_filter);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchasingReportsCollection = new PurchasingReportsCollection();

                        while (myDataReader.Read())
                        {
                            myPurchasingReportsCollection.Add(FillDataTopSupplierList(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myPurchasingReportsCollection;
        }

		/// <summary>
		/// Same shape and parameters as the top supplier query, but each row is mapped with the
		/// item mapper, so the function must return total_quantity as well.
		/// </summary>
		public static PurchasingReportsCollection GetListTopItemList(PurchasingReportsCriteria criteria)
        {
            PurchasingReportsCollection myPurchasingReportsCollection = new PurchasingReportsCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
				myCommand.CommandText = @"SELECT * FROM syBa_fnGetListTopItemList(@start_date, @end_date, @top_filter)";

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@top_filter", criteria.top_filter);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchasingReportsCollection = new PurchasingReportsCollection();

                        while (myDataReader.Read())
                        {
                            myPurchasingReportsCollection.Add(FillDataTopItemList(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myPurchasingReportsCollection;
        }

		/// <summary>
		/// Runs the purchase order listing function for a date range and an optional supplier name.
		/// </summary>
		public static PurchasingReportsCollection GetListPurchaseOrderList(PurchasingReportsCriteria criteria)
        {
            PurchasingReportsCollection myPurchasingReportsCollection = new PurchasingReportsCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = @"SELECT * FROM syBa_fnGetListPurchaseOrderListing(@start_date, @end_date, @supplier_by_name)";

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
				// A null supplier is sent as an empty string, so this parameter always carries a
				// string value.
				Helpers.CreateParameter(myCommand, DbType.String, "@supplier_by_name", criteria.mSupplier ?? string.Empty);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchasingReportsCollection = new PurchasingReportsCollection();

                        while (myDataReader.Read())
                        {
                            myPurchasingReportsCollection.Add(FillDataPurchaseOrderList(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myPurchasingReportsCollection;
        }

		/// <summary>
		/// Runs the receiving listing function with the same three parameters and the same null
		/// handling as the purchase order listing.
		/// </summary>
		public static PurchasingReportsCollection GetListReceivingList(PurchasingReportsCriteria criteria)
        {
            PurchasingReportsCollection myPurchasingReportsCollection = new PurchasingReportsCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = @"SELECT * FROM syBa_fnGetListReceivingListing(@start_date, @end_date, @supplier_by_name)";

                Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
				// A null supplier becomes an empty string here, just as in the purchase order
				// listing.
				Helpers.CreateParameter(myCommand, DbType.String, "@supplier_by_name", criteria.mSupplier ?? string.Empty);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchasingReportsCollection = new PurchasingReportsCollection();

                        while (myDataReader.Read())
                        {
                            myPurchasingReportsCollection.Add(FillDataReceivingList(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myPurchasingReportsCollection;
        }

        /// <summary>
        /// Lists every id and number from the table named in control_no_from_table. No parameters
        /// are bound, because the only input is the table name.
        /// </summary>
        public static PurchasingReportsCollection GetListControlNoFrom(PurchasingReportsCriteria criteria)
        {
            PurchasingReportsCollection myPurchasingReportsCollection = new PurchasingReportsCollection();

            // The name is checked before a command is created, so a rejected name causes no
            // database call and returns the empty collection.
            if (!IsSafeTableName(criteria.control_no_from_table))
            {
                return myPurchasingReportsCollection;
            }

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                // string.Format places the checked name directly into the statement. ORDER BY id
                // ASC returns the rows from lowest to highest id, so stored ids 3, 1 and 2 come
                // back as 1, 2 and 3.
                myCommand.CommandText = string.Format("SELECT id, number FROM {0} ORDER BY id ASC", criteria.control_no_from_table);

                // The command has no parameters, so the connection is opened right after the text
                // is set.
                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchasingReportsCollection = new PurchasingReportsCollection();

                        while (myDataReader.Read())
                        {
                            // Each row becomes an entity holding only mId and mNumber.
                            myPurchasingReportsCollection.Add(FillDataControlNo(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myPurchasingReportsCollection;
        }

        /// <summary>
        /// Lists id and number pairs from the table named in the criteria, with the same check,
        /// query and ordering as GetListControlNoFrom.
        /// </summary>
        public static PurchasingReportsCollection GetListControlNoTo(PurchasingReportsCriteria criteria)
        {
            PurchasingReportsCollection myPurchasingReportsCollection = new PurchasingReportsCollection();

            // A null, empty or non-matching name returns the empty collection before any command
            // is created.
            if (!IsSafeTableName(criteria.control_no_from_table))
            {
                return myPurchasingReportsCollection;
            }

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                // The checked name is formatted into the text, and the rows come back in ascending
                // id order.
                myCommand.CommandText = string.Format("SELECT id, number FROM {0} ORDER BY id ASC", criteria.control_no_from_table);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchasingReportsCollection = new PurchasingReportsCollection();

                        while (myDataReader.Read())
                        {
                            // Each row is mapped with the same id and number mapper used by
                            // GetListControlNoFrom.
                            myPurchasingReportsCollection.Add(FillDataControlNo(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myPurchasingReportsCollection;
        }
    }
}
