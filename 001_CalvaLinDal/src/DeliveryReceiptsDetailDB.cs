using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
	/// <summary>
	/// Static data-access methods for delivery receipt line items, following the same open, execute
	/// and close pattern as DeliveryReceiptsDB.
	/// </summary>
	public class DeliveryReceiptsDetailDB
	{
		/// <summary>
		/// Gets a DeliveryReceiptsDetail object from the database that matches the given id
		/// </summary>
		/// <param name="deliveryreceiptsdetailId">The unique identification number of the DeliveryReceiptsDetail object to retrieve.</param>
		/// <returns>A DeliveryReceiptsDetail object that matches the passed id</returns>
		public static CalvaLin.BusinessEntities.DeliveryReceiptsDetail GetItem (int deliveryreceiptsdetailId)
		{
			// Null is returned when no line item has this id.
			CalvaLin.BusinessEntities.DeliveryReceiptsDetail myDeliveryReceiptsDetail = null;

			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spDeliveryReceiptsDetailSelectSingleItem";
				Helpers.CreateParameter (cmd, DbType.Int32, "@id", deliveryreceiptsdetailId);

				cmd.Connection.Open ();
				using (DbDataReader reader = cmd.ExecuteReader ()) {
					if (reader.Read ()) {
						myDeliveryReceiptsDetail = FillDataRecord (reader);
					}
					reader.Close ();
				}
				cmd.Connection.Close ();
			}
			return myDeliveryReceiptsDetail;
		}

		/// <summary>
		///Gets a collection of DeliveryReceiptsDetail objects
		/// </summary>
		/// <param name="deliveryreceiptsdetailCriteria">Contains the filter parameters to be used in retrieving the collection.</param>
		/// <returns>A collection of DeliveryReceiptsDetail objects</returns>
		public static DeliveryReceiptsDetailCollection GetList (DeliveryReceiptsDetailCriteria deliveryreceiptsdetailCriteria)
		{
			// An empty collection is returned, not null, when nothing matches.
			DeliveryReceiptsDetailCollection myDeliveryReceiptsDetailCollection = new DeliveryReceiptsDetailCollection ();

			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spDeliveryReceiptsDetailSearchList";
				// All three filters are always sent; unlike the receipt search, no value here is
				// treated as "unset" on the client side.
				Helpers.CreateParameter (cmd, DbType.Int32, "@delivery_receipt_id", deliveryreceiptsdetailCriteria.mDeliveryreceiptsId);
				Helpers.CreateParameter (cmd, DbType.Int32, "@product_id", deliveryreceiptsdetailCriteria.mProductId);
				Helpers.CreateParameter (cmd, DbType.Int32, "@id", deliveryreceiptsdetailCriteria.mId);

				cmd.Connection.Open ();
				using (DbDataReader reader = cmd.ExecuteReader ()) {
					if (reader.HasRows) {
						// This swaps in another empty collection before filling, which has no
						// effect on the result.
						myDeliveryReceiptsDetailCollection = new DeliveryReceiptsDetailCollection ();
						while (reader.Read ()) {
							myDeliveryReceiptsDetailCollection.Add (FillDataRecord (reader));
						}
						reader.Close ();
					}
				}
				cmd.Connection.Close ();
			}

			return myDeliveryReceiptsDetailCollection;
		}

		/// <summary>
		/// Counts the number of DeliveryReceiptsDetail objects that would be returned using the given filter values.
		/// </summary>
		/// <param name="deliveryreceiptsdetailCriteria">Contains the filter parameters to be used in retrieving the count.</param>
		/// <returns>The number of DeliveryReceiptsDetail objects that would be returned using the given filter values</returns>
		public static int SelectCountForGetList (DeliveryReceiptsDetailCriteria deliveryreceiptsdetailCriteria)
		{
			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spDeliveryReceiptsDetailSearchList";

				// The count is returned through this InputOutput parameter; the same search
				// procedure serves both listing and counting.
				DbParameter outputCount = cmd.CreateParameter ();
				outputCount.DbType = System.Data.DbType.Int32;
				outputCount.Direction = ParameterDirection.InputOutput;
				outputCount.ParameterName = "@record_count";
				outputCount.Value = 0;

				cmd.Parameters.Add (outputCount);
				// The same three filters as GetList must be passed, so the count matches what
				// GetList would return.
				Helpers.CreateParameter (cmd, DbType.Int32, "@delivery_receipt_id", deliveryreceiptsdetailCriteria.mDeliveryreceiptsId);
				Helpers.CreateParameter (cmd, DbType.Int32, "@product_id", deliveryreceiptsdetailCriteria.mProductId);
				Helpers.CreateParameter (cmd, DbType.Int32, "@id", deliveryreceiptsdetailCriteria.mId);

				cmd.Connection.Open ();
				cmd.ExecuteNonQuery ();
				cmd.Connection.Close ();

				// The cast throws if the procedure leaves @record_count null.
				return (int)cmd.Parameters["@record_count"].Value;
			}
		}

		/// <summary>
		/// Saves a DeliveryReceiptsDetail object.
		/// </summary>
		/// <param name="myDeliveryReceiptsDetail">The DeliveryReceiptsDetail object to be saved.</param>
		/// <returns>The new identity of the saved object.</returns>
		public static int Save (DeliveryReceiptsDetail myDeliveryReceiptsDetail)
		{
			// Validation failure throws before any connection is opened.
			if (!myDeliveryReceiptsDetail.Validate ()) {
				throw new Validation.InvalidSaveOperationException ("Can't save a deliveryreceiptsdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}

			int Id = 0;
			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spDeliveryReceiptsDetailInsertUpdateSingleItem";

				Helpers.CreateParameter (cmd, DbType.Int32, "@deliveryreceipts_id", myDeliveryReceiptsDetail.mDeliveryreceiptsId);
				Helpers.CreateParameter (cmd, DbType.Int32, "@customerpo_detail_id", myDeliveryReceiptsDetail.mCustomerPODetailId);
				Helpers.CreateParameter (cmd, DbType.Int32, "@product_id", myDeliveryReceiptsDetail.mProductId);
				Helpers.CreateParameter (cmd, DbType.Int32, "@quantity", myDeliveryReceiptsDetail.mQuantity);
				Helpers.CreateParameter (cmd, DbType.Decimal, "@price", myDeliveryReceiptsDetail.mUnitPrice);
				// Null remarks are saved as an empty string, so the column never receives NULL
				// from this path.
				Helpers.CreateParameter (cmd, DbType.String, "@remarks", myDeliveryReceiptsDetail.mRemarks != null ? myDeliveryReceiptsDetail.mRemarks : "");

				Helpers.SetSaveParameters (cmd, myDeliveryReceiptsDetail);

				cmd.Connection.Open ();
				// Zero rows affected is reported as a concurrency conflict: another user changed
				// the row first.
				int rowsaffected = cmd.ExecuteNonQuery ();
				if (rowsaffected == 0) {
					cmd.Connection.Close ();
					throw new System.Data.DBConcurrencyException ("Can't update deliveryreceiptsdetail as it has been updated by someone else");
				}

				// The id can only be read once the procedure has executed.
				Id = Helpers.GetBusinessBaseId (cmd);
				cmd.Connection.Close ();
			}
			return Id;
		}

		/// <summary>
		/// Deletes the DeliveryReceiptsDetail with the passed Id from the database.
		/// </summary>
		/// <param name="id">The Id of the DeliveryReceiptsDetail to delete.</param>
		public static bool Delete (int id)
		{
			bool isSuccessful = false;

			int rowsAffected = 0;

			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spDeliveryReceiptsDetailDeleteSingleItem";

				Helpers.CreateParameter (cmd, DbType.Int32, "@id", id);

				cmd.Connection.Open ();
				rowsAffected = cmd.ExecuteNonQuery ();
				cmd.Connection.Close ();
			}
			// False when no row was deleted, for example an id that is already gone.
			isSuccessful = rowsAffected > 0;
			return isSuccessful;
		}

		/// <summary>
		/// Creates a new DeliveryReceiptsDetail object based on the current row of the passed in DataRecord.
		/// </summary>
		/// <param name="myDataRecord">The DataRecord that contains the current rowset of data</param>;
		/// <returns>A fully populated DeliveryReceiptsDetail object.</returns>
		private static DeliveryReceiptsDetail FillDataRecord (IDataRecord myDataRecord)
		{
			DeliveryReceiptsDetail myDeliveryReceiptsDetail = new DeliveryReceiptsDetail ();
			myDeliveryReceiptsDetail.mId = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("id"));
			myDeliveryReceiptsDetail.mDeliveryreceiptsId = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("deliveryreceipts_id"));
			myDeliveryReceiptsDetail.mCustomerPODetailId = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("customerpo_detail_id"));
			myDeliveryReceiptsDetail.mProductId = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("product_id"));
			myDeliveryReceiptsDetail.mQuantity = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("quantity"));
			// The price stays at its default when the column is NULL.
			if (!(myDataRecord["price"] == DBNull.Value)) myDeliveryReceiptsDetail.mUnitPrice = myDataRecord.GetDecimal (myDataRecord.GetOrdinal ("price"));
			if (!(myDataRecord["remarks"] == DBNull.Value)) myDeliveryReceiptsDetail.mRemarks = myDataRecord.GetString (myDataRecord.GetOrdinal ("remarks"));
			// Product name, amount and currency id are read without a NULL check, so a NULL in any
			// of them makes the reader throw.
			myDeliveryReceiptsDetail.mProductName = myDataRecord.GetString (myDataRecord.GetOrdinal ("product_name"));
			if (!(myDataRecord["unit_name"] == DBNull.Value)) myDeliveryReceiptsDetail.mUnitName = myDataRecord.GetString (myDataRecord.GetOrdinal ("unit_name"));
			if (!(myDataRecord["currency_name"] == DBNull.Value)) myDeliveryReceiptsDetail.mCurrency = myDataRecord.GetString (myDataRecord.GetOrdinal ("currency_name"));
			myDeliveryReceiptsDetail.mAmount = myDataRecord.GetDecimal (myDataRecord.GetOrdinal ("amount"));
			if (!(myDataRecord["vat_on_prices"] == DBNull.Value)) myDeliveryReceiptsDetail.mVatOnPrices = myDataRecord.GetDecimal (myDataRecord.GetOrdinal ("vat_on_prices"));
			myDeliveryReceiptsDetail.mDisable = myDataRecord.GetBoolean (myDataRecord.GetOrdinal ("disable"));

			myDeliveryReceiptsDetail.mCurrencyId = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("currency_id"));
			return myDeliveryReceiptsDetail;
		}
	}
}
