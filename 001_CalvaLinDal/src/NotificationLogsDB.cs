/*
 * Reads and writes notification log records through stored procedures and one inline UPDATE, all
 * addressed with a three-part name in the log database. Each static method gets a command from
 * AppConfiguration.CreateCommand, adds parameters through Helpers.CreateParameter, opens the
 * command's connection, executes, and closes it, so calls share no state and need no order.
 * GetItem and GetList turn rows into NotificationLogs objects through FillDataRecord. Save and
 * SaveNotif call the same insert/update procedure: Save sends more fields and returns an id, while
 * SaveNotif returns the raw affected-row count.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.ObjectModel;
using CalvaLin.BusinessEntities;
namespace CalvaLin.Dal
{
	///<summary>
	///This class is responsible for all db interaction for notificationlogs
	///</summary>
	public class NotificationLogsDB
	{
 		#region Public Methods

		///<summary>
		///Returns a single notificationlogs from the database
		///</summary>
		///<param name="notificationlogsId">The identity of the notificationlogs</param>
		///<returns>notificationlogs object if a record was found, else null if no records were found</returns>
		public static NotificationLogs GetItem(int notificationlogsId)
		{
			// Stays null when the procedure yields no row, which is how a caller learns that the
			// id was not found.
			NotificationLogs myNotificationLogs = null;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "sySelvinixLog_db.dbo.syBa_spNotificationLogsSelectSingleItem";

				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", notificationlogsId);
				// The connection is opened here and not by CreateCommand, because ExecuteReader on
				// a closed connection throws.
				dbCommand.Connection.Open();
				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					// Only the first row is mapped; any further rows the procedure returns are
					// ignored.
					if (dataReader.Read())
					{
						myNotificationLogs = FillDataRecord(dataReader);
					}
					dataReader.Close();
				} dbCommand.Connection.Close();
			}

			return myNotificationLogs;
		}

		///<summary>
		///Fill a collection of notificationlogs objects.
		///</summary>
		///<param name="notificationlogsCriteria">criteria to limit the notificationlogs returned</param>
		///<returns>Collection </returns>
		public static NotificationLogsCollection GetList(NotificationLogsCriteria notificationlogsCriteria)
		{
			// Stays an empty collection when the search finds nothing, so callers get an empty
			// collection rather than null.
			NotificationLogsCollection myNotificationLogs = new NotificationLogsCollection();

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "sySelvinixLog_db.dbo.syBa_spNotificationLogsSearchList";
				// Only the user id is taken from the criteria, so any other criteria fields do not
				// narrow the search.
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@user_id", notificationlogsCriteria.mUserId);

				dbCommand.Connection.Open();
				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					if (dataReader.HasRows)
					{
						myNotificationLogs = new NotificationLogsCollection();
						while (dataReader.Read())
						{
							myNotificationLogs.Add(FillDataRecord(dataReader));
						}
						dataReader.Close();
					}
				} dbCommand.Connection.Close();
			}

			return myNotificationLogs;
		}

		public static Int32 SelectCountForGetList(NotificationLogs notificationlogsCriteria)
		{
			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "sySelvinixLog_db.dbo.syBa_spNotificationLogsSearchList";

				DbParameter parameter = dbCommand.CreateParameter();
				parameter.DbType = DbType.Int32;
				parameter.Direction = ParameterDirection.InputOutput;
				parameter.ParameterName = "@record_count";
				// The parameter is InputOutput, so it carries an input value as well; it starts at
				// 0 before the procedure overwrites it.
				parameter.Value = 0;
				dbCommand.Parameters.Add(parameter);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@user_id", notificationlogsCriteria.mUserId);

				dbCommand.Connection.Open();
				dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();

				// The value is unboxed straight to int, so a NULL left in @record_count makes this
				// cast throw.
				return (int)dbCommand.Parameters["@record_count"].Value;
			}
		}

		public static int UpdateRead(NotificationLogs myNotificationLogs)
		{
			Int32 _rowCount = 0;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.Text;
				// The is_read = 0 condition lets the update change a row only once, so a second
				// call for an already read log affects no rows.
				dbCommand.CommandText = "UPDATE sySelvinixLog_db.dbo.syBa_NotificationLogs SET is_read = 1 WHERE is_read = 0 AND id = @id";

				Helpers.CreateParameter(dbCommand, DbType.String, "@id", myNotificationLogs.mId);

				dbCommand.Connection.Open();
				Int32 _intRowAffected = dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
			}
			return _rowCount;
		}

		public static int Save(NotificationLogs myNotificationLogs)
		{

			int _rowCount = 0;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "sySelvinixLog_db.dbo.syBa_spNotificationLogsInsertUpdateSingleItem";

				Helpers.CreateParameter(dbCommand, DbType.DateTime, "@datetime", myNotificationLogs.mDatetime);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@current_user_id", myNotificationLogs.mCurrentUserId);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@transaction_ref_id", myNotificationLogs.mTransactionRefId);
				Helpers.CreateParameter(dbCommand, DbType.String, "@notif_msg", myNotificationLogs.mNotifMsg);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@module_id", myNotificationLogs.mModuleId);
				Helpers.CreateParameter(dbCommand, DbType.Boolean, "@is_read", myNotificationLogs.mIsRead);
				Helpers.CreateParameter(dbCommand, DbType.String, "@grouping", myNotificationLogs.mGrouping);
				// Runs after the field parameters and before execution, because GetBusinessBaseId
				// below reads its result back from this same command.
				Helpers.SetSaveParameters(dbCommand, myNotificationLogs);

				dbCommand.Connection.Open();
				int _intRowAffected = dbCommand.ExecuteNonQuery();

				// No affected rows is treated as a concurrent change; the connection is closed
				// first because the throw skips the Close further down.
				if(_intRowAffected ==0) { dbCommand.Connection.Close(); throw(new DBConcurrencyException("Can't update notificationlogs as it has been updated by someone else")); }

				// The value returned is the id read back from the command, not a count, despite
				// the variable's name.
				_rowCount = Helpers.GetBusinessBaseId(dbCommand);

				dbCommand.Connection.Close();
			}

			return _rowCount;
		}

		public static int SaveNotif(Int32 current_user_id,Int32 transaction_id,string transaction_no, Int32 module_id, string grouping)
		{

			int _rowCount = 0;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "sySelvinixLog_db.dbo.syBa_spNotificationLogsInsertUpdateSingleItem";

				// An id of 0 is passed explicitly, and the transaction number is stored as the
				// message; no datetime or is_read values are sent.
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", 0);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@current_user_id", current_user_id);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@transaction_ref_id", transaction_id);
				Helpers.CreateParameter(dbCommand, DbType.String, "@notif_msg", transaction_no);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@module_id", module_id);
				Helpers.CreateParameter(dbCommand, DbType.String, "@grouping", grouping);

				dbCommand.Connection.Open();
				// Unlike Save, no concurrency check is made, so zero affected rows is returned as
				// 0 without an exception.
				int _intRowAffected = dbCommand.ExecuteNonQuery();

				dbCommand.Connection.Close();

				_rowCount = _intRowAffected;
			}

			return _rowCount;
		}
		///<summary>
		///Deletes a notificationlogs from the database.
		///</summary>
		///<param name="id">The id of the notificationlogs to be deleted</param>
		///<returns>True if the notificationlogs was deleted</returns>
		public static bool Delete(int id)
		{
			int _rowCount = 0;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "sySelvinixLog_db.dbo.syBa_spNotificationLogsDeleteSingleItem";

				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);
				dbCommand.Connection.Open();
				// The affected-row count becomes the boolean result, so deleting an id that does
				// not exist returns false rather than throwing.
				_rowCount = dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
			}
			//if no rows were affected we want to return false
			return _rowCount > 0;
		}
		#endregion

		#region Private Methods


		/// <summary>
		/// Columns are found by name through GetOrdinal, so their order does not matter, but a
		/// missing column throws, and the typed getters throw when a column holds DBNull.
		/// </summary>
		private static NotificationLogs FillDataRecord(IDataRecord myDataRecord)
		{
			NotificationLogs myNotificationLogs = new NotificationLogs();
			myNotificationLogs.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			myNotificationLogs.mDatetime = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("datetime"));
			myNotificationLogs.mCurrentUserId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("current_user_id"));
			myNotificationLogs.mTransactionRefId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("transaction_ref_id"));
			// The message comes from the notif_msg_concat column, not notif_msg, so the procedure
			// must return that column.
			myNotificationLogs.mNotifMsg = myDataRecord.GetString(myDataRecord.GetOrdinal("notif_msg_concat"));
			myNotificationLogs.mModuleId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("module_id"));
			myNotificationLogs.mIsRead = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_read"));
			myNotificationLogs.mGrouping = myDataRecord.GetString(myDataRecord.GetOrdinal("grouping"));
			// The module name, not a table name, is what fills mRefTable.
			myNotificationLogs.mRefTable = myDataRecord.GetString(myDataRecord.GetOrdinal("module_name"));
			myNotificationLogs.mSentToUserId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("sent_to_user_id"));

			return myNotificationLogs;
		}
		#endregion
	}
}
