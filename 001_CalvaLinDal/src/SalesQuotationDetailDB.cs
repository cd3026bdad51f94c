/*
 * Loads, counts, saves and deletes the detail lines of a sales quotation through stored
 * procedures. Each public method builds its own command from AppConfiguration, opens and closes
 * its connection within the call, and maps result rows through the private FillDataRecord. Save
 * relies on Helpers both to add the shared save parameters and to read back the id. Save also
 * rejects invalid entities before touching the database.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	public  class SalesQuotationDetailDB
	{
		#region Methods

		/// <summary>
		/// Returns the first row only, or null when the id matches nothing.
		/// </summary>
		public static SalesQuotationDetail GetItem(int salesquotationdetailId)
		{
			SalesQuotationDetail salesquotationdetail =null;
			using(DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.CommandText = "syBa_spSalesQuotationDetailSelectSingleItem";
				
				Helpers.CreateParameter(cmd,DbType.Int32, "@id", salesquotationdetailId);

				cmd.Connection.Open();
				using(DbDataReader myDataReader = cmd.ExecuteReader())
				{
					if(myDataReader.Read())
					{
						salesquotationdetail = FillDataRecord(myDataReader);
					}
					myDataReader.Close();
				}
				cmd.Connection.Close();
			}
			return salesquotationdetail;
		}

		/// <summary>
		/// All three criteria values are always sent, including zeros. How an unset product or id
		/// filter is treated is therefore decided by the procedure, not here.
		/// </summary>
		public static SalesQuotationDetailCollection GetList(SalesQuotationDetailCriteria salesquotationdetailCriteria)
		{
			SalesQuotationDetailCollection salesquotationdetails = new SalesQuotationDetailCollection();
			using(DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;
				
				cmd.CommandText = "syBa_spSalesQuotationDetailSearchList";

				Helpers.CreateParameter(cmd,DbType.Int32, "@sales_quotation_id", salesquotationdetailCriteria.mSalesQuotationId);
				Helpers.CreateParameter(cmd,DbType.Int32, "@product_id", salesquotationdetailCriteria.mProductId);
				Helpers.CreateParameter(cmd,DbType.Int32, "@id", salesquotationdetailCriteria.mId);

				cmd.Connection.Open();
				using(DbDataReader dataReader = cmd.ExecuteReader())
				{
					if(dataReader.HasRows)
					{
						salesquotationdetails = new SalesQuotationDetailCollection();
						while(dataReader.Read())
						{
							salesquotationdetails.Add(FillDataRecord(dataReader));
						}
						dataReader.Close();
					}
				}
                cmd.Connection.Close();
			}
			return salesquotationdetails;
		}

		public static int SelectCountForGetList(SalesQuotationDetailCriteria salesquotationdetailCriteria)
		{
			using (DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesQuotationDetailSearchList";

				DbParameter prmParameter = cmd.CreateParameter();
				prmParameter.DbType = System.Data.DbType.Int32;
				prmParameter.Direction = System.Data.ParameterDirection.InputOutput;
				prmParameter.ParameterName = "@record_count";
				prmParameter.Value = 0;
				cmd.Parameters.Add(prmParameter);

				Helpers.CreateParameter(cmd, DbType.Int32, "@sales_quotation_id", salesquotationdetailCriteria.mSalesQuotationId);
				Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", salesquotationdetailCriteria.mProductId);
				Helpers.CreateParameter(cmd, DbType.Int32, "@id", salesquotationdetailCriteria.mId);

				cmd.Connection.Open();
				cmd.ExecuteNonQuery();
				cmd.Connection.Close();
				
				int count = (int)cmd.Parameters["@record_count"].Value;
				return count;
			}
		}

		/// <summary>
		/// Validation runs first, so an invalid detail throws InvalidSaveOperationException before
		/// any command exists.
		/// </summary>
		public static int Save(SalesQuotationDetail mySalesQuotationDetail)
		{
			// Check validation first
			if(!mySalesQuotationDetail.Validate())
			{
				throw (new InvalidSaveOperationException("Can't save a salesquotationdetail in an Invalid state. Make sure that IsValid() returns true before you call Save()."));
			}

			int ret = 0;
			using (DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.CommandText = "syBa_spSalesQuotationDetailInsertUpdateSingleItem";
				Helpers.CreateParameter(cmd,DbType.Int32, "@sales_quotation_id", mySalesQuotationDetail.mSalesQuotationId);
				Helpers.CreateParameter(cmd,DbType.Int32, "@product_id", mySalesQuotationDetail.mProductId);
				// Quantity, price and discount are sent as Decimal, matching the GetDecimal reads
				// in FillDataRecord.
				Helpers.CreateParameter(cmd,DbType.Decimal, "@quantity", mySalesQuotationDetail.mQuantity);
				Helpers.CreateParameter(cmd,DbType.Decimal, "@price", mySalesQuotationDetail.mPrice);
				Helpers.CreateParameter(cmd,DbType.Decimal, "@discount", mySalesQuotationDetail.mDiscount);
				// A null remark is replaced by the empty literal, so this parameter is never null.
				Helpers.CreateParameter(cmd,DbType.String, "@remarks", mySalesQuotationDetail.mRemarks == null ? @"" : mySalesQuotationDetail.mRemarks);

				// Shared save parameters are added after the detail-specific ones, and
				// GetBusinessBaseId below reads the id from this same command.
				Helpers.SetSaveParameters(cmd, mySalesQuotationDetail);

				cmd.Connection.Open();
				int rowsAffected = cmd.ExecuteNonQuery();
				// When no row is affected, the connection is closed by hand before the
				// DBConcurrencyException is thrown, and no id is returned.
				if(rowsAffected == 0)
				{
					cmd.Connection.Close();
					throw (new DBConcurrencyException("Can't update salesquotationdetail as it has been updated by someone else"));
				}
				
				ret = Helpers.GetBusinessBaseId(cmd);
				cmd.Connection.Close();
			}
			return ret;
		}

		/// <summary>
		/// Returns true when at least one row is deleted, and false for an id that matches nothing.
		/// </summary>
		public static bool Delete(int id)
		{
			int rowsAffected = 0;
			using (DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spSalesQuotationDetailDeleteSingleItem";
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
		/// Every column, including remarks and product_name, is read without a DBNull check. A null
		/// in any of them makes the matching Get call throw.
		/// </summary>
		private static SalesQuotationDetail FillDataRecord(IDataRecord myDataRecord)
		{
			SalesQuotationDetail salesquotationdetail = new SalesQuotationDetail();
            salesquotationdetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			salesquotationdetail.mSalesQuotationId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("sales_quotation_id"));
			salesquotationdetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
			salesquotationdetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
			salesquotationdetail.mPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("price"));
			salesquotationdetail.mDiscount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("discount"));
			salesquotationdetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
			salesquotationdetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
			salesquotationdetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
			return salesquotationdetail;
		}
		
		#endregion
	}
}
