/*
 * Reads and writes the line items of a non-conforming materials record through stored procedures,
 * each call creating its own command from AppConfiguration.CreateCommand and opening its
 * connection for the work. Two row mappers serve two shapes of data. FillDataRecord handles saved
 * detail lines. FillDataRecordBrowseReceipts handles receiving lines offered for selection,
 * filling supplier, receipt quantity and inspection fields instead of used and unused quantities.
 * Save returns the id from Helpers.GetBusinessBaseId and raises DBConcurrencyException when the
 * procedure changes no row.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
	/// <summary>
	/// All members are static and the class holds no state between calls.
	/// </summary>
	public class NonConfirmingMaterialsDetailDB
	{
		/// <summary>
		/// Returns null when the procedure yields no row; if it yields several, only the first is
		/// mapped.
		/// </summary>
		public static NonConfirmingMaterialsDetail GetItem
			(int nonconfirmingmaterialsdetailId)
		{
			NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail = null;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spNonConfirmingMaterialsDetailSelectSingleItem";
				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", nonconfirmingmaterialsdetailId);
				myCommand.Connection.Open();
				using (DbDataReader myDataReader = myCommand.ExecuteReader())
				{
					if (myDataReader.Read())
					{
						myNonConfirmingMaterialsDetail = FillDataRecord(myDataReader);
					}
					myDataReader.Close();
				}
				myCommand.Connection.Close();
			}

			return myNonConfirmingMaterialsDetail;
		}

		/// <summary>
		/// Lines are filtered only by mNcmId, which is always sent, even when it is zero. An empty
		/// result returns the empty collection created first, not null.
		/// </summary>
		public static NonConfirmingMaterialsDetailCollection GetList
			(NonConfirmingMaterialsDetailCriteria nonconfirmingmaterialsdetailCriteria)
		{
			NonConfirmingMaterialsDetailCollection myNonConfirmingMaterialsDetailCollection
				= new NonConfirmingMaterialsDetailCollection();

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spNonConfirmingMaterialsDetailSearchList";
				Helpers.CreateParameter(myCommand, DbType.Int32, "@ncm_id", nonconfirmingmaterialsdetailCriteria.mNcmId);
				myCommand.Connection.Open();
				using (DbDataReader myDataReader = myCommand.ExecuteReader())
				{
					if (myDataReader.HasRows)
					{
						// Replaces the empty collection with another empty one before adding rows;
						// the caller still receives exactly the rows read.
						myNonConfirmingMaterialsDetailCollection = new NonConfirmingMaterialsDetailCollection();
						while (myDataReader.Read())
						{
							myNonConfirmingMaterialsDetailCollection.Add(FillDataRecord(myDataReader));
						}
						myDataReader.Close();
					}
				}
				myCommand.Connection.Close();
			}
			return myNonConfirmingMaterialsDetailCollection;
		}

		public static int SelectCountForGetList(NonConfirmingMaterialsDetail nonconfirmingmaterialsdetailCriteria)
		{
			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spNonConfirmingMaterialsDetailSearchList";

				Helpers.CreateParameter(myCommand, DbType.Int32, "@ncm_id", nonconfirmingmaterialsdetailCriteria.mNcmId);

				// InputOutput with a starting value of 0. The int cast below needs the procedure
				// to leave an int here, because unboxing a DBNull throws.
				DbParameter outputParameter = myCommand.CreateParameter();
				outputParameter.DbType = DbType.Int32;
				outputParameter.Direction = ParameterDirection.InputOutput;
				outputParameter.ParameterName = "@record_count";
				outputParameter.Value = 0;
				myCommand.Parameters.Add(outputParameter);

				myCommand.Connection.Open();
				myCommand.ExecuteNonQuery();
				myCommand.Connection.Close();

				return (int)myCommand.Parameters["@record_count"].Value;
			}
		}

		/// <summary>
		/// Runs the browse-receipts procedure without parameters and maps each row through
		/// FillDataRecordBrowseReceipts. It returns an empty collection when there are no rows.
		/// </summary>
		public static NonConfirmingMaterialsDetailCollection GetListBrowseReceipts(NonConfirmingMaterialsDetailCriteria ncmdetailCriteria)
		{
			NonConfirmingMaterialsDetailCollection myNonConfirmingMaterialsDetailCollection = new NonConfirmingMaterialsDetailCollection();

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spNonConfirmingMaterialsSearchList_BrowseReceipts";
				myCommand.Connection.Open();
				using (DbDataReader myDataReader = myCommand.ExecuteReader())
				{
					if (myDataReader.HasRows)
					{
						myNonConfirmingMaterialsDetailCollection = new NonConfirmingMaterialsDetailCollection();
						while (myDataReader.Read())
						{
							myNonConfirmingMaterialsDetailCollection.Add(FillDataRecordBrowseReceipts(myDataReader));
						}
						myDataReader.Close();
					}
				}
				myCommand.Connection.Close();
			}
			return myNonConfirmingMaterialsDetailCollection;
		}

		public static NonConfirmingMaterialsDetail GetItemBrowseReceipts(int ncmdetailId)
		{
			NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail = null;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spNonConfirmingMaterialsSelectSingleItem_BrowseReceipts";
				Helpers.CreateParameter(myCommand, DbType.Int32, "@receiving_detail_id", ncmdetailId);
				myCommand.Connection.Open();
				using (DbDataReader myDataReader = myCommand.ExecuteReader())
				{
					if (myDataReader.Read())
					{
						myNonConfirmingMaterialsDetail = FillDataRecordBrowseReceipts(myDataReader);
					}
					myDataReader.Close();
				}
				myCommand.Connection.Close();
			}

			return myNonConfirmingMaterialsDetail;
		}



		/// <summary>
		/// Sends the line's fields, including mNcmId, which links it to its header record, and
		/// returns the id from Helpers.GetBusinessBaseId.
		/// </summary>
		public static int Save(NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail)
		{
			int result = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spNonConfirmingMaterialsDetailInsertUpdateSingleItem";
				Helpers.CreateParameter(myCommand, DbType.Int32, "@ncm_id", myNonConfirmingMaterialsDetail.mNcmId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@product_id", myNonConfirmingMaterialsDetail.mProductId);
				// The three quantities are sent as decimal values exactly as held on the entity;
				// nothing here rounds or checks them.
				Helpers.CreateParameter(myCommand, DbType.Decimal, "@batch_quantity", myNonConfirmingMaterialsDetail.mBatchQuantity);
				Helpers.CreateParameter(myCommand, DbType.Decimal, "@used_quantity", myNonConfirmingMaterialsDetail.mUsedQuantity);
				Helpers.CreateParameter(myCommand, DbType.Decimal, "@unused_quantity", myNonConfirmingMaterialsDetail.mUnusedQuantity);
				Helpers.CreateParameter(myCommand, DbType.String, "@inventory_unit", myNonConfirmingMaterialsDetail.mInventoryUnit);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@receiving_detail_id", myNonConfirmingMaterialsDetail.mReceivingDetailId);
				Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myNonConfirmingMaterialsDetail.mRemarks);
				Helpers.SetSaveParameters(myCommand, myNonConfirmingMaterialsDetail);
				myCommand.Connection.Open();
				int rowsAffected = myCommand.ExecuteNonQuery();
				// Zero affected rows means the procedure neither inserted nor updated, which is
				// reported as a concurrency conflict. The connection is closed before throwing.
				if (rowsAffected == 0)
				{
					myCommand.Connection.Close();
					throw new DBConcurrencyException("Can't update nonconfirmingmaterialsdetail as it has been updated by someone else");
				}
				// Read only after execution, so Helpers.GetBusinessBaseId sees the command after
				// the procedure has run; the connection is closed afterwards.
				result = Helpers.GetBusinessBaseId(myCommand);
				myCommand.Connection.Close();
			}

			return result;
		}

		/// <summary>
		/// Returns true when the procedure reports at least one affected row and false when it
		/// reports none.
		/// </summary>
		public static bool Delete(int id)
		{
			int rowsAffected = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spNonConfirmingMaterialsDetailDeleteSingleItem";
				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
				myCommand.Connection.Open();
				rowsAffected = myCommand.ExecuteNonQuery();
				myCommand.Connection.Close();
			}
			return rowsAffected > 0;
		}

        // Used by get item and get list
		private static NonConfirmingMaterialsDetail FillDataRecord(IDataRecord myDataRecord)
		{
			// Every column is read with a typed getter and no DBNull check, so each must be
			// non-null in every row the detail procedures return, or the getter throws.
			NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail = new NonConfirmingMaterialsDetail();
			myNonConfirmingMaterialsDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			myNonConfirmingMaterialsDetail.mNcmId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ncm_id"));
			myNonConfirmingMaterialsDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
			myNonConfirmingMaterialsDetail.mBatchQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("batch_quantity"));
			myNonConfirmingMaterialsDetail.mUsedQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("used_quantity"));
			myNonConfirmingMaterialsDetail.mUnusedQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("unused_quantity"));
			myNonConfirmingMaterialsDetail.mInventoryUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("inventory_unit"));
			myNonConfirmingMaterialsDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
			myNonConfirmingMaterialsDetail.mReceivingDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_detail_id"));
			myNonConfirmingMaterialsDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
			// Product code and name come from the item_code and item_name columns.
			// product_name_with_code is read as its own column rather than built from these two
			// here.
			myNonConfirmingMaterialsDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
			myNonConfirmingMaterialsDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("item_name"));
			myNonConfirmingMaterialsDetail.mReceivingNo = myDataRecord.GetString(myDataRecord.GetOrdinal("receiving_no"));
			myNonConfirmingMaterialsDetail.mPurchaseOrderNo = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_order_no"));
			myNonConfirmingMaterialsDetail.mProductNameAndCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name_with_code"));
			return myNonConfirmingMaterialsDetail;
		}

		private static NonConfirmingMaterialsDetail FillDataRecordBrowseReceipts(IDataRecord myDataRecord)
		{
			// Fills the receiving-line view: the receipt quantity comes from inventory_qty and the
			// unit from inventory_unit_name, where FillDataRecord reads inventory_unit. mId and
			// mNcmId are not assigned.
			NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail = new NonConfirmingMaterialsDetail();
			myNonConfirmingMaterialsDetail.mReceivingDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_detail_id"));		
			myNonConfirmingMaterialsDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
			myNonConfirmingMaterialsDetail.mReceivingNo = myDataRecord.GetString(myDataRecord.GetOrdinal("receiving_no"));
			myNonConfirmingMaterialsDetail.mPurchaseOrderNo = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_order_no"));
			myNonConfirmingMaterialsDetail.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
			myNonConfirmingMaterialsDetail.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
			myNonConfirmingMaterialsDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
			myNonConfirmingMaterialsDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("item_name"));
			myNonConfirmingMaterialsDetail.mReceiptsQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("inventory_qty"));
			myNonConfirmingMaterialsDetail.mInventoryUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("inventory_unit_name"));
			myNonConfirmingMaterialsDetail.mInspectionStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("inspection_status"));
			// As in FillDataRecord, remarks and every other column here are read without a DBNull
			// check, so each must be non-null in every browse row.
			myNonConfirmingMaterialsDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
			return myNonConfirmingMaterialsDetail;
		}
	}
}
