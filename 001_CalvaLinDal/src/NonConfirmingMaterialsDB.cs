/*
 * Reads and writes non-conforming materials records through stored procedures and table-valued
 * functions, creating a fresh command from AppConfiguration.CreateCommand for each call and
 * opening its connection around the work. Single-item and search reads turn each result row into a
 * NonConfirmingMaterials entity through FillDataRecord. GetTransactionCount instead uses
 * FillDataRecordOfTransactionCount, which fills only the per-status counters. DateTime.MinValue
 * stands for "no date": search bounds equal to it are left off or sent as DBNull, Save sends such
 * dates as DBNull, and a null date column leaves the field unset on read. Save raises
 * DBConcurrencyException when no row changes and otherwise returns the id read back from the
 * command.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
	/// <summary>
	/// All members are static and the class holds no state; each call builds its own DbCommand and
	/// disposes it at the end of its using block.
	/// </summary>
	public class NonConfirmingMaterialsDB
	{
		/// <summary>
		/// Returns null when the procedure yields no row. When it yields several, only the first is
		/// read into an entity and the rest are ignored.
		/// </summary>
		public static NonConfirmingMaterials GetItem
			(int nonconfirmingmaterialsId)
		{
			NonConfirmingMaterials myNonConfirmingMaterials = null;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spNonConfirmingMaterialsSelectSingleItem";
				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", nonconfirmingmaterialsId);
				myCommand.Connection.Open();
				using (DbDataReader myDataReader = myCommand.ExecuteReader())
				{
					if (myDataReader.Read())
					{
						myNonConfirmingMaterials = FillDataRecord(myDataReader);
					}
					myDataReader.Close();
				}
				myCommand.Connection.Close();
			}

			return myNonConfirmingMaterials;
		}

		/// <summary>
		/// Returns an empty collection rather than null when nothing matches, because the
		/// collection created up front is returned unchanged when the reader has no rows.
		/// </summary>
		public static NonConfirmingMaterialsCollection GetList
			(NonConfirmingMaterialsCriteria nonconfirmingmaterialsCriteria)
		{
			NonConfirmingMaterialsCollection myNonConfirmingMaterialsCollection 
				= new NonConfirmingMaterialsCollection();

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spNonConfirmingMaterialsSearchList";
				// A bound left at DateTime.MinValue is not added to the command at all, so the
				// procedure runs without that parameter. For example, criteria with only mEndDate
				// set send @end_date alone.
				if (nonconfirmingmaterialsCriteria.mStartDate != DateTime.MinValue)
					Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", nonconfirmingmaterialsCriteria.mStartDate);
				if (nonconfirmingmaterialsCriteria.mEndDate != DateTime.MinValue)
					Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", nonconfirmingmaterialsCriteria.mEndDate);
				myCommand.Connection.Open();
				using (DbDataReader myDataReader = myCommand.ExecuteReader())
				{
					if (myDataReader.HasRows)
					{
						// Swaps the empty collection made above for another empty one before
						// filling it; either way the caller receives a collection holding exactly
						// the rows read.
						myNonConfirmingMaterialsCollection = new NonConfirmingMaterialsCollection();
						while (myDataReader.Read())
						{
							myNonConfirmingMaterialsCollection.Add(FillDataRecord(myDataReader));
						}
						myDataReader.Close();
					}
				}
				myCommand.Connection.Close();
			}
			return myNonConfirmingMaterialsCollection;
		}

		public static int SelectCountForGetList(NonConfirmingMaterialsCriteria nonconfirmingmaterialsCriteria) {
			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spNonConfirmingMaterialsSearchList";

				DbParameter outputParameter = myCommand.CreateParameter();
				outputParameter.DbType = DbType.Int32;
				outputParameter.Direction = ParameterDirection.InputOutput;
				outputParameter.ParameterName = "@record_count";
				// Seeded with 0 so the parameter carries a value on the way in. The int cast below
				// needs the procedure to leave an int here, since unboxing a DBNull throws.
				outputParameter.Value = 0;
				myCommand.Parameters.Add(outputParameter);
				if (nonconfirmingmaterialsCriteria.mStartDate != DateTime.MinValue)
					Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", nonconfirmingmaterialsCriteria.mStartDate);
				if (nonconfirmingmaterialsCriteria.mEndDate != DateTime.MinValue)
					Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", nonconfirmingmaterialsCriteria.mEndDate);

				myCommand.Connection.Open();
				myCommand.ExecuteNonQuery();
				myCommand.Connection.Close();

				// The output value is read after execution and after the connection is closed; the
				// parameter object still holds what the procedure wrote.
				return (int)myCommand.Parameters["@record_count"].Value;
			}
		}

        /// <summary>
        /// Collects every processed_in_rts value from the table-valued function into a list, in
        /// reader order. Duplicates are kept, and an empty result gives an empty list.
        /// </summary>
        public static List<int> GetProcessedInRtsIds()
        {
            List<int> myProcessedInRtsIds = new List<int>();

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "SELECT processed_in_rts "
                            + "FROM dbo.syBa_fnGetProcessedInRtsIds_NonConfirmingMaterials()"
                        ;

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    // Call Read before accessing data.
                    while (myDataReader.Read())
                    {
                        // Direct unboxing to int requires the column to be a non-null int; a
                        // DBNull or another numeric type throws InvalidCastException.
                        int id = (int)myDataReader["processed_in_rts"];
                        myProcessedInRtsIds.Add(id);
                    }
                }

                // Call Close when done reading.
                myCommand.Connection.Close();
            }
            return myProcessedInRtsIds;
        }

		/// <summary>
		/// Both parameters are always bound because the SQL text names them in the function call.
		/// Each returned row becomes an entity holding only status counters, and the result is an
		/// empty collection when the function returns nothing.
		/// </summary>
		public static NonConfirmingMaterialsCollection GetTransactionCount(NonConfirmingMaterialsCriteria ncmCriteria)
		{
			NonConfirmingMaterialsCollection myNonConfirmingMaterialsCollection = new NonConfirmingMaterialsCollection();

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.Text;
				myCommand.CommandText = "SELECT * FROM "
					+ "syBa_fnGetListNonConfirmingMaterialsTransactionCount(@start_date, @end_date)";

				// MinValue counts as "no bound" and is sent as DBNull, while GetList leaves the
				// parameter off instead.
				Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", ncmCriteria.mStartDate != DateTime.MinValue ? (object)ncmCriteria.mStartDate : DBNull.Value);
				Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", ncmCriteria.mEndDate != DateTime.MinValue ? (object)ncmCriteria.mEndDate : DBNull.Value);

				myCommand.Connection.Open();
				using (DbDataReader myDataReader = myCommand.ExecuteReader())
				{
					if (myDataReader.HasRows)
					{
						myNonConfirmingMaterialsCollection = new NonConfirmingMaterialsCollection();
						while (myDataReader.Read())
						{
							myNonConfirmingMaterialsCollection.Add(FillDataRecordOfTransactionCount(myDataReader));
						}
						myDataReader.Close();
					}
				}
				myCommand.Connection.Close();
			}
			return myNonConfirmingMaterialsCollection;
		}
		

		/// <summary>
		/// Sends every editable field to the insert-or-update procedure and returns the id obtained
		/// from Helpers.GetBusinessBaseId. Zero affected rows is reported as a concurrency conflict
		/// instead of returning a result.
		/// </summary>
		public static int Save(NonConfirmingMaterials myNonConfirmingMaterials)
		{
			int result = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spNonConfirmingMaterialsInsertUpdateSingleItem";
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@date", myNonConfirmingMaterials.mDate);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@prepared_by_id", myNonConfirmingMaterials.mPreparedById);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@checked_by_id", myNonConfirmingMaterials.mCheckedById);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@approved_by_id", myNonConfirmingMaterials.mApprovedById);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@disapproved_by_id", myNonConfirmingMaterials.mDisapprovedById);
                // A MinValue date is sent as DBNull so the column is stored as null.
                // FillDataRecord mirrors this by leaving the field unset when the column is null;
                // the cancelled and disposed dates below follow the same rule.
                if (myNonConfirmingMaterials.mDisapprovedDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@disapproved_date", myNonConfirmingMaterials.mDisapprovedDate);
                else
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@disapproved_date", DBNull.Value);
                Helpers.CreateParameter(myCommand, DbType.String, "@browse_from", myNonConfirmingMaterials.mBrowseFrom);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@supplier_id", myNonConfirmingMaterials.mSupplierId);
				Helpers.CreateParameter(myCommand, DbType.String, "@receiving_no", myNonConfirmingMaterials.mReceivingNo);
				Helpers.CreateParameter(myCommand, DbType.String, "@purchase_order_no", myNonConfirmingMaterials.mPurchaseOrderNo);
				Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myNonConfirmingMaterials.mRemarks);
                // A null string is replaced by DBNull.Value.ToString(), which is a string. Unlike
                // the date fields above, this parameter therefore never carries a database null;
                // the same applies to the cancelled and disposed remarks.
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_by", myNonConfirmingMaterials.mCancelledBy??DBNull.Value.ToString());
                if (myNonConfirmingMaterials.mCancelledDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", myNonConfirmingMaterials.mCancelledDate);
                else
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@cancelled_date", DBNull.Value);            
                Helpers.CreateParameter(myCommand, DbType.String, "@cancelled_remarks", myNonConfirmingMaterials.mCancelledRemarks??DBNull.Value.ToString());
				Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myNonConfirmingMaterials.mPost);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@disposed_by_id", myNonConfirmingMaterials.mDisposedById);
                if (myNonConfirmingMaterials.mDisposedDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@disposed_date", myNonConfirmingMaterials.mDisposedDate);
                else
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@disposed_date", DBNull.Value); 
				Helpers.CreateParameter(myCommand, DbType.String, "@disposed_remarks", myNonConfirmingMaterials.mDisposedRemarks??DBNull.Value.ToString());
				Helpers.SetSaveParameters(myCommand, myNonConfirmingMaterials);
				myCommand.Connection.Open();
				// The try/finally closes the connection whether execution succeeds, the provider
				// throws, or the concurrency exception below is raised.
				try
				{
					int rowsAffected = myCommand.ExecuteNonQuery();
					if (rowsAffected == 0)
					{
						throw new DBConcurrencyException("Can't update nonconfirmingmaterials as it has been updated by someone else");
					}
					// Read only after a successful execution, so Helpers.GetBusinessBaseId sees
					// the command after the procedure has run.
					result = Helpers.GetBusinessBaseId(myCommand);
				}
				finally
				{
					myCommand.Connection.Close();
				}
			}

			return result;
		}

		/// <summary>
		/// Returns true when the procedure reports at least one affected row and false when it
		/// reports none; a zero count raises no exception here, unlike Save.
		/// </summary>
		public static bool Delete(int id)
		{

			int rowsAffected = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spNonConfirmingMaterialsDeleteSingleItem";
				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
				myCommand.Connection.Open();
				rowsAffected = myCommand.ExecuteNonQuery();
				myCommand.Connection.Close();
			}
			return rowsAffected > 0;
		}

        // Used by get item and get list
		private static NonConfirmingMaterials FillDataRecord(IDataRecord myDataRecord)
		{
			// Columns are located by name through GetOrdinal, so every procedure feeding this
			// method must return all the columns read here. Those read without a DBNull check must
			// be non-null in every row, because the typed getters throw on null.
			NonConfirmingMaterials myNonConfirmingMaterials = new NonConfirmingMaterials();
			myNonConfirmingMaterials.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			myNonConfirmingMaterials.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
			myNonConfirmingMaterials.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
			myNonConfirmingMaterials.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
			myNonConfirmingMaterials.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
			myNonConfirmingMaterials.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
			myNonConfirmingMaterials.mDisapprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("disapproved_by_id"));
            // Nullable columns are tested before reading. When a column is null, the field keeps
            // whatever value the new entity already has.
            if (myDataRecord["disapproved_date"] != DBNull.Value)
                myNonConfirmingMaterials.mDisapprovedDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("disapproved_date"));
			myNonConfirmingMaterials.mBrowseFrom = myDataRecord.GetString(myDataRecord.GetOrdinal("browse_from"));
			myNonConfirmingMaterials.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
			myNonConfirmingMaterials.mReceivingNo = myDataRecord.GetString(myDataRecord.GetOrdinal("receiving_no"));
			myNonConfirmingMaterials.mPurchaseOrderNo = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_order_no"));
			myNonConfirmingMaterials.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
			if (myDataRecord["cancelled_by"] != DBNull.Value)
				myNonConfirmingMaterials.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
			if (myDataRecord["cancelled_date"] != DBNull.Value)
				myNonConfirmingMaterials.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
			if (myDataRecord["cancelled_remarks"] != DBNull.Value)
				myNonConfirmingMaterials.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));
			myNonConfirmingMaterials.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
			myNonConfirmingMaterials.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
			myNonConfirmingMaterials.mDisposedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("disposed_by_id"));
			if (myDataRecord["disposed_date"] != DBNull.Value)
				myNonConfirmingMaterials.mDisposedDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("disposed_date"));
			if (myDataRecord["disposed_remarks"] != DBNull.Value)
				myNonConfirmingMaterials.mDisposedRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("disposed_remarks"));
			// Save sends none of these name fields, so changes made to them on the entity are not
			// written back by this class.
			myNonConfirmingMaterials.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
			myNonConfirmingMaterials.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
			myNonConfirmingMaterials.mCheckedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));
			myNonConfirmingMaterials.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
			myNonConfirmingMaterials.mDisapprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("disapproved_by_name"));
			return myNonConfirmingMaterials;
		}

		/// <summary>
		/// Fills only the counter fields and leaves the rest of the entity at its defaults. Each
		/// row from the transaction count function becomes one such entity.
		/// </summary>
		private static NonConfirmingMaterials FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
		{
			NonConfirmingMaterials myNonConfirmingMaterials = new NonConfirmingMaterials();
			myNonConfirmingMaterials.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForChecking"));
			myNonConfirmingMaterials.mForApproval = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForApproval"));
			myNonConfirmingMaterials.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Approved"));
			myNonConfirmingMaterials.mDisapproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Disapproved"));
			myNonConfirmingMaterials.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
			// The Returned column is stored in mReceived.
			myNonConfirmingMaterials.mReceived = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Returned"));
			myNonConfirmingMaterials.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));
			return myNonConfirmingMaterials;
		}
	}
}
