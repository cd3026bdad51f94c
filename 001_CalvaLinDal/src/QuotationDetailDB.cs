/*
 * Reads and writes quotation detail rows, one supplier price per row, through stored procedures
 * and maps result rows onto QuotationDetail objects. Every public method creates its own command
 * via AppConfiguration.CreateCommand and opens and closes the connection inside that call, so
 * nothing is shared between calls. Lists are filtered only by quotation id. The count method calls
 * the same search procedure with an output parameter. Save validates first, and turns a zero-row
 * result into a concurrency exception.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	/// <summary>
	/// Dal class for QuotationDetail
	/// </summary>
	public class QuotationDetailDB
	{
		#region GetItem 
 
        /// <summary>
        /// gets a QuotationDetail instance
        /// </summary>
        /// <param name="quotationdetailId">int</param>
        /// <returns>QuotationDetail</returns>
		public static QuotationDetail GetItem(int quotationdetailId)
		{
			// Stays null if the id matches no row.
			QuotationDetail quotationdetail = null;
 
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spQuotationDetailSelectSingleItem";
 
				Helpers.CreateParameter(dbCommand, DbType.Int32,	"@id",	quotationdetailId);
 
				dbCommand.Connection.Open();
 
				using (DbDataReader dbReader =  dbCommand.ExecuteReader())
				{
					// Only the first row of the result is mapped.
					if(dbReader.Read())
					{
						quotationdetail = FillDataRecord(dbReader);
					}
					dbReader.Close();
				}
                dbCommand.Connection.Close();
			}
			return quotationdetail ;
		}
		#endregion

		#region GetList
		/// <summary>
		/// Gets a List of QuotationDetail
		/// </summary>
        /// <param name="quotationdetailCriteria">QuotationDetailCriteria</param>
		/// <returns>QuotationDetailCollection</returns>
		public static QuotationDetailCollection GetList(QuotationDetailCriteria quotationdetailCriteria)
		{
			// An empty collection is returned when the search finds nothing, never null.
			QuotationDetailCollection quotationdetailCollection = new QuotationDetailCollection();
 
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spQuotationDetailSearchList";
                // The quotation id is the only filter and is sent as is, 0 included.
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@quotation_id", quotationdetailCriteria.mQuotationId);
 
				dbCommand.Connection.Open();
 
				using (DbDataReader dbReader =  dbCommand.ExecuteReader())
				{
					if (dbReader.HasRows)
					{
						quotationdetailCollection = new QuotationDetailCollection();
 
						while (dbReader.Read())
						{
							quotationdetailCollection.Add(FillDataRecord(dbReader));
						}
 
						dbReader.Close();
					}
				}
                dbCommand.Connection.Close();
			}

			return quotationdetailCollection ;
		}
		#endregion

        public static int SelectCountForGetList(QuotationDetailCriteria quotationdetailCriteria)
        {
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spQuotationDetailSearchList";
                DbParameter dbParam_count = dbCommand.CreateParameter();
                dbParam_count.DbType = DbType.Int32;
                dbParam_count.Direction = ParameterDirection.InputOutput;
                dbParam_count.ParameterName = "@record_count";
                dbParam_count.Value = 0;
                dbCommand.Parameters.Add(dbParam_count);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@quotation_id", quotationdetailCriteria.mQuotationId);

                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();

                // Throws on the unboxing cast if the procedure does not set an integer count.
                return (int)dbCommand.Parameters["@record_count"].Value;
            }
        }

        #region Save 
		/// <summary>
		/// Saves a single instance if QuotationDetail
		/// </summary>
		/// <param name="myQuotationDetail">QuotationDetail</param>
		/// <returns>int</returns>		
		public static int Save(QuotationDetail myQuotationDetail)
		{					
			// Rejects an invalid detail before any command is built.
			if (!myQuotationDetail.Validate())
			{
				throw new InvalidSaveOperationException("Can't save a quotationdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}

			int quotationdetailId = 0;

			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spQuotationDetailInsertUpdateSingleItem";

				// Writes the supplier, price, percentage and award flag for one quotation; the
				// common save values are added last by Helpers.SetSaveParameters.
				Helpers.CreateParameter(dbCommand, DbType.Int32,		"@quotation_id", myQuotationDetail.mQuotationId);
				Helpers.CreateParameter(dbCommand, DbType.Int32,		"@supplier_id", myQuotationDetail.mSupplierId);
				Helpers.CreateParameter(dbCommand, DbType.Decimal,		"@price", myQuotationDetail.mPrice);
				Helpers.CreateParameter(dbCommand, DbType.Decimal,		"@percentage", myQuotationDetail.mPercentage);
				Helpers.CreateParameter(dbCommand, DbType.Boolean,		"@award", myQuotationDetail.mAward);
				Helpers.SetSaveParameters(dbCommand, myQuotationDetail);				

				dbCommand.Connection.Open();
				int result = dbCommand.ExecuteNonQuery();

				// A zero row count means nothing was written; this is reported as an update by
				// someone else, after the connection is closed.
				if (result == 0)
				{
					dbCommand.Connection.Close();
					throw new DBConcurrencyException("Can't update quotationdetail as it has been updated by someone else");
				}
                // The id is read from the executed command and returned to the caller.
                quotationdetailId = Helpers.GetBusinessBaseId(dbCommand);
				dbCommand.Connection.Close();
			}
			return quotationdetailId;			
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
				dbCommand.CommandText = "syBa_spQuotationDetailDeleteSingleItem";
 
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id );				
 
				dbCommand.Connection.Open();
				result = dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
			}
			// False when the id matched nothing and no row was reported as deleted.
			return result > 0;
		}		
		#endregion

		#region Private Methods
		
		/// <summary>
        /// Creates a QuotationDetail object from a DataRecord
		/// </summary>
        /// <param name="myDataRecord">DataRecord</param>
        /// <returns>QuotationDetail</returns>
        private static QuotationDetail FillDataRecord(IDataRecord myDataRecord)
		{
            // Every column is read without a NULL check, and GetOrdinal throws if the procedure
            // omits one. supplier_name is read here but is not sent by Save.
            QuotationDetail quotationdetail = new QuotationDetail();

            quotationdetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            quotationdetail.mQuotationId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("quotation_id"));
            quotationdetail.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            quotationdetail.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            quotationdetail.mPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("price"));
            quotationdetail.mPercentage = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("percentage"));
            quotationdetail.mAward = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("award"));
            return quotationdetail;
		}
		#endregion
	}
}
