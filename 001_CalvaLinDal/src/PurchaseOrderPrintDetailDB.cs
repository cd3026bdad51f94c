/*
 * Reads, counts, saves and deletes print-history rows for purchase orders through stored
 * procedures, and each public method opens and closes its own connection from AppConfiguration.
 * Rows are turned into entities by FillDataRecord, which maps named columns onto the entity's
 * fields. Before Save builds its own parameters, it runs a separate query, GetCurrentPrintedCount,
 * so each new print row for an order carries the next number after the highest one already stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	/// <summary>
	/// PurchaseOrderPrintDetail
	/// </summary>
	public class PurchaseOrderPrintDetailDB
	{
		/// <summary>
		/// Get PurchaseOrderPrintDetail
		/// </summary>
		/// <returns></returns>
		public static PurchaseOrderPrintDetail GetItem(int purchaseorderprintdetailId)
		{
			// Stays null when the procedure returns no row, so callers must check for null rather
			// than expect an exception.
			PurchaseOrderPrintDetail purchaseorderprintdetail = null;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchaseOrderPrintDetailSelectSingleItem";
                
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", purchaseorderprintdetailId);

				dbCommand.Connection.Open();

				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					// Only the first row is read, and any further rows the procedure returns are
					// ignored.
					if(dataReader.Read())
					{
						purchaseorderprintdetail = PurchaseOrderPrintDetailDB.FillDataRecord(dataReader);
					}
					dataReader.Close();
				}
				dbCommand.Connection.Close();
			}
            
			return purchaseorderprintdetail;
		}
        
		/// <summary>
		/// Get list of PurchaseOrderPrintDetail
		/// </summary>
		/// <returns></returns>
		public static PurchaseOrderPrintDetailCollection GetList(PurchaseOrderPrintDetailCriteria purchaseorderprintdetailCriteria)
		{
			// Starts as an empty collection, so a search with no matches returns an empty
			// collection, never null.
			PurchaseOrderPrintDetailCollection purchaseorderprintdetailCollection = new PurchaseOrderPrintDetailCollection();
            
			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchaseOrderPrintDetailSearchList";
                
				// The search is filtered by purchase order only, and no other criteria field is
				// sent.
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@purchase_order_id", purchaseorderprintdetailCriteria.mPurchaseOrderId);

				dbCommand.Connection.Open();

				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					if(dataReader.HasRows)
					{
						purchaseorderprintdetailCollection = new PurchaseOrderPrintDetailCollection();
                        
						while(dataReader.Read())
						{
							purchaseorderprintdetailCollection.Add(PurchaseOrderPrintDetailDB.FillDataRecord(dataReader));
						}
						dataReader.Close();
					}
				}

				dbCommand.Connection.Close();
			}

			return purchaseorderprintdetailCollection;
		}
        
		/// <summary>
		/// Get List Count of PurchaseOrderPrintDetail
		/// </summary>
		/// <returns></returns>
		public static int SelectCountForGetList(PurchaseOrderPrintDetailCriteria purchaseorderprintdetailCriteria)
		{
			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchaseOrderPrintDetailSearchList";
				
				// The same search procedure is run, but the total comes back through this
				// InputOutput parameter instead of a result set. It is seeded with 0 and read
				// after ExecuteNonQuery.
				DbParameter rCount = dbCommand.CreateParameter();
				rCount.DbType = DbType.Int32;
				rCount.Direction = ParameterDirection.InputOutput;
				rCount.ParameterName = "@record_count";
				rCount.Value = 0;
				dbCommand.Parameters.Add(rCount);
                
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@purchase_order_id", purchaseorderprintdetailCriteria.mPurchaseOrderId);

				dbCommand.Connection.Open();
				dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();

				// The cast to int assumes the procedure has assigned an integer to @record_count.
				return (int)dbCommand.Parameters["@record_count"].Value;
			}
		}

		/// <summary>
		/// Save PurchaseOrderPrintDetail
		/// </summary>
		/// <returns></returns>
		public static int Save(PurchaseOrderPrintDetail myPurchaseOrderPrintDetail)
		{
			// Validation runs before any database work, so an invalid entity is rejected without
			// opening a connection.
			if(!myPurchaseOrderPrintDetail.Validate())
			{
				throw new InvalidSaveOperationException("Can't save a purchaseorderprintdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}
            
			int purchaseOrderPrintDetailCount = 0;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchaseOrderPrintDetailInsertUpdateSingleItem";

				// For a positive order id the printed count is recomputed from the table,
				// overwriting the entity's value. For example, stored counts 1, 2 and 3 give 3 + 1
				// = 4, and an order with no rows yet gives 0 + 1 = 1. An id of 0 or less keeps the
				// entity's own count.
				if (myPurchaseOrderPrintDetail.mPurchaseOrderId > 0)
                {
					int purchaseorderCount = PurchaseOrderPrintDetailDB.GetCurrentPrintedCount(myPurchaseOrderPrintDetail.mPurchaseOrderId);
					myPurchaseOrderPrintDetail.mPrintedCount = purchaseorderCount + 1;
				}

				Helpers.CreateParameter(dbCommand, DbType.Int32, "@purchase_order_id", myPurchaseOrderPrintDetail.mPurchaseOrderId);

				Helpers.CreateParameter(dbCommand, DbType.DateTime, "@datetime_printed", myPurchaseOrderPrintDetail.mDatetimePrinted);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@printed_count", myPurchaseOrderPrintDetail.mPrintedCount);
				Helpers.CreateParameter(dbCommand, DbType.String, "@printed_by", myPurchaseOrderPrintDetail.mPrintedBy);
				Helpers.CreateParameter(dbCommand, DbType.String, "@status", myPurchaseOrderPrintDetail.mStatus);
                
				Helpers.SetSaveParameters(dbCommand, myPurchaseOrderPrintDetail);

				dbCommand.Connection.Open();

				// Zero affected rows is treated as a lost concurrent update. The connection is
				// closed by hand before throwing, since the exception skips the later Close call.
				int returnValue = dbCommand.ExecuteNonQuery();
				if(returnValue == 0)
				{
					dbCommand.Connection.Close();
					throw new DBConcurrencyException("Can't update purchaseorderprintdetail as it has been updated by someone else");
				}

				// The returned number is what Helpers.GetBusinessBaseId reads from the executed
				// command, not the affected-row count.
				purchaseOrderPrintDetailCount = Helpers.GetBusinessBaseId(dbCommand);

				dbCommand.Connection.Close();
			}

			return purchaseOrderPrintDetailCount;
		}

		/// <summary>
		/// Uses inline parameterized SQL rather than a stored procedure, on a command and
		/// connection separate from the one Save is building.
		/// </summary>
		private static int GetCurrentPrintedCount(int purchaseOrderId)
        {
			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.Text;
				dbCommand.CommandText = "SELECT MAX(printed_count) FROM syBa_PurchaseOrderPrintDetail WHERE purchase_order_id = @purchaseOrderId";
                
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@purchaseOrderId", purchaseOrderId);
                
				dbCommand.Connection.Open();

				object count = dbCommand.ExecuteScalar();

				dbCommand.Connection.Close();

				// MAX over no matching rows yields a single NULL, which ExecuteScalar returns as
				// DBNull.Value. That case maps to 0, so the first print becomes count 1.
				return count == DBNull.Value ? 0 : Convert.ToInt32(count);

			}
		}
        
		/// <summary>
		/// Delete PurchaseOrderPrintDetail
		/// </summary>
		/// <returns></returns>
		public static bool Delete(int id)
		{
			int purchaseorderprintdetailCount = 0;
            
			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchaseOrderPrintDetailDeleteSingleItem";
                
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);
                
				dbCommand.Connection.Open();

				// The affected-row count decides the result: true when at least one row was
				// removed, false when the id matched nothing.
				purchaseorderprintdetailCount = dbCommand.ExecuteNonQuery();
           
				dbCommand.Connection.Close();
			}

			return purchaseorderprintdetailCount > 0 ? true : false;
		}

		/// <summary>
		/// Fill a PurchaseOrderPrintDetail entity from a datareader
		/// </summary>
		/// <returns></returns>
		private static PurchaseOrderPrintDetail FillDataRecord(IDataRecord myDataRecord)
		{
			// Columns are looked up by name, so their order in the result set does not matter.
			// Each named column must be present and readable with the typed getter used on it.
			PurchaseOrderPrintDetail purchaseorderprintdetail = new PurchaseOrderPrintDetail();
            
			purchaseorderprintdetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			purchaseorderprintdetail.mPurchaseOrderId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_order_id"));
			purchaseorderprintdetail.mDatetimePrinted = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("datetime_printed"));
			purchaseorderprintdetail.mPrintedCount = myDataRecord.GetInt32(myDataRecord.GetOrdinal("printed_count"));
			purchaseorderprintdetail.mPrintedBy = myDataRecord.GetString(myDataRecord.GetOrdinal("printed_by"));
			purchaseorderprintdetail.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("status"));
            
			return purchaseorderprintdetail;
		}

	}
}
