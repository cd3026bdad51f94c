/*
 * Loads, counts, saves and deletes sales quotations through stored procedures, and reads
 * per-status counts through one table-valued function. Every public method creates its own command
 * from AppConfiguration, opens and closes its connection within the call, and shares no state with
 * the others. Read methods turn each result row into a SalesQuotation with one of two private
 * mappers: FillDataRecord for full records and FillDataRecordOfTransactionCount for the count row.
 * Date criteria use DateTime.MinValue to mean no value, which each method handles either by
 * leaving the parameter out or by sending DBNull.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using CalvaLin.BusinessEntities.Collection;
using System.Data.SqlClient;

namespace CalvaLin.Dal
{
	public  class SalesQuotationDB
	{
		#region Methods

		/// <summary>
		/// Only the first row is read, and when the procedure returns none the method returns null
		/// rather than an empty object.
		/// </summary>
		public static SalesQuotation GetItem(int salesquotationId)
		{
			SalesQuotation salesquotation =null;

			using(DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.CommandText = "syBa_spSalesQuotationSelectSingleItem";
				
				Helpers.CreateParameter(cmd,DbType.Int32, "@id", salesquotationId);

				cmd.Connection.Open();
				using(DbDataReader myDataReader = cmd.ExecuteReader())
				{
					if(myDataReader.Read())
					{
						salesquotation = FillDataRecord(myDataReader);
					}
					myDataReader.Close();
				}
				cmd.Connection.Close();
			}
			return salesquotation;
		}

		public static SalesQuotationCollection GetList(SalesQuotationCriteria salesquotationCriteria)
		{
			SalesQuotationCollection salesquotations = new SalesQuotationCollection();
			using(DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;
				
				cmd.CommandText = "syBa_spSalesQuotationSearchList";

				if(salesquotationCriteria.mStartDate!=DateTime.MinValue)
					Helpers.CreateParameter(cmd,DbType.DateTime, "@start_date", salesquotationCriteria.mStartDate);
				if(salesquotationCriteria.mEndDate!=DateTime.MinValue)
					Helpers.CreateParameter(cmd,DbType.DateTime, "@end_date", salesquotationCriteria.mEndDate);

				cmd.Connection.Open();
				using(DbDataReader dataReader = cmd.ExecuteReader())
				{
					if(dataReader.HasRows)
					{
						salesquotations = new SalesQuotationCollection();
						while(dataReader.Read())
						{
							salesquotations.Add(FillDataRecord(dataReader));
						}
						dataReader.Close();
					}
				}
                cmd.Connection.Close();
			}
			return salesquotations;
		}

		public static int SelectCountForGetList(SalesQuotationCriteria salesquotationCriteria)
		{
			using (DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesQuotationSearchList";

				DbParameter prmParameter = cmd.CreateParameter();
				prmParameter.DbType = System.Data.DbType.Int32;
				prmParameter.Direction = System.Data.ParameterDirection.InputOutput;
				prmParameter.ParameterName = "@record_count";
				prmParameter.Value = 0;
				cmd.Parameters.Add(prmParameter);

				if(salesquotationCriteria.mStartDate!=DateTime.MinValue)
					Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", salesquotationCriteria.mStartDate);
				if(salesquotationCriteria.mEndDate!=DateTime.MinValue)
					Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", salesquotationCriteria.mEndDate);

				cmd.Connection.Open();
				// The finally block closes the connection even when execution throws, and the
				// output value is read from the parameter afterwards.
				try
				{
					cmd.ExecuteNonQuery();
				}
				finally
				{
					cmd.Connection.Close();
				}
				
				// The cast requires @record_count to hold an Int32 after execution.
				int count = (int)cmd.Parameters["@record_count"].Value;
				return count;
			}
		}

		/// <summary>
		/// Validation runs before any database work, so an invalid entity throws
		/// InvalidSaveOperationException before a command is even created.
		/// </summary>
		public static int Save(SalesQuotation mySalesQuotation)
		{
			// Check validation first
			if(!mySalesQuotation.Validate())
			{
				throw (new InvalidSaveOperationException("Can't save a salesquotation in an Invalid state. Make sure that IsValid() returns true before you call Save()."));
			}

			int ret = 0;
			using (DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.CommandText = "syBa_spSalesQuotationInsertUpdateSingleItem";
				Helpers.CreateParameter(cmd,DbType.DateTime, "@expiry_date", mySalesQuotation.mExpiryDate);
				Helpers.CreateParameter(cmd,DbType.Boolean, "@is_expiry_date", mySalesQuotation.mIsExpiryDate);
				Helpers.CreateParameter(cmd,DbType.Int32, "@customer_id", mySalesQuotation.mCustomerId);
				Helpers.CreateParameter(cmd,DbType.String, "@scope", mySalesQuotation.mScope);
				Helpers.CreateParameter(cmd,DbType.String, "@technologies", mySalesQuotation.mTechnologies);
				Helpers.CreateParameter(cmd,DbType.Int32, "@currency_by_id", mySalesQuotation.mCurrencyById);
				Helpers.CreateParameter(cmd,DbType.String, "@amounts_are", mySalesQuotation.mAmountsAre);
				Helpers.CreateParameter(cmd,DbType.Int32, "@prepared_by_id", mySalesQuotation.mPreparedById);
				Helpers.CreateParameter(cmd,DbType.Boolean, "@with_quote", mySalesQuotation.mWithQuote);
				Helpers.CreateParameter(cmd,DbType.Int32, "@status_by_id", mySalesQuotation.mStatusById);
				Helpers.CreateParameter(cmd,DbType.String, "@subject_for_email", mySalesQuotation.mSubjectForEmail);
				Helpers.CreateParameter(cmd,DbType.String, "@notes", mySalesQuotation.mNotes);
				Helpers.CreateParameter(cmd,DbType.Boolean, "@post", mySalesQuotation.mPost);
				// A null mCancelledBy is sent as DBNull.Value.ToString(), which is a string, so
				// this parameter carries a string value rather than a database null.
				Helpers.CreateParameter(cmd, DbType.String, "@cancelled_by", mySalesQuotation.mCancelledBy == null ? System.DBNull.Value.ToString() : mySalesQuotation.mCancelledBy);
				// A cancelled date equal to DateTime.MinValue is treated as no date and sent as
				// DBNull.Value.
				if(mySalesQuotation.mCancelledDate != DateTime.MinValue)
					Helpers.CreateParameter(cmd, DbType.DateTime, "@cancelled_date", mySalesQuotation.mCancelledDate);
				else
					Helpers.CreateParameter(cmd, DbType.DateTime, "@cancelled_date", System.DBNull.Value);
				Helpers.CreateParameter(cmd, DbType.String, "@cancelled_remarks", mySalesQuotation.mCancelledRemarks == null ? System.DBNull.Value.ToString() : mySalesQuotation.mCancelledRemarks);


				// Helpers.SetSaveParameters is called after the quotation-specific parameters are
				// added. Helpers.GetBusinessBaseId later reads the resulting id from this same
				// command, so both rely on the command built here.
				Helpers.SetSaveParameters(cmd, mySalesQuotation);

				cmd.Connection.Open();
				try
				{
				int rowsAffected = cmd.ExecuteNonQuery();
				// Zero affected rows is reported as a DBConcurrencyException. The finally block
				// still closes the connection before the exception propagates, and no id is
				// returned.
				if(rowsAffected == 0)
				{
					throw (new DBConcurrencyException("Can't update salesquotation as it has been updated by someone else"));
				}
				
				ret = Helpers.GetBusinessBaseId(cmd);
				}
				finally
				{
					cmd.Connection.Close();
				}
			}
			return ret;
		}

		/// <summary>
		/// Each row describes per-status totals for the date range, not an individual quotation.
		/// Because the SQL text names both parameters, each one is always bound. A MinValue date is
		/// replaced by DBNull.Value here, whereas GetList omits the parameter instead.
		/// </summary>
		public static SalesQuotationCollection GetTransactionCount(SalesQuotationCriteria salesquotationCriteria)
		{
			SalesQuotationCollection list = new SalesQuotationCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = @"SELECT * FROM syBa_fnGetListSalesQuotationTransactionCount(@start_date, @end_date)";
                
				Helpers.CreateParameter(cmd,DbType.DateTime,"@start_date",salesquotationCriteria.mStartDate != DateTime.MinValue ? (object)salesquotationCriteria.mStartDate : System.DBNull.Value);
				Helpers.CreateParameter(cmd,DbType.DateTime,"@end_date",salesquotationCriteria.mEndDate != DateTime.MinValue ? (object)salesquotationCriteria.mEndDate : System.DBNull.Value);
			
				cmd.Connection.Open();
				using(DbDataReader dataReader = cmd.ExecuteReader())
				{
					if(dataReader.HasRows)
					{
						list = new SalesQuotationCollection();
						while(dataReader.Read())
						{
							list.Add(FillDataRecordOfTransactionCount(dataReader));
						}
						dataReader.Close();
					}
				}
                cmd.Connection.Close();
			}
			return list;
		}

		/// <summary>
		/// Returns true when at least one row is affected, so an id that matches nothing gives
		/// false rather than an exception.
		/// </summary>
		public static bool Delete(int id)
		{
			int rowsAffected = 0;
			using (DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesQuotationDeleteSingleItem";
				Helpers.CreateParameter(cmd,DbType.Int32,"@id", id);

				cmd.Connection.Open();
				rowsAffected = cmd.ExecuteNonQuery();
                cmd.Connection.Close();
			}
			return rowsAffected > 0;
		}

		#endregion

		#region Private Methods
		
		/// <summary>
		/// Every column except the three cancellation columns is read without a DBNull check, so
		/// those columns must be non-null in any result passed here. Each cancellation field is set
		/// only when its column holds a value; otherwise the new SalesQuotation keeps whatever it
		/// held at construction.
		/// </summary>
		private static SalesQuotation FillDataRecord(IDataRecord myDataRecord)
		{
			SalesQuotation salesquotation = new SalesQuotation();
            salesquotation.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			salesquotation.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
			salesquotation.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
			salesquotation.mExpiryDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("expiry_date"));
			salesquotation.mIsExpiryDate = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_expiry_date"));
			salesquotation.mCustomerId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("customer_id"));
			salesquotation.mScope = myDataRecord.GetString(myDataRecord.GetOrdinal("scope"));
			salesquotation.mTechnologies = myDataRecord.GetString(myDataRecord.GetOrdinal("technologies"));
			salesquotation.mCurrencyById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_by_id"));
			salesquotation.mAmountsAre = myDataRecord.GetString(myDataRecord.GetOrdinal("amounts_are"));
			salesquotation.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
			salesquotation.mWithQuote = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("with_quote"));
			salesquotation.mStatusById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("status_by_id"));
			salesquotation.mSubjectForEmail = myDataRecord.GetString(myDataRecord.GetOrdinal("subject_for_email"));
			salesquotation.mNotes = myDataRecord.GetString(myDataRecord.GetOrdinal("notes"));
			salesquotation.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
			salesquotation.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
			salesquotation.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
			salesquotation.mCustomerName = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_name"));
			salesquotation.mStatusByName = myDataRecord.GetString(myDataRecord.GetOrdinal("status_by_name"));
            if (myDataRecord["cancelled_by"] != System.DBNull.Value)
                salesquotation.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if(myDataRecord["cancelled_date"] != System.DBNull.Value)
                salesquotation.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if(myDataRecord["cancelled_remarks"] != System.DBNull.Value)
                salesquotation.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));
			return salesquotation;
		}

		/// <summary>
		/// Maps the single count row. ForSent goes to mForChecking, ForAccepted to mForApproval,
		/// Invoiced to mApproved, Declined to mCancelled and Total to mTotal. Field names do not
		/// match column names, so the pairs must be kept in step by hand.
		/// </summary>
		private static SalesQuotation FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
		{
			SalesQuotation mySalesQuotation = new SalesQuotation();
			mySalesQuotation.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForSent"));
			mySalesQuotation.mForApproval = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForAccepted"));
			mySalesQuotation.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Invoiced"));
			mySalesQuotation.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Declined"));
			mySalesQuotation.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));
			return mySalesQuotation;
		}
		
		#endregion
	   
	}
}
