/*
 * Reads and writes delivery receipts through stored procedures and SQL table functions. Each
 * public static method gets its own command from AppConfiguration.CreateCommand and binds values
 * with Helpers.CreateParameter. It then opens the connection, executes, and turns rows into
 * entities through FillDataRecord or FillDataRecordOfTransactionCount. No state is kept between
 * calls. GetList and SelectCountForGetList run the same search procedure with the same filters;
 * the count variant also reads the total back from an InputOutput parameter. Across the class,
 * DateTime.MinValue on a criteria or entity date means "no date".
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using CalvaLin.BusinessEntities;
using System.Linq;

namespace CalvaLin.Dal
{
	public class DeliveryReceiptsDB
	{
		/// <summary>
		/// Gets a DeliveryReceipts object from the database that matches the given id
		/// </summary>
		/// <param name="deliveryreceiptsId">The unique identification number of the DeliveryReceipts object to retrieve.</param>
		/// <returns>A DeliveryReceipts object that matches the passed id</returns>
		public static CalvaLin.BusinessEntities.DeliveryReceipts GetItem (int deliveryreceiptsId)
		{
			// Stays null when the procedure returns no row, so an unknown id gives the caller null
			// rather than an exception.
			CalvaLin.BusinessEntities.DeliveryReceipts myDeliveryReceipts = null;

			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spDeliveryReceiptsSelectSingleItem";

				Helpers.CreateParameter (cmd, DbType.Int32, "@id", deliveryreceiptsId);

				cmd.Connection.Open ();

				using (DbDataReader reader = cmd.ExecuteReader ()) {
					// Only the first row is mapped; any further rows from the procedure are
					// ignored.
					if (reader.Read ()) {
						myDeliveryReceipts = FillDataRecord (reader);
					}
					reader.Close ();
				}
				cmd.Connection.Close ();
			}
			return myDeliveryReceipts;
		}

		/// <summary>
		///Gets a collection of DeliveryReceipts objects
		/// </summary>
		/// <param name="deliveryreceiptsCriteria">Contains the filter parameters to be used in retrieving the collection.</param>
		/// <returns>A collection of DeliveryReceipts objects</returns>
		public static DeliveryReceiptsCollection GetList (DeliveryReceiptsCriteria deliveryreceiptsCriteria)
		{
			// Starts as an empty collection, so a search that matches nothing returns an empty
			// collection and never null.
			DeliveryReceiptsCollection myDeliveryReceiptsCollection = new DeliveryReceiptsCollection ();

			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spDeliveryReceiptsSearchList";
				// Both flags are always sent, including when they are false, so the procedure
				// always receives a value for each.
				Helpers.CreateParameter (cmd, DbType.Boolean, "@for_si", deliveryreceiptsCriteria.mForSi);
				Helpers.CreateParameter (cmd, DbType.Boolean, "@for_bs", deliveryreceiptsCriteria.mForBs);

				// A date left at DateTime.MinValue is not sent at all, so the procedure runs
				// without that bound. For example, a criteria with only mEndDate set sends
				// @end_date but no @start_date.
				if (deliveryreceiptsCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter (cmd, DbType.DateTime, "@start_date", deliveryreceiptsCriteria.mStartDate);
				if (deliveryreceiptsCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter (cmd, DbType.DateTime, "@end_date", deliveryreceiptsCriteria.mEndDate);

				cmd.Connection.Open ();
				using (DbDataReader reader = cmd.ExecuteReader ()) {
					if (reader.HasRows) {
						// When rows exist, the collection is recreated before filling; in either
						// branch the caller receives a non-null collection.
						myDeliveryReceiptsCollection = new DeliveryReceiptsCollection ();
						while (reader.Read ()) {
							myDeliveryReceiptsCollection.Add (FillDataRecord (reader));
						}
						reader.Close ();
					}
				}
				cmd.Connection.Close ();
			}

			return myDeliveryReceiptsCollection;
		}

		/// <summary>
		/// Counts the number of DeliveryReceipts objects that would be returned using the given filter values.
		/// </summary>
		/// <param name="deliveryreceiptsCriteria">Contains the filter parameters to be used in retrieving the count.</param>
		/// <returns>The number of DeliveryReceipts objects that would be returned using the given filter values</returns>
		public static int SelectCountForGetList (DeliveryReceiptsCriteria deliveryreceiptsCriteria)
		{
			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spDeliveryReceiptsSearchList";

				// The procedure writes the row total into @record_count, and the value is read
				// back after ExecuteNonQuery. It starts at 0, and it is added before the filter
				// parameters, which are bound by name.
				DbParameter outputCount = cmd.CreateParameter ();
				outputCount.DbType = System.Data.DbType.Int32;
				outputCount.Direction = ParameterDirection.InputOutput;
				outputCount.ParameterName = "@record_count";
				outputCount.Value = 0;

				cmd.Parameters.Add (outputCount);

				// The same @for_si and @for_bs flags and date bounds that GetList sends are
				// passed here, so the procedure filters the count the same way.
				Helpers.CreateParameter (cmd, DbType.Boolean, "@for_si", deliveryreceiptsCriteria.mForSi);
				Helpers.CreateParameter (cmd, DbType.Boolean, "@for_bs", deliveryreceiptsCriteria.mForBs);
				if (deliveryreceiptsCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter (cmd, DbType.DateTime, "@start_date", deliveryreceiptsCriteria.mStartDate);
				if (deliveryreceiptsCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter (cmd, DbType.DateTime, "@end_date", deliveryreceiptsCriteria.mEndDate);

				cmd.Connection.Open ();
				cmd.ExecuteNonQuery ();
				cmd.Connection.Close ();

				// Output parameter values stay on the command after the connection closes, so
				// reading here after Close works. The cast requires the value to be a boxed int.
				return (int)cmd.Parameters["@record_count"].Value;
			}
		}

		/// <summary>
		/// Returns list of delivery receipts who have been processed in invoice (SI/CS).
		/// </summary>
		/// <returns>List of DR id's</returns>
		public static List<int> GetProcessedInInvoiceIds ()
		{
			var list = new List<int> ();

			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.Text;
				// A table-valued function is queried as plain text and takes no arguments.
				cmd.CommandText = "SELECT processed_in_invoice FROM dbo.syBa_fnGetProcessedInInvoiceIds_DeliveryReceipts()";

				cmd.Connection.Open ();
				using (DbDataReader reader = cmd.ExecuteReader ()) {
					while (reader.Read ()) {
						// The direct cast means a NULL in the column would throw
						// InvalidCastException rather than being skipped. Duplicate ids are kept
						// in the order the function returns them.
						var id = (int)reader ["processed_in_invoice"];
						list.Add (id);
					}
				}
				cmd.Connection.Close ();
			}

			return list;
		}

		/// <summary>
		/// Returns list of delivery receipts who have been processed in billing statement.
		/// </summary>
		/// <returns>List of delivery receipt id's</returns>
		public static List<int> GetProcessedInBillingIds ()
		{
			var list = new List<int> ();

			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.Text;
				// Same pattern as GetProcessedInInvoiceIds, but against the billing function and
				// its processed_in_billing column.
				cmd.CommandText = "SELECT processed_in_billing FROM dbo.syBa_fnGetProcessedInBillingIds_DeliveryReceipts()";

				cmd.Connection.Open ();
				using (DbDataReader reader = cmd.ExecuteReader ()) {
					while (reader.Read ()) {
						// As above, a NULL here would throw on the cast, and every returned id is
						// added, duplicates included.
						var id = (int)reader ["processed_in_billing"];
						list.Add (id);
					}
				}
				cmd.Connection.Close ();
			}

			return list;
		}

		/// <summary>
		/// Returns DeliveryReceipts objects that carry only status counts, filled by
		/// FillDataRecordOfTransactionCount; their receipt fields such as id and customer are never
		/// set from the database. The criteria flags used by GetList are not sent here.
		/// </summary>
		public static DeliveryReceiptsCollection GetTransactionCount (DeliveryReceiptsCriteria deliveryreceiptsCriteria)
		{
			DeliveryReceiptsCollection myDeliveryReceiptsCollection = new DeliveryReceiptsCollection ();

			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.Text;
				// The SQL text names both @start_date and @end_date, so both parameters must
				// always exist, unlike the stored procedure calls where a missing date is simply
				// left out.
				cmd.CommandText = "SELECT * FROM syBa_fnGetListDeliveryReceiptsTransactionCount(@start_date, @end_date)";

				// A DateTime.MinValue bound becomes DBNull. For example, a criteria with only
				// mEndDate set calls the function with NULL as the first argument and the end date
				// as the second.
				Helpers.CreateParameter (cmd, DbType.DateTime, "@start_date", (deliveryreceiptsCriteria.mStartDate != DateTime.MinValue) ? (object)deliveryreceiptsCriteria.mStartDate : DBNull.Value);
				Helpers.CreateParameter (cmd, DbType.DateTime, "@end_date", (deliveryreceiptsCriteria.mEndDate != DateTime.MinValue) ? (object)deliveryreceiptsCriteria.mEndDate : DBNull.Value);

				cmd.Connection.Open ();
				using (DbDataReader reader = cmd.ExecuteReader ()) {
					if (reader.HasRows) {
						myDeliveryReceiptsCollection = new DeliveryReceiptsCollection ();
						while (reader.Read ()) {
							myDeliveryReceiptsCollection.Add (FillDataRecordOfTransactionCount (reader));
						}
						reader.Close ();
					}
				}
				cmd.Connection.Close ();
			}

			return myDeliveryReceiptsCollection;
		}

		/// <summary>
		/// Saves a DeliveryReceipts object.
		/// </summary>
		/// <param name="myDeliveryReceipts">The DeliveryReceipts object to be saved.</param>
		/// <returns>The new identity of the saved object.</returns>
		public static int Save (DeliveryReceipts myDeliveryReceipts)
		{
			// Validation happens before any command is created, so an invalid entity throws
			// InvalidSaveOperationException and nothing reaches the database.
			if (!myDeliveryReceipts.Validate ()) {
				throw new Validation.InvalidSaveOperationException ("Can't save a deliveryreceipts in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}

			int Id = 0;
			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spDeliveryReceiptsInsertUpdateSingleItem";

				// The same procedure handles both insert and update; the parameters added by
				// Helpers.SetSaveParameters go with these field values.
				Helpers.CreateParameter (cmd, DbType.DateTime, "@date", myDeliveryReceipts.mDate);
				Helpers.CreateParameter (cmd, DbType.DateTime, "@date_received", myDeliveryReceipts.mDateReceived);
				Helpers.CreateParameter (cmd, DbType.Int32, "@customer_po_id", myDeliveryReceipts.mCustomerPoId);
				Helpers.CreateParameter (cmd, DbType.Int32, "@customer_id", myDeliveryReceipts.mCustomerId);
				Helpers.CreateParameter (cmd, DbType.Int32, "@so_no", myDeliveryReceipts.mSONo);
				Helpers.CreateParameter (cmd, DbType.Int32, "@delivered_by_id", myDeliveryReceipts.mDeliveredById);
				Helpers.CreateParameter (cmd, DbType.Int32, "@prepared_by_id", myDeliveryReceipts.mPreparedById);
				Helpers.CreateParameter (cmd, DbType.Int32, "@approved_by_id", myDeliveryReceipts.mApprovedById);
				Helpers.CreateParameter (cmd, DbType.Int32, "@checked_by_id", myDeliveryReceipts.mCheckedById);
				Helpers.CreateParameter (cmd, DbType.Int32, "@customer_addresses_id", myDeliveryReceipts.mCustomerAddressesId);
				Helpers.CreateParameter (cmd, DbType.String, "@remarks", myDeliveryReceipts.mRemarks);
				Helpers.CreateParameter (cmd, DbType.Boolean, "@post", myDeliveryReceipts.mPost);
				Helpers.CreateParameter (cmd, DbType.String, "@category_type", myDeliveryReceipts.mCategoryType);

				// When mCancelledBy is null, DBNull.Value.ToString() yields an empty string, so
				// the procedure gets "" rather than SQL NULL. The same holds for
				// @cancelled_remarks below.
				Helpers.CreateParameter (cmd, DbType.String, "@cancelled_by", myDeliveryReceipts.mCancelledBy ?? DBNull.Value.ToString ());
				// A cancelled date left at DateTime.MinValue is sent as DBNull, so an uncancelled
				// receipt stores NULL instead of the minimum date.
				if (myDeliveryReceipts.mCancelledDate != DateTime.MinValue)
					Helpers.CreateParameter (cmd, DbType.DateTime, "@cancelled_date", myDeliveryReceipts.mCancelledDate);
				else
					Helpers.CreateParameter (cmd, DbType.DateTime, "@cancelled_date", DBNull.Value);
				Helpers.CreateParameter (cmd, DbType.String, "@cancelled_remarks", myDeliveryReceipts.mCancelledRemarks ?? DBNull.Value.ToString ());

				// The same command is later passed to Helpers.GetBusinessBaseId to obtain the
				// saved id, so both helpers work on the one parameter set built here.
				Helpers.SetSaveParameters (cmd, myDeliveryReceipts);

				cmd.Connection.Open ();
				int rowsaffected = cmd.ExecuteNonQuery ();
				// Zero affected rows is treated as a concurrent change. The exception leaves
				// before the id is read and before the explicit Close call.
				if (rowsaffected == 0) {
					throw new System.Data.DBConcurrencyException ("Can't update deliveryreceipts as it has been updated by someone else");
				}

				// The id is read while the connection is still open, straight after execution and
				// before Close.
				Id = Helpers.GetBusinessBaseId (cmd);
				cmd.Connection.Close ();
			}
			return Id;
		}

		/// <summary>
		/// Deletes the DeliveryReceipts with the passed Id from the database.
		/// </summary>
		/// <param name="id">The Id of the DeliveryReceipts to delete.</param>
		public static bool Delete (int id)
		{
			// A delete reports success only when at least one row was affected.
			bool isSuccessful = false;

			int rowsAffected = 0;

			using (DbCommand cmd = AppConfiguration.CreateCommand ()) {
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_spDeliveryReceiptsDeleteSingleItem";

				Helpers.CreateParameter (cmd, DbType.Int32, "@id", id);

				cmd.Connection.Open ();
				rowsAffected = cmd.ExecuteNonQuery ();
				cmd.Connection.Close ();
			}
			// A missing id gives rowsAffected 0, so the method returns false instead of throwing.
			isSuccessful = rowsAffected > 0;
			return isSuccessful;
		}

		/// <summary>
		/// Creates a new DeliveryReceipts object based on the current row of the passed in DataRecord.
		/// </summary>
		/// <param name="myDataRecord">The DataRecord that contains the current rowset of data</param>;
		/// <returns>A fully populated DeliveryReceipts object.</returns>
		private static DeliveryReceipts FillDataRecord (IDataRecord myDataRecord)
		{
			// GetItem and GetList both map rows here, so both procedures must return every column
			// named below. Columns read with GetInt32, GetString, GetDateTime or GetBoolean throw
			// on NULL. Only address, tin_no and the three cancelled_* columns are checked for
			// DBNull; a NULL in one of these leaves that field as the new object set it.
			DeliveryReceipts myDeliveryReceipts = new DeliveryReceipts ();
			myDeliveryReceipts.mId = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("id"));
			myDeliveryReceipts.mDate = myDataRecord.GetDateTime (myDataRecord.GetOrdinal ("date"));
			myDeliveryReceipts.mDateReceived = myDataRecord.GetDateTime (myDataRecord.GetOrdinal ("date_received"));
			myDeliveryReceipts.mNumber = myDataRecord.GetString (myDataRecord.GetOrdinal ("number"));
			myDeliveryReceipts.mCustomerPoId = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("customer_po_id"));
			myDeliveryReceipts.mCustomerPONo = myDataRecord.GetString (myDataRecord.GetOrdinal ("customer_po_number"));
			myDeliveryReceipts.mTerms = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("terms"));
			myDeliveryReceipts.mCustomerId = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("customer_id"));
			myDeliveryReceipts.mCustomerName = myDataRecord.GetString (myDataRecord.GetOrdinal ("customer_name"));
			// The indexer is compared with DBNull.Value first, and the typed getter runs only when
			// a real value is present.
			if (!(myDataRecord["address"] == DBNull.Value)) myDeliveryReceipts.mAddress = myDataRecord.GetString (myDataRecord.GetOrdinal ("address"));
			if (!(myDataRecord["tin_no"] == DBNull.Value)) myDeliveryReceipts.mTinNo = myDataRecord.GetString (myDataRecord.GetOrdinal ("tin_no"));
			myDeliveryReceipts.mSONo = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("so_no"));
			myDeliveryReceipts.mDeliveredById = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("delivered_by_id"));
			myDeliveryReceipts.mDeliveredByName = myDataRecord.GetString (myDataRecord.GetOrdinal ("delivered_by_name"));
			myDeliveryReceipts.mPreparedById = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("prepared_by_id"));
			myDeliveryReceipts.mPreparedByName = myDataRecord.GetString (myDataRecord.GetOrdinal ("prepared_by_name"));
			myDeliveryReceipts.mApprovedById = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("approved_by_id"));
			myDeliveryReceipts.mApprovedByName = myDataRecord.GetString (myDataRecord.GetOrdinal ("approved_by_name"));
			myDeliveryReceipts.mCheckedById = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("checked_by_id"));
			myDeliveryReceipts.mCheckedByName = myDataRecord.GetString (myDataRecord.GetOrdinal ("checked_by_name"));
			myDeliveryReceipts.mCustomerAddressesId = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("customer_addresses_id"));
			myDeliveryReceipts.mRemarks = myDataRecord.GetString (myDataRecord.GetOrdinal ("remarks"));
			myDeliveryReceipts.mPost = myDataRecord.GetBoolean (myDataRecord.GetOrdinal ("post"));
			myDeliveryReceipts.mDisable = myDataRecord.GetBoolean (myDataRecord.GetOrdinal ("disable"));
			// The vat_prices column is stored in mVAT.
			myDeliveryReceipts.mVAT = myDataRecord.GetBoolean (myDataRecord.GetOrdinal ("vat_prices"));
			myDeliveryReceipts.mCategoryType = myDataRecord.GetString (myDataRecord.GetOrdinal ("category_type"));

			// These checks mirror Save. A receipt saved with no cancellation comes back as NULL
			// here, and the cancellation fields are then not assigned.
			if (!(myDataRecord["cancelled_by"] == DBNull.Value)) myDeliveryReceipts.mCancelledBy = myDataRecord.GetString (myDataRecord.GetOrdinal ("cancelled_by"));
			if (!(myDataRecord["cancelled_date"] == DBNull.Value)) myDeliveryReceipts.mCancelledDate = myDataRecord.GetDateTime (myDataRecord.GetOrdinal ("cancelled_date"));
			if (!(myDataRecord["cancelled_remarks"] == DBNull.Value)) myDeliveryReceipts.mCancelledRemarks = myDataRecord.GetString (myDataRecord.GetOrdinal ("cancelled_remarks"));

			return myDeliveryReceipts;
		}

		/// <summary>
		/// Maps one row of the transaction count function into the count fields of a fresh
		/// DeliveryReceipts. Each of the seven columns is read with GetInt32, so each must be a
		/// non-null int.
		/// </summary>
		private static DeliveryReceipts FillDataRecordOfTransactionCount (IDataRecord myDataRecord)
		{
			DeliveryReceipts myDeliveryReceipts = new DeliveryReceipts ();
			myDeliveryReceipts.mForChecking = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("ForChecking"));
			myDeliveryReceipts.mForApproval = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("ForApproval"));
			myDeliveryReceipts.mApproved = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("Approved"));
			myDeliveryReceipts.mCancelled = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("Cancelled"));
			myDeliveryReceipts.mInvoiced = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("Invoiced"));
			// The Billed column is stored in mOrdered.
			myDeliveryReceipts.mOrdered = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("Billed"));
			myDeliveryReceipts.mTotal = myDataRecord.GetInt32 (myDataRecord.GetOrdinal ("Total"));
			return myDeliveryReceipts;
		}
	}
}
