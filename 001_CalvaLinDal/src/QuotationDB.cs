/*
 * Reads and writes quotation headers through stored procedures and maps result rows onto Quotation
 * objects. Each public method builds its own command from AppConfiguration.CreateCommand and opens
 * and closes that command's connection within the call, so no state is shared between calls.
 * GetList and SelectCountForGetList send the same search parameters to one search procedure, so a
 * list and its count agree. The count comes back through an output parameter. Save checks Validate
 * before any database work, and treats a zero-row result as a concurrency conflict.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	/// <summary>
	/// Dal class for Quotation
	/// </summary>
	public class QuotationDB
	{
		#region GetItem 
 
        /// <summary>
        /// gets a Quotation instance
        /// </summary>
        /// <param name="quotationId">int</param>
        /// <returns>Quotation</returns>
		public static Quotation GetItem(int quotationId)
		{
			// Remains null when no row matches the id.
			Quotation quotation = null;
 
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spQuotationSelectSingleItem";
 
				Helpers.CreateParameter(dbCommand, DbType.Int32,	"@id",	quotationId);
 
				dbCommand.Connection.Open();
 
				using (DbDataReader dbReader =  dbCommand.ExecuteReader())
				{
					// Only the first returned row is mapped.
					if(dbReader.Read())
					{
						quotation = FillDataRecord(dbReader);
					}
					dbReader.Close();
				}
                dbCommand.Connection.Close();
			}
			return quotation ;
		}
		#endregion

		#region GetList
		/// <summary>
		/// Gets a List of Quotation
		/// </summary>
        /// <param name="quotationCriteria">QuotationCriteria</param>
		/// <returns>QuotationCollection</returns>
		public static QuotationCollection GetList(QuotationCriteria quotationCriteria)
		{
			// Starts empty, so callers always get a collection, even when the search finds
			// nothing.
			QuotationCollection quotationCollection = new QuotationCollection();
 
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spQuotationSearchList";
                // A date still at DateTime.MinValue counts as unset, and its parameter is left off
                // the command. For example, criteria with only mEndDate set send @end_date and
                // @for_pr but no @start_date.
                if (quotationCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", quotationCriteria.mStartDate);
                if (quotationCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", quotationCriteria.mEndDate);

                // @for_pr is always sent, false included, unlike the two optional dates.
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@for_pr", quotationCriteria.mForPr);

				dbCommand.Connection.Open();
 
				using (DbDataReader dbReader =  dbCommand.ExecuteReader())
				{
					if (dbReader.HasRows)
					{
						quotationCollection = new QuotationCollection();
 
						while (dbReader.Read())
						{
							quotationCollection.Add(FillDataRecord(dbReader));
						}
 
						dbReader.Close();
					}
				}
                dbCommand.Connection.Close();
			}

			return quotationCollection ;
		}
		#endregion

        public static int SelectCountForGetList(QuotationCriteria quotationCriteria)
        {
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spQuotationSearchList";
                DbParameter dbParam_count = dbCommand.CreateParameter();
                dbParam_count.DbType = DbType.Int32;
                dbParam_count.Direction = ParameterDirection.InputOutput;
                dbParam_count.ParameterName = "@record_count";
                dbParam_count.Value = 0;
                dbCommand.Parameters.Add(dbParam_count);

                if (quotationCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", quotationCriteria.mStartDate);
                if (quotationCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", quotationCriteria.mEndDate);

                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@for_pr", quotationCriteria.mForPr);

                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();

                // The unboxing cast throws if the procedure leaves @record_count NULL or returns
                // another type.
                return (int)dbCommand.Parameters["@record_count"].Value;
            }
        }

        #region Save 
		/// <summary>
		/// Saves a single instance if Quotation
		/// </summary>
		/// <param name="myQuotation">Quotation</param>
		/// <returns>int</returns>		
		public static int Save(Quotation myQuotation)
		{					
			// An invalid quotation is rejected before a command is created.
			if (!myQuotation.Validate())
			{
				throw new InvalidSaveOperationException("Can't save a quotation in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}

			int quotationId = 0;

			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spQuotationInsertUpdateSingleItem";

                // Save sends only the product, the three person ids and the post flag from the
                // entity. The date, number and transaction number read by FillDataRecord are not
                // passed from here.
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@product_id", myQuotation.mProductId);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@prepared_by_id", myQuotation.mPreparedById);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@checked_by_id", myQuotation.mCheckedById);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@approved_by_id", myQuotation.mApprovedById);
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@post", myQuotation.mPost);
                Helpers.SetSaveParameters(dbCommand, myQuotation);				

				dbCommand.Connection.Open();
				int result = dbCommand.ExecuteNonQuery();

				// Zero affected rows is read as a lost update: the connection is closed and
				// DBConcurrencyException is thrown instead of returning an id.
				if (result == 0)
				{
					dbCommand.Connection.Close();
					throw new DBConcurrencyException("Can't update quotation as it has been updated by someone else");
				}
                // Taken from the command after execution; this becomes the return value.
                quotationId = Helpers.GetBusinessBaseId(dbCommand);
				dbCommand.Connection.Close();
			}
			return quotationId;			
		}		
		#endregion

		#region Delete
		/// <summary>
		/// Deletes a record from the database by Id
		/// </summary>
		/// <param name="id">int</param>
		/// <returns>bool</returns>
		public static bool Delete(int id)
		{
			int result = 0;

			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spQuotationDeleteSingleItem";
 
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id );				
 
				dbCommand.Connection.Open();
				result = dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
			}
			// True only when at least one row was reported as deleted.
			return result > 0;
		}		
		#endregion

		#region Private Methods
		
		/// <summary>
        /// Creates a Quotation object from a DataRecord
		/// </summary>
        /// <param name="myDataRecord">DataRecord</param>
        /// <returns>Quotation</returns>
        private static Quotation FillDataRecord(IDataRecord myDataRecord)
		{
            Quotation quotation = new Quotation();

            quotation.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            // Only the date column is checked for NULL; a NULL leaves mDate at the value a new
            // Quotation starts with.
            if (myDataRecord["date"] != DBNull.Value) quotation.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            // The number is read as an int, while the transaction number is read as a string.
            quotation.mNumber = myDataRecord.GetInt32(myDataRecord.GetOrdinal("number"));
            quotation.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            quotation.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            quotation.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            quotation.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            quotation.mCheckedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));
            quotation.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
            quotation.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
            quotation.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            quotation.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            quotation.mTransactionNo = myDataRecord.GetString(myDataRecord.GetOrdinal("transaction_no"));
            return quotation;
		}
		#endregion
	}
}
