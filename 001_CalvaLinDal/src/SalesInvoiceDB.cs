/*
 * Maps sales invoice rows between the database and SalesInvoice objects through stored procedures
 * and one table-valued function. Each public method builds a command from
 * AppConfiguration.CreateCommand, adds parameters with Helpers.CreateParameter, opens the
 * command's connection, runs the command and closes the connection again. The read methods turn
 * each returned row into a SalesInvoice through FillDataRecord. GetTransactionCount instead uses
 * FillDataRecordOfTransactionCount, which puts per-status counts into the same entity type.
 * GetList and SelectCountForGetList call the same search procedure with the same filters, so a
 * change to the filter parameters in one needs the same change in the other.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;


namespace CalvaLin.Dal {
	/// <summary>
	/// Static data access for sales invoices that keeps no state between calls; each method owns
	/// its command and connection only for the length of that call.
	/// </summary>
	public class SalesInvoiceDB
	{

	#region Public Methods
	
		/// <summary>
		/// Looks up one invoice by its id and returns it, or null when the procedure returns no
		/// row; if more than one row comes back, only the first is read.
		/// </summary>
		public static SalesInvoice GetItem(int salesinvoiceId) {
		
			SalesInvoice salesinvoice = null;

 			using (DbCommand cmd = AppConfiguration.CreateCommand()) {
 			
				// Create stored procedure command and parameters
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesInvoiceSelectSingleItem";
				Helpers.CreateParameter(cmd, DbType.Int32, "@id", salesinvoiceId);
	
				// Execute the command and process the results
				cmd.Connection.Open();
	
				using (DbDataReader dataReader = cmd.ExecuteReader()) {
					if (dataReader.Read()) {
						salesinvoice = FillDataRecord(dataReader);
					}

					dataReader.Close();
				}

				cmd.Connection.Close();
 			}
			return salesinvoice;
		}
		
		/// <summary>
		/// Runs the invoice search and returns one SalesInvoice per row; when no rows match, the
		/// collection made below is returned empty, never null.
		/// </summary>
		public static SalesInvoiceCollection GetList(SalesInvoiceCriteria salesinvoiceCriteria) {
			
			SalesInvoiceCollection salesinvoiceCollection = new SalesInvoiceCollection();
			
			using (DbCommand cmd = AppConfiguration.CreateCommand()) {
				// Create stored procedure command and parameters
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesInvoiceSearchList";
				// The three boolean flags are always sent as given in the criteria, while the two
				// date bounds below are optional.
				Helpers.CreateParameter(cmd, DbType.Boolean, "@for_sic", salesinvoiceCriteria.mForSic);
			    Helpers.CreateParameter(cmd, DbType.Boolean, "@for_dm", salesinvoiceCriteria.mForDm);
				Helpers.CreateParameter(cmd, DbType.Boolean, "@for_cm", salesinvoiceCriteria.mForCm);

				// DateTime.MinValue marks an unset bound, and the parameter is then left off the
				// command altogether rather than sent as null; a criteria with only mStartDate set
				// therefore sends @start_date alone.
				if (salesinvoiceCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", salesinvoiceCriteria.mStartDate);

                if (salesinvoiceCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", salesinvoiceCriteria.mEndDate);

				// Execute the command and process the results
				cmd.Connection.Open();

				using (DbDataReader dataReader = cmd.ExecuteReader()) {
					// HasRows guards the loop, so an empty result leaves the empty collection that
					// was created before the command ran.
					if (dataReader.HasRows) {
						salesinvoiceCollection = new SalesInvoiceCollection();					

						while (dataReader.Read()) {
							salesinvoiceCollection.Add(FillDataRecord(dataReader));	
						}
					
						dataReader.Close();				
					}
				}

				cmd.Connection.Close();
			}
			
			return salesinvoiceCollection;
		}
		
		public static int SelectCountForGetList(SalesInvoiceCriteria salesinvoiceCriteria) {
			
			using (DbCommand cmd = AppConfiguration.CreateCommand()) {
				// Create stored procedure command and parameters
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesInvoiceSearchList";
				// Add output parameter
				DbParameter paramRecordCount = cmd.CreateParameter();
				paramRecordCount.DbType = DbType.Int32;
				// InputOutput with a starting value of 0 lets the procedure both receive and
				// overwrite the count; the value is read back from the parameter collection once
				// ExecuteNonQuery has finished.
				paramRecordCount.Direction = ParameterDirection.InputOutput;
				paramRecordCount.ParameterName = "@record_count";
				paramRecordCount.Value = 0;
				
				cmd.Parameters.Add(paramRecordCount);
				Helpers.CreateParameter(cmd, DbType.Boolean, "@for_sic", salesinvoiceCriteria.mForSic);
			    Helpers.CreateParameter(cmd, DbType.Boolean, "@for_dm", salesinvoiceCriteria.mForDm);
				Helpers.CreateParameter(cmd, DbType.Boolean, "@for_cm", salesinvoiceCriteria.mForCm);

                // Same rule as in GetList: a MinValue date leaves its parameter off, which keeps
                // the count and the list filtering alike.
                if (salesinvoiceCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", salesinvoiceCriteria.mStartDate);

                if (salesinvoiceCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", salesinvoiceCriteria.mEndDate);
				
				// Execute the command and process the results
				cmd.Connection.Open();
				
				cmd.ExecuteNonQuery();
				
				cmd.Connection.Close();
				
				// The value is cast straight to int, so the procedure is expected to have set
				// @record_count to an integer by this point.
				return (int)cmd.Parameters["@record_count"].Value;
			}
		}

        /// <summary>
        /// Returns per-status invoice counts between the optional dates. Each row comes back as a
        /// SalesInvoice in which only the count fields are filled, and the collection is empty when
        /// the function yields no rows.
        /// </summary>
        public static SalesInvoiceCollection GetTransactionCount(SalesInvoiceCriteria mySalesInvoiceCriteria)
        {
            SalesInvoiceCollection salesinvoiceCollection = new SalesInvoiceCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                // Plain text query against a table-valued function, so both @start_date and
                // @end_date appear in the SQL text and are always sent, as a database null
                // when no bound is set.
                cmd.CommandText = "SELECT * FROM syBa_fnGetListSalesInvoiceTransactionCount(@start_date, @end_date)";

                if (mySalesInvoiceCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", mySalesInvoiceCriteria.mStartDate);
                else
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", DBNull.Value);

                if (mySalesInvoiceCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", mySalesInvoiceCriteria.mEndDate);
                else
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", DBNull.Value);

                // Execute the command and process the results
                cmd.Connection.Open();

                using (DbDataReader dataReader = cmd.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        salesinvoiceCollection = new SalesInvoiceCollection();

                        while (dataReader.Read())
                        {
                            // These rows hold count columns, not invoice columns, so they go
                            // through FillDataRecordOfTransactionCount instead of FillDataRecord.
                            salesinvoiceCollection.Add(FillDataRecordOfTransactionCount(dataReader));
                        }

                        dataReader.Close();
                    }
                }

                cmd.Connection.Close();
            }

            return salesinvoiceCollection;
        }

		/// <summary>
		/// Inserts or updates one invoice through a single procedure. It returns the value
		/// Helpers.GetBusinessBaseId reads from the command afterwards, not the row count from
		/// ExecuteNonQuery.
		/// </summary>
		public static int Save(SalesInvoice mySalesInvoice) {
			// Validation runs before any database work, so an invalid invoice throws
			// InvalidSaveOperationException without opening a connection.
			if (!mySalesInvoice.Validate()) {
				throw new InvalidSaveOperationException("Can't save a salesinvoice in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}
			
			int recordsAffected = 0;

 			using (DbCommand cmd = AppConfiguration.CreateCommand()) {

				// Create stored procedure command and parameters
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesInvoiceInsertUpdateSingleItem";
				Helpers.CreateParameter(cmd, DbType.DateTime, "@date", mySalesInvoice.mDate);
				Helpers.CreateParameter(cmd, DbType.DateTime, "@date_received", mySalesInvoice.mDateReceived);
				Helpers.CreateParameter(cmd, DbType.Int32, "@delivery_receipts_id", mySalesInvoice.mDeliveryReceiptsId);
				Helpers.CreateParameter(cmd, DbType.Int32, "@prepared_by_id", mySalesInvoice.mPreparedById);
				Helpers.CreateParameter(cmd, DbType.Int32, "@approved_by_id", mySalesInvoice.mApprovedById);
				// The @checked_by_id parameter takes mNotedById. This mirrors FillDataRecord,
				// which reads the checked_by_id column back into mNotedById, so keep both sides
				// matched if either name changes.
				Helpers.CreateParameter(cmd, DbType.Int32, "@checked_by_id", mySalesInvoice.mNotedById);
                Helpers.CreateParameter(cmd, DbType.Int32, "@creditmemo_by_id", mySalesInvoice.mCreditmemoById);
                Helpers.CreateParameter(cmd, DbType.String, "@remarks", mySalesInvoice.mRemarks);
				Helpers.CreateParameter(cmd, DbType.Boolean, "@vat_prices", mySalesInvoice.mVatOnPrices);
				Helpers.CreateParameter(cmd, DbType.Boolean, "@isBrowseAR", mySalesInvoice.mBrowseAR);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@post", mySalesInvoice.mPost);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_cwt", mySalesInvoice.mCWT);
                Helpers.CreateParameter(cmd, DbType.Int32, "@cwt_value", mySalesInvoice.mCWTValue);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_vat", mySalesInvoice.mVAT);
                Helpers.CreateParameter(cmd, DbType.Int32, "@vat_value", mySalesInvoice.mVATValue);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_exempt", mySalesInvoice.mIsExempt);
                Helpers.CreateParameter(cmd, DbType.String, "@discount_type", mySalesInvoice.mDiscount);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@discount_value", mySalesInvoice.mDiscountValue);
                // A null mBrowseRefTable is sent as an empty string rather than as a database
                // null.
                Helpers.CreateParameter(cmd, DbType.String, "@browse_ref_table", mySalesInvoice.mBrowseRefTable == null ? "" : mySalesInvoice.mBrowseRefTable);
                // DBNull.Value.ToString() yields an empty string, so a null mCancelledBy, like a
                // null mCancelledRemarks below, reaches the procedure as an empty string rather
                // than a database null.
                Helpers.CreateParameter(cmd, DbType.String, "@cancelled_by", mySalesInvoice.mCancelledBy == null ? DBNull.Value.ToString() : mySalesInvoice.mCancelledBy);

                // Unlike the text fields above, an unset cancellation date (DateTime.MinValue) is
                // sent as a real database null.
                if(mySalesInvoice.mCancelledDate != DateTime.MinValue)
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@cancelled_date", mySalesInvoice.mCancelledDate);
                else
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@cancelled_date", DBNull.Value);

                Helpers.CreateParameter(cmd, DbType.String, "@cancelled_remarks", mySalesInvoice.mCancelledRemarks == null ? DBNull.Value.ToString() : mySalesInvoice.mCancelledRemarks);
                Helpers.CreateParameter(cmd, DbType.Int32, "@company_names_id", mySalesInvoice.mCompanyNamesId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@customer_id", mySalesInvoice.mCustomerId);
                Helpers.CreateParameter(cmd, DbType.String, "@po_no", mySalesInvoice.mPONo);

				// Passes the command and the invoice to Helpers.SetSaveParameters after all
				// invoice fields are added; Helpers.GetBusinessBaseId is later given this same
				// command.
				Helpers.SetSaveParameters(cmd,mySalesInvoice);
		
				// Execute the command and process the results
				cmd.Connection.Open();
		
				int result = cmd.ExecuteNonQuery();
				
				// Zero affected rows is taken as a lost concurrent update. The connection is
				// closed by hand before DBConcurrencyException is thrown, and nothing is returned.
				if(result == 0){
					cmd.Connection.Close();
					throw new DBConcurrencyException("Can't update salesinvoice as it has been updated by someone else");
				}
			
				recordsAffected = Helpers.GetBusinessBaseId(cmd);

				cmd.Connection.Close();
			}
						
			return recordsAffected;				
		}

		/// <summary>
		/// This method delete a single salesinvoice item.
		/// </summary>
		/// <param name="id">A salesinvoice integer value.</param>
		
		public static bool Delete(int id) {
			
			int recordsAffected = 0;
		 			
 			using (DbCommand cmd = AppConfiguration.CreateCommand()) {
		
				// Create stored procedure command and parameters
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesInvoiceDeleteSingleItem";
				Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);
		
				// Execute the command and process the results
				cmd.Connection.Open();
		
				recordsAffected = cmd.ExecuteNonQuery();
		
				cmd.Connection.Close();
 			}
			// Returns true when the procedure affects at least one row. Both zero and the -1 that
			// ExecuteNonQuery returns when row counting is switched off on the server give false.
			return (recordsAffected > 0);
		}
		#endregion		
	
	
	#region Private Methods
	
		/// <summary>
		/// Copies one reader row into a new SalesInvoice by column name, so every procedure that
		/// feeds it must return each column named here. Only the name, cancellation and signature
		/// columns are checked for database null. A null in any other column makes its typed getter
		/// throw, and a missing column makes GetOrdinal throw.
		/// </summary>
		private static SalesInvoice FillDataRecord(IDataRecord myDataRecord) {
			SalesInvoice salesinvoice = new SalesInvoice();
			
			salesinvoice.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            salesinvoice.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            salesinvoice.mDateReceived = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_received"));
            salesinvoice.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            salesinvoice.mDeliveryReceiptsId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("delivery_receipts_id"));
            salesinvoice.mDRNo = myDataRecord.GetString(myDataRecord.GetOrdinal("dr_no"));
            salesinvoice.mPONo = myDataRecord.GetString(myDataRecord.GetOrdinal("po_no"));
			salesinvoice.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            // A null signer name becomes a C# null rather than an exception, and the approver and
            // checker names below follow the same pattern.
            salesinvoice.mPreparedByName = myDataRecord.IsDBNull(myDataRecord.GetOrdinal("prepared_by_name")) == true ? null : myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            salesinvoice.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            salesinvoice.mApprovedByName = myDataRecord.IsDBNull(myDataRecord.GetOrdinal("approved_by_name")) == true ? null : myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
            salesinvoice.mNotedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
            salesinvoice.mNotedByName = myDataRecord.IsDBNull(myDataRecord.GetOrdinal("checked_by_name")) == true ? null : myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));
            salesinvoice.mCreditmemoById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("creditmemo_by_id"));
			salesinvoice.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            salesinvoice.mVatOnPrices = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("vat_prices"));
			salesinvoice.mBrowseAR = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("isBrowseAR"));
			salesinvoice.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            salesinvoice.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            salesinvoice.mCWT = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_cwt"));
            salesinvoice.mCWTValue = myDataRecord.GetInt32(myDataRecord.GetOrdinal("cwt_value"));
            salesinvoice.mVAT = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_vat"));
            salesinvoice.mVATValue = myDataRecord.GetInt32(myDataRecord.GetOrdinal("vat_value"));
			salesinvoice.mIsExempt = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_exempt"));
			salesinvoice.mDiscount = myDataRecord.GetString(myDataRecord.GetOrdinal("discount_type"));
			salesinvoice.mDiscountValue = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("discount_value"));
			salesinvoice.mCategoryType =  myDataRecord.GetString(myDataRecord.GetOrdinal("category_type"));
			salesinvoice.mBrowseRefTable = myDataRecord.GetString(myDataRecord.GetOrdinal("browse_ref_table"));
            salesinvoice.mCustomerName = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_name"));
			salesinvoice.mCustomerAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_address"));
			salesinvoice.mCustomerTin = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_tin_no"));
			salesinvoice.mCustomerTelNo = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_tel_no"));
            salesinvoice.mBillingStatementNo = myDataRecord.GetString(myDataRecord.GetOrdinal("bs_no"));           
            salesinvoice.mCrNo = myDataRecord.GetString(myDataRecord.GetOrdinal("cr_no"));
            salesinvoice.mArNo = myDataRecord.GetString(myDataRecord.GetOrdinal("ar_no"));
            // When a cancellation column is null, the matching field is not assigned, so it keeps
            // whatever value a new SalesInvoice starts with.
            if (myDataRecord["cancelled_by"] != DBNull.Value)
                salesinvoice.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));

            if (myDataRecord["cancelled_date"] != DBNull.Value)
                salesinvoice.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));

            if (myDataRecord["cancelled_remarks"] != DBNull.Value)
                salesinvoice.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));

            // Signature columns are read as raw byte arrays by casting the result of GetValue; a
            // null column leaves the field unassigned.
            if (myDataRecord["prepared_by_signature"] != DBNull.Value)
                salesinvoice.mPreparedBySignature = (Byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("prepared_by_signature"));

            if (myDataRecord["approved_by_signature"] != DBNull.Value)
                salesinvoice.mApprovedBySignature = (Byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("approved_by_signature"));

            if (myDataRecord["noted_by_signature"] != DBNull.Value)
                salesinvoice.mNotedBySignature = (Byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("noted_by_signature"));
            salesinvoice.mCompanyNamesId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("company_names_id"));

            salesinvoice.mCustomerId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("customer_id"));
			// The invoice total is taken as the procedure returns it in gross_amount; it is not
			// computed from detail lines here.
			salesinvoice.mTotalAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("gross_amount"));
			
			return salesinvoice;
		}

        /// <summary>
        /// Builds a SalesInvoice that only carries five integer counts from the transaction-count
        /// function. None of the invoice's own fields are set, and a null count column makes
        /// GetInt32 throw.
        /// </summary>
        private static SalesInvoice FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            SalesInvoice salesinvoice = new SalesInvoice();

            salesinvoice.mForNotation = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForNotation"));
            salesinvoice.mForApproval = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForApproval"));
            salesinvoice.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Approved"));
            salesinvoice.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            salesinvoice.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));

            return salesinvoice;
        }
	
	#endregion
	
	}
}
