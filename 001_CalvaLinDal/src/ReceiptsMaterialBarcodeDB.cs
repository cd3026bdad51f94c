/*
 * Reads and writes receipt material barcode records through stored procedures, plus one inline
 * query that totals issued quantities for a product code. Every method follows the same sequence:
 * get a fresh command from AppConfiguration.CreateCommand, add parameters through
 * Helpers.CreateParameter, open the command's connection, execute, then close it inside the using
 * block. Read methods pass each row to FillDataRecord, so every procedure whose rows reach it must
 * return the full column set that mapper reads. Save validates the entity first and treats zero
 * affected rows as a concurrency conflict before reading back the id.
 */
using CalvaLin.BusinessEntities;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;

namespace CalvaLin.Dal
{
    public class ReceiptsMaterialBarcodeDB
	{
		/// <summary>
		/// Runs the single-item procedure and maps only the first row; returns null when the id
		/// matches no row.
		/// </summary>
		public static ReceiptsMaterialBarcode GetItem(int receiptsmaterialbarcodeId)
		{
			ReceiptsMaterialBarcode item = null;
			using(DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReceiptsMaterialBarcodeSelectSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", receiptsmaterialbarcodeId);

				// The connection is opened explicitly before executing and closed before leaving
				// the using block; the reader's using block also disposes it if Read or mapping
				// throws.
				cmd.Connection.Open();
				using(DbDataReader dr = cmd.ExecuteReader())
				{
					if(dr.Read())
					{
						item = FillDataRecord(dr);
					}
					dr.Close();
				}
                cmd.Connection.Close();
			}
			return item;
		}

        /// <summary>
        /// Same flow as GetItem, but calls the item-level select procedure; its result still goes
        /// through FillDataRecord, so that procedure must supply the same columns, including rr_no,
        /// po_no, supplier and serial_no.
        /// </summary>
        public static ReceiptsMaterialBarcode GetItemDetail(int receiptsmaterialbarcodeId)
        {
            ReceiptsMaterialBarcode item = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReceiptsMaterialBarcodeItemSelectSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", receiptsmaterialbarcodeId);

                cmd.Connection.Open();
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        item = FillDataRecord(dr);
                    }
                    dr.Close();
                }
                cmd.Connection.Close();
            }
            return item;
        }

		/// <summary>
		/// Returns every row the search procedure yields for the criteria's date range and barcoded
		/// flag, mapped one by one; the result is never null.
		/// </summary>
		public static ReceiptsMaterialBarcodeCollection GetList(ReceiptsMaterialBarcodeCriteria receiptsmaterialbarcodeCriteria)
		{
			ReceiptsMaterialBarcodeCollection receiptsmaterialbarcodeCollection = new ReceiptsMaterialBarcodeCollection();

			using(DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spReceiptsMaterialBarcodeSearchList";

                // DateTime.MinValue (year 1) is outside the SQL Server datetime range, which
                // starts at 1753-01-01, so an unset date is replaced by
                // SqlDateTime.MinValue.Value. For example, a criteria with only mEndDate set sends
                // 1753-01-01 as @start_date and the real end date.
                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", receiptsmaterialbarcodeCriteria.mStartDate == DateTime.MinValue ? SqlDateTime.MinValue.Value : receiptsmaterialbarcodeCriteria.mStartDate);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", receiptsmaterialbarcodeCriteria.mEndDate == DateTime.MinValue ? SqlDateTime.MinValue.Value : receiptsmaterialbarcodeCriteria.mEndDate);
                // The criteria's mIsBarcoded value is passed as @is_assigned with no default, so
                // both true and false are always sent.
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_assigned", receiptsmaterialbarcodeCriteria.mIsBarcoded);

				cmd.Connection.Open();
				using(DbDataReader dr = cmd.ExecuteReader())
				{
					// With no rows the collection created at the top is returned empty; with rows
					// a new empty collection replaces it before filling, so callers get the same
					// result either way.
					if (dr.HasRows) 
					{
						receiptsmaterialbarcodeCollection = new ReceiptsMaterialBarcodeCollection();
						while(dr.Read())
						{
							receiptsmaterialbarcodeCollection.Add(FillDataRecord(dr));
						}
						dr.Close();
					}
				}
                cmd.Connection.Close();
			}
			return receiptsmaterialbarcodeCollection;
		}

        /// <summary>
        /// Calls the same search procedure with the same three parameters as GetList and maps rows
        /// the same way, so it returns the same rows GetList would for equal criteria.
        /// </summary>
        public static ReceiptsMaterialBarcodeCollection GetListDetailBarcodeReport(ReceiptsMaterialBarcodeCriteria receiptsmaterialbarcodeCriteria)
		{
			ReceiptsMaterialBarcodeCollection receiptsmaterialbarcodeCollection = new ReceiptsMaterialBarcodeCollection();

			using(DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spReceiptsMaterialBarcodeSearchList";

                // As in GetList, an unset date is sent as SqlDateTime.MinValue.
                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", receiptsmaterialbarcodeCriteria.mStartDate == DateTime.MinValue ? SqlDateTime.MinValue.Value : receiptsmaterialbarcodeCriteria.mStartDate);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", receiptsmaterialbarcodeCriteria.mEndDate == DateTime.MinValue ? SqlDateTime.MinValue.Value : receiptsmaterialbarcodeCriteria.mEndDate);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_assigned", receiptsmaterialbarcodeCriteria.mIsBarcoded);

				cmd.Connection.Open();
				using(DbDataReader dr = cmd.ExecuteReader())
				{
					if (dr.HasRows) 
					{
						receiptsmaterialbarcodeCollection = new ReceiptsMaterialBarcodeCollection();
						while(dr.Read())
						{
							receiptsmaterialbarcodeCollection.Add(FillDataRecord(dr));
						}
						dr.Close();
					}
				}
                cmd.Connection.Close();
			}
			return receiptsmaterialbarcodeCollection;
		}

		public static int SelectCountForGetList(ReceiptsMaterialBarcodeCriteria receiptsmaterialbarcodeCriteria)
		{
			using(DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;
				// Sends the same dates and flag as GetList, so the count matches the list.
				cmd.CommandText = "syBa_spReceiptsMaterialBarcodeSearchList";
				
				// @record_count is declared InputOutput and seeded with 0 so a value is always
				// sent; the procedure is expected to write the total back into it.
				DbParameter output = cmd.CreateParameter();
				output.DbType = DbType.Int32;
				output.Direction = ParameterDirection.InputOutput;
				output.ParameterName = "@record_count";
				output.Value = 0;
				cmd.Parameters.Add(output);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", receiptsmaterialbarcodeCriteria.mStartDate == DateTime.MinValue ? SqlDateTime.MinValue.Value : receiptsmaterialbarcodeCriteria.mStartDate);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", receiptsmaterialbarcodeCriteria.mEndDate == DateTime.MinValue ? SqlDateTime.MinValue.Value : receiptsmaterialbarcodeCriteria.mEndDate);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_assigned", receiptsmaterialbarcodeCriteria.mIsBarcoded);

				cmd.Connection.Open();
				// ExecuteNonQuery is used because only the output parameter is read, not any
				// result rows.
				cmd.ExecuteNonQuery();
                cmd.Connection.Close();
				// Output parameter values stay on the command after execution, so reading them
				// after the connection is closed still works.
				return (int)cmd.Parameters["@record_count"].Value;
			}
		}

        /// <summary>
        /// Returns the summed quantity of issuance detail lines for the given product code,
        /// counting only lines whose disable flag is 0.
        /// </summary>
        public static int GetRemainingQuantity(string code)
        {
            int issuedQuantity = 0;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                // The inner joins keep only detail lines whose product and issuance rows exist;
                // the left joins add no filter. Grouping by code, name and unit name yields one
                // row per group, and ExecuteScalar takes the sum from the first row only.
                cmd.CommandText = @"SELECT
	                                        --p.code AS product_code,
	                                        --p.name AS product_name,
	                                        --ISNULL(u.name, '') AS unit_name,
	                                        SUM(id.quantity) AS total_of_used
                                            FROM syBa_IssuanceDetail id
	                                        JOIN syBa_Product p ON p.id = id.product_id
	                                        JOIN syBa_Issuance i ON i.id = id.issuance_id
	                                        LEFT JOIN syBa_Unit u ON u.id = p.unit_id
	                                        LEFT JOIN syBa_Currency c ON c.id = p.currency_id
	                                        LEFT JOIN syBa_ReceiptsMaterialBarcode rmb ON rmb.id = id.search_barcode_id
	                                        LEFT JOIN syBa_ReceivingDetail rd ON rd.id = rmb.receiving_detail_id
	                                        LEFT JOIN syBa_Receiving r ON r.number = id.receiving_number
                                            WHERE id.disable = 0 AND p.code = @code
                                            GROUP BY p.code, p.name, u.name";


                Helpers.CreateParameter(cmd, DbType.String, "@code", code);

                cmd.Connection.Open();

                // When no detail line matches, the query returns no rows and ExecuteScalar gives
                // null, which Convert.ToInt32 turns into 0.
                issuedQuantity = Convert.ToInt32(cmd.ExecuteScalar());
                cmd.Connection.Close();
            }
            return issuedQuantity;
        }

		/// <summary>
		/// Inserts or updates one barcode record through a single procedure and returns the id the
		/// helper reads back; throws InvalidSaveOperationException before touching the database if
		/// Validate fails.
		/// </summary>
		public static int Save(ReceiptsMaterialBarcode myReceiptsMaterialBarcode)
		{
			if (!myReceiptsMaterialBarcode.Validate())
			{
				throw new Validation.InvalidSaveOperationException("Can't save a receiptsmaterialbarcode in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}

			int _receiptsmaterialbarcodeId = 0;
			using(DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spReceiptsMaterialBarcodeInsertUpdateSingleItem";

                Helpers.CreateParameter(cmd, DbType.Int32, "@receiving_detail_id", myReceiptsMaterialBarcode.mReceivingDetailId);
                // DBNull.Value.ToString() is an empty string, so a null number, generated-by or
                // remarks value is stored as an empty string rather than SQL NULL.
                Helpers.CreateParameter(cmd, DbType.String, "@number", myReceiptsMaterialBarcode.mNumber ?? DBNull.Value.ToString());
                Helpers.CreateParameter(cmd, DbType.String, "@generated_by", myReceiptsMaterialBarcode.mGeneratedBy ?? DBNull.Value.ToString());
                // A generated date left at DateTime.MinValue is sent as DBNull, so an unset date
                // becomes NULL instead of a value the datetime column cannot hold.
                if (myReceiptsMaterialBarcode.mGeneratedDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@generated_date", myReceiptsMaterialBarcode.mGeneratedDate); else Helpers.CreateParameter(cmd, DbType.DateTime, "@generated_date", DBNull.Value);
                Helpers.CreateParameter(cmd, DbType.String, "@generated_remarks", myReceiptsMaterialBarcode.mGeneratedRemarks ?? DBNull.Value.ToString());
                // Expiry and manufacture dates are nullable; a missing value is sent as DBNull,
                // otherwise the nullable itself is passed.
                if (myReceiptsMaterialBarcode.mExpiryDate.HasValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@expiry_date", myReceiptsMaterialBarcode.mExpiryDate); else Helpers.CreateParameter(cmd, DbType.DateTime, "@expiry_date", DBNull.Value);
                if (myReceiptsMaterialBarcode.mDateManufactured.HasValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@date_manufactured", myReceiptsMaterialBarcode.mDateManufactured); else Helpers.CreateParameter(cmd, DbType.DateTime, "@date_manufactured", DBNull.Value);
                Helpers.CreateParameter(cmd, DbType.Int32, "@pack_no", myReceiptsMaterialBarcode.mPackNo);
                Helpers.CreateParameter(cmd, DbType.Int32, "@quantity", myReceiptsMaterialBarcode.mQuantity);
                Helpers.CreateParameter(cmd, DbType.Int32, "@packaging", myReceiptsMaterialBarcode.mPackaging);
                Helpers.CreateParameter(cmd, DbType.String, "@generate_code", myReceiptsMaterialBarcode.mGenerateCode);
                Helpers.CreateParameter(cmd, DbType.String, "@serial_no", myReceiptsMaterialBarcode.mSerialNo);
                // The remaining save parameters come from Helpers.SetSaveParameters, after all the
                // entity-specific ones are added.
                Helpers.SetSaveParameters(cmd, myReceiptsMaterialBarcode);                

                cmd.Connection.Open();
				int ret = cmd.ExecuteNonQuery();
				// Zero affected rows is read as a concurrency conflict: the connection is closed
				// before throwing DBConcurrencyException, so no id is read.
				if (ret == 0)
				{
					cmd.Connection.Close();
					throw new DBConcurrencyException("Can't update receiptsmaterialbarcode as it has been updated by someone else");
				}
                // The new or existing id is taken from the executed command by
                // Helpers.GetBusinessBaseId, which must run before the command is disposed.
                _receiptsmaterialbarcodeId = Helpers.GetBusinessBaseId(cmd);
                cmd.Connection.Close();
			}
			return _receiptsmaterialbarcodeId;
		}

		/// <summary>
		/// Returns true when the delete procedure reports at least one affected row, false when
		/// nothing matched the id.
		/// </summary>
		public static Boolean Delete(int id) 
		{	
			int ret = 0;
			using(DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spReceiptsMaterialBarcodeDeleteSingleItem";
				Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

				cmd.Connection.Open();
				ret = cmd.ExecuteNonQuery();
                cmd.Connection.Close();
			}
			return ret > 0;
		}

		/// <summary>
		/// Maps one result row into a new entity by column name. Only number, expiry_date,
		/// date_manufactured and ied_no are checked for DBNull; every other column is read
		/// directly, and the typed getters throw on a NULL value, so the procedures must return
		/// non-null values there.
		/// </summary>
		private static ReceiptsMaterialBarcode FillDataRecord(IDataRecord myDataRecord)
		{
			ReceiptsMaterialBarcode myReceiptsMaterialBarcode = new ReceiptsMaterialBarcode();

			myReceiptsMaterialBarcode.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            if (myDataRecord["number"] != DBNull.Value) myReceiptsMaterialBarcode.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            if (myDataRecord["expiry_date"] != DBNull.Value) myReceiptsMaterialBarcode.mExpiryDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("expiry_date"));
            if (myDataRecord["date_manufactured"] != DBNull.Value) myReceiptsMaterialBarcode.mDateManufactured = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_manufactured"));
            myReceiptsMaterialBarcode.mPackNo = myDataRecord.GetInt32(myDataRecord.GetOrdinal("pack_no"));
            myReceiptsMaterialBarcode.mReservedQty = myDataRecord.GetInt32(myDataRecord.GetOrdinal("reserved_qty"));
            myReceiptsMaterialBarcode.mPackaging = myDataRecord.GetInt32(myDataRecord.GetOrdinal("packaging"));
            // generated_code is read twice, into mGenerate here and into mGenerateCode further
            // down, so both fields hold the same string.
            myReceiptsMaterialBarcode.mGenerate = myDataRecord.GetString(myDataRecord.GetOrdinal("generated_code"));
            myReceiptsMaterialBarcode.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            myReceiptsMaterialBarcode.mReceivingDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_detail_id"));
            myReceiptsMaterialBarcode.mRrNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_no"));
            myReceiptsMaterialBarcode.mPoNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("po_no"));
            myReceiptsMaterialBarcode.mSupplier = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier"));
            myReceiptsMaterialBarcode.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
            myReceiptsMaterialBarcode.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("item_name"));
            // The inventory_qty column fills mQuantity, the same field Save sends as @quantity.
            myReceiptsMaterialBarcode.mQuantity = myDataRecord.GetInt32(myDataRecord.GetOrdinal("inventory_qty"));
            myReceiptsMaterialBarcode.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            if (myDataRecord["ied_no"] != DBNull.Value) myReceiptsMaterialBarcode.mIedNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("ied_no"));
            myReceiptsMaterialBarcode.mGenerateCode = myDataRecord.GetString(myDataRecord.GetOrdinal("generated_code"));
            myReceiptsMaterialBarcode.mSerialNo = myDataRecord.GetString(myDataRecord.GetOrdinal("serial_no"));
            myReceiptsMaterialBarcode.mPoBatchNo = myDataRecord.GetString(myDataRecord.GetOrdinal("po_batch_no"));


            return myReceiptsMaterialBarcode;
		}
		
	}
}
