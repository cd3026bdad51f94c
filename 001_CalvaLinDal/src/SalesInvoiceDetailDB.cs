/*
 * Maps sales invoice detail lines between the database and SalesInvoiceDetail objects, using the
 * same command pattern as the invoice header code. Each method builds a command from
 * AppConfiguration.CreateCommand, adds parameters through Helpers.CreateParameter, opens the
 * connection, runs a stored procedure and closes the connection. GetItem and GetList shape rows
 * through FillDataRecord. SelectCountForGetList reads a row count from an output parameter of the
 * same search procedure that GetList uses, while Save and Delete write through their own
 * procedures.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal {
	public class SalesInvoiceDetailDB
	{
	
	#region Public Methods
		
		/// <summary>
		/// Returns the detail line with the given id, or null when no row comes back; only the
		/// first row is read.
		/// </summary>
		public static SalesInvoiceDetail GetItem(int salesinvoicedetailId) {
			
			SalesInvoiceDetail salesinvoicedetail = null;
 			
 			using (DbCommand cmd = AppConfiguration.CreateCommand()) {
		
				// Create stored procedure command and parameters
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesInvoiceDetailSelectSingleItem";
				Helpers.CreateParameter(cmd, DbType.Int32, "@id", salesinvoicedetailId);
		
				// Execute the command and process the results
				cmd.Connection.Open();
		
				using (DbDataReader dataReader = cmd.ExecuteReader()) {
					if (dataReader.Read()) {
						salesinvoicedetail = FillDataRecord(dataReader);
					}
				
					dataReader.Close();
				}

				cmd.Connection.Close();
 			}
			return salesinvoicedetail;
		}
		
		/// <summary>
		/// Searches detail lines by invoice id, product id and line id, always sending all three as
		/// given. The result is an empty collection, not null, when nothing matches.
		/// </summary>
		public static SalesInvoiceDetailCollection GetList(SalesInvoiceDetailCriteria salesinvoicedetailCriteria) {
			
			SalesInvoiceDetailCollection salesinvoicedetailCollection = new SalesInvoiceDetailCollection();
			
			using (DbCommand cmd = AppConfiguration.CreateCommand()) {

				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesInvoiceDetailSearchList";
				Helpers.CreateParameter(cmd, DbType.Int32, "@salesinvoice_id", salesinvoicedetailCriteria.mSalesinvoiceId);
				Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", salesinvoicedetailCriteria.mProductId);
				Helpers.CreateParameter(cmd, DbType.Int32, "@id", salesinvoicedetailCriteria.mId);
				cmd.Connection.Open();

				using (DbDataReader dataReader = cmd.ExecuteReader()) {
					if (dataReader.HasRows) {
						salesinvoicedetailCollection = new SalesInvoiceDetailCollection();					

						while (dataReader.Read()) {
							salesinvoicedetailCollection.Add(FillDataRecord(dataReader));	
						}
					
						dataReader.Close();				
					}
				}

				cmd.Connection.Close();
			}
			
			return salesinvoicedetailCollection;
		}
		
		public static int SelectCountForGetList(SalesInvoiceDetailCriteria salesinvoicedetailCriteria) {
			
			using (DbCommand cmd = AppConfiguration.CreateCommand()) {
				// Create stored procedure command and parameters
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesInvoiceDetailSearchList";
				// Add output parameter
				DbParameter paramRecordCount = cmd.CreateParameter();
				paramRecordCount.DbType = DbType.Int32;
				paramRecordCount.Direction = ParameterDirection.InputOutput;
				paramRecordCount.ParameterName = "@record_count";
				paramRecordCount.Value = 0;
				
				cmd.Parameters.Add(paramRecordCount);

				Helpers.CreateParameter(cmd, DbType.Int32, "@salesinvoice_id", salesinvoicedetailCriteria.mSalesinvoiceId);
				Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", salesinvoicedetailCriteria.mProductId);
				Helpers.CreateParameter(cmd, DbType.Int32, "@id", salesinvoicedetailCriteria.mId);
				
				// Execute the command and process the results
				cmd.Connection.Open();
				
				cmd.ExecuteNonQuery();
				
				cmd.Connection.Close();
				
				return (int)cmd.Parameters["@record_count"].Value;
			}
		}
		
		/// <summary>
		/// Validates the line first, throwing InvalidSaveOperationException before any database
		/// work if it is invalid. It then inserts or updates the line and returns the value
		/// Helpers.GetBusinessBaseId reads from the command.
		/// </summary>
		public static int Save(SalesInvoiceDetail mySalesInvoiceDetail) {
			
			if (!mySalesInvoiceDetail.Validate()) {
				throw new InvalidSaveOperationException("Can't save a salesinvoicedetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}
			
			int recordsAffected = 0;

 			using (DbCommand cmd = AppConfiguration.CreateCommand()) {

				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesInvoiceDetailInsertUpdateSingleItem";
				Helpers.CreateParameter(cmd, DbType.Int32, "@salesinvoice_id", mySalesInvoiceDetail.mSalesinvoiceId);
				Helpers.CreateParameter(cmd, DbType.Int32, "@deliveryreceipts_detail_id", mySalesInvoiceDetail.mDeliveryreceiptsDetailId);
				Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", mySalesInvoiceDetail.mProductId);
				Helpers.CreateParameter(cmd, DbType.Int32, "@quantity", mySalesInvoiceDetail.mQuantity);
				Helpers.CreateParameter(cmd, DbType.Decimal, "@price", mySalesInvoiceDetail.mUnitPrice);
				// VAT on prices is sent here as a decimal amount, matching the decimal that
				// FillDataRecord reads back, whereas the invoice header sends its field of that
				// name as a boolean.
				Helpers.CreateParameter(cmd, DbType.Decimal, "@vat_on_prices", mySalesInvoiceDetail.mVatOnPrices);
				Helpers.CreateParameter(cmd, DbType.Decimal, "@vat", mySalesInvoiceDetail.mVat);
				Helpers.CreateParameter(cmd, DbType.Decimal, "@discount_amount", mySalesInvoiceDetail.mDiscountAmount);
				// A null remark is replaced with String.Empty before it is sent, so the procedure
				// never receives a null remark from this method.
				string remarks = (mySalesInvoiceDetail.mRemarks != null) ? mySalesInvoiceDetail.mRemarks : String.Empty;
				Helpers.CreateParameter(cmd, DbType.String, "@remarks", remarks);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@net_of_vat", mySalesInvoiceDetail.mNetAmountVat);
                Helpers.CreateParameter(cmd, DbType.Int32, "@atc_code_id", mySalesInvoiceDetail.mAtcCodeId);
				Helpers.CreateParameter(cmd, DbType.Int32, "@currency_id", mySalesInvoiceDetail.mCurrencyId);


				Helpers.SetSaveParameters(cmd,mySalesInvoiceDetail);
		
				// Execute the command and process the results
				cmd.Connection.Open();
		
				// The finally block closes the connection in every case: when the update succeeds,
				// when it reports zero rows and throws DBConcurrencyException, and when it fails
				// in the database.
				try {
				int result = cmd.ExecuteNonQuery();
				
				if(result == 0){
					throw new DBConcurrencyException("Can't update salesinvoicedetail as it has been updated by someone else");
				}
			
				recordsAffected = Helpers.GetBusinessBaseId(cmd);

				} finally {
				cmd.Connection.Close();
				}
			}
						
			return recordsAffected;				
		}

		/// <summary>
		/// This method delete a single salesinvoicedetail item.
		/// </summary>
		/// <param name="id">A salesinvoicedetail integer value.</param>
		
		public static bool Delete(int id) {
			
			int recordsAffected = 0;
		 			
 			using (DbCommand cmd = AppConfiguration.CreateCommand()) {
		
				// Create stored procedure command and parameters
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesInvoiceDetailDeleteSingleItem";
				Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);
		
				// Execute the command and process the results
				cmd.Connection.Open();
		
				recordsAffected = cmd.ExecuteNonQuery();
		
				cmd.Connection.Close();
 			}
			// Returns true only when the delete procedure reports at least one affected row; zero
			// or a negative count gives false.
			return (recordsAffected > 0);
		}
		#endregion		
	
	
	#region Private Methods
	
		/// <summary>
		/// Copies one row into a new SalesInvoiceDetail by column name. Only unit_name and
		/// currency_name may be database null, in which case their fields stay unassigned; a null
		/// in any other column makes its typed getter throw.
		/// </summary>
		private static SalesInvoiceDetail FillDataRecord(IDataRecord myDataRecord) {
			SalesInvoiceDetail salesinvoicedetail = new SalesInvoiceDetail();
			
			salesinvoicedetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			salesinvoicedetail.mSalesinvoiceId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("salesinvoice_id"));
			salesinvoicedetail.mDeliveryreceiptsDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("deliveryreceipts_detail_id"));
			salesinvoicedetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            salesinvoicedetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
			if (myDataRecord["unit_name"] != DBNull.Value)
				salesinvoicedetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
			if (myDataRecord["currency_name"] != DBNull.Value)
				salesinvoicedetail.mCurrency = myDataRecord.GetString(myDataRecord.GetOrdinal("currency_name"));
			salesinvoicedetail.mQuantity = myDataRecord.GetInt32(myDataRecord.GetOrdinal("quantity"));
			salesinvoicedetail.mUnitPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("price"));
			salesinvoicedetail.mVatOnPrices = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("vat_on_prices"));
			salesinvoicedetail.mVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("vat"));
			// mAmount and mWithholdingTax are read back here but never sent by Save, so their
			// values come only from the procedure's result columns.
			salesinvoicedetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
			salesinvoicedetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
			salesinvoicedetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
			salesinvoicedetail.mDiscountAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("discount_amount"));
			salesinvoicedetail.mNetAmountVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("net_of_vat"));
			salesinvoicedetail.mWithholdingTax = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("withholding_tax"));
			salesinvoicedetail.mAtcCodeId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("atc_code_id"));
			salesinvoicedetail.mCurrencyId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_id"));
			
			return salesinvoicedetail;
		}
	
	#endregion
	
	}
}
