/*
 * Reads and writes status records (code, name, post flag, remarks) through stored procedures,
 * using the same pattern of a command from AppConfiguration, parameters from Helpers, and an
 * explicit open and close around each call. Reads are mapped by FillDataRecord. Save validates the
 * entity, sends its editable fields and treats zero affected rows as a concurrency conflict. The
 * search procedure serves both the row list and the @record_count total.
 */
using System;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	/// <summary>
	/// Data access for status records.
	/// </summary>
	public class StatusDB
	{
		/// <summary>
		/// Returns null when no status row matches the id; otherwise it maps the first row.
		/// </summary>
		public static Status GetItem(int statusId)
		{
			Status retStatus = null;

			using(DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;

				myCommand.CommandText = "syBa_spStatusSelectSingleItem";

				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", statusId);
				myCommand.Connection.Open();

				using(DbDataReader myReader = myCommand.ExecuteReader())
				{
					if (myReader.Read())
					{
						retStatus = FillDataRecord(myReader);
					}

					myReader.Close();
				}

				myCommand.Connection.Close();
			}

			return(retStatus);
		}

		/// <summary>
		/// Sends the same filters as SelectCountForGetList, so the count matches this list.
		/// </summary>
		public static StatusCollection GetList(StatusCriteria statusCriteria)
		{
			StatusCollection retStatusCollection = new StatusCollection();

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				
				myCommand.CommandText = "syBa_spStatusSearchList";
				
				// A null or empty code or name is simply not sent, while @id is always sent. For
				// example, mCode = "" and mName = "Open" sends only @name and @id.
				if (!string.IsNullOrEmpty(statusCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", statusCriteria.mCode);
				if (!string.IsNullOrEmpty(statusCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", statusCriteria.mName);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", statusCriteria.mId);
				
				myCommand.Connection.Open();
				
				using (DbDataReader myReader = myCommand.ExecuteReader())
				{
					// An empty result skips the loop and returns the collection created before the
					// query.
					if (myReader.HasRows)
					{
						retStatusCollection = new StatusCollection();
					
						while (myReader.Read())
						{
							retStatusCollection.Add(FillDataRecord(myReader));
						}
					
						myReader.Close();
					}
				}

				myCommand.Connection.Close();
			}
			
			return(retStatusCollection);
		}

		public static int SelectCountForGetList(StatusCriteria statusCriteria)
		{
			int retRecordCount = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				
				myCommand.CommandText = "syBa_spStatusSearchList";
				
				//--- extra parameters ---//
				DbParameter myParameterOutput = myCommand.CreateParameter();
				
				myParameterOutput.DbType = DbType.Int32;
				myParameterOutput.Direction = ParameterDirection.InputOutput;
				myParameterOutput.ParameterName = "@record_count";
				myParameterOutput.Value = 0;
				
				myCommand.Parameters.Add(myParameterOutput);
				//--- extra parameters ---//
				
				if (!string.IsNullOrEmpty(statusCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", statusCriteria.mCode);
				if (!string.IsNullOrEmpty(statusCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", statusCriteria.mName);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", statusCriteria.mId);
				
				myCommand.Connection.Open();
				myCommand.ExecuteNonQuery();
				myCommand.Connection.Close();
				
				// The cast throws if the procedure leaves @record_count as DBNull.
				retRecordCount = (int)myCommand.Parameters["@record_count"].Value;
			}
			
			return(retRecordCount);
		}

		/// <summary>
		/// Throws InvalidSaveOperationException before touching the database if Validate fails.
		/// Otherwise it returns the id read back through Helpers.GetBusinessBaseId.
		/// </summary>
		public static int Save(Status myStatus)
		{
			if (!myStatus.Validate())
			{
				throw new InvalidSaveOperationException("Can't save a meter in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}

			int retStatusId = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;

				myCommand.CommandText = "syBa_spStatusInsertUpdateSingleItem";
				// Only code, name, post and remarks are passed here. mDisable is read by
				// FillDataRecord but is not sent from this method.
				Helpers.CreateParameter(myCommand, DbType.String, "@code", myStatus.mCode);
				Helpers.CreateParameter(myCommand, DbType.String, "@name", myStatus.mName);
				Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myStatus.mPost);
				Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myStatus.mRemarks);
				
				Helpers.SetSaveParameters(myCommand, myStatus);

				myCommand.Connection.Open();
				
				int retRows = myCommand.ExecuteNonQuery();
				
				// The connection is closed before throwing, because leaving the using block
				// disposes the command but does not close its connection.
				if (retRows == 0)
				{
					// if the record can't be updated due to concurrency problems,
					// throw exception
					myCommand.Connection.Close();
					throw new System.Data.DBConcurrencyException("Can't update meter as it has been updated by someone else");
				}

				retStatusId = Helpers.GetBusinessBaseId(myCommand);
				myCommand.Connection.Close();
			}

			return(retStatusId);
		}

		/// <summary>
		/// Returns false, not an exception, when the id matched no row.
		/// </summary>
		public static bool Delete(int id)
		{
			int retRows = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;

				myCommand.CommandText = "syBa_spStatusDeleteSingleItem";

				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
				myCommand.Connection.Open();

				retRows = myCommand.ExecuteNonQuery();

				myCommand.Connection.Close();
			}

			return(retRows>0);
		}

		/// <summary>
		/// Looks up columns by name. A NULL in any of them makes the typed getter throw, so the
		/// procedure must return values for all six.
		/// </summary>
		private static Status FillDataRecord(IDataRecord myDataRecord)
		{
			Status myStatus = new Status();
			myStatus.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			myStatus.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
			myStatus.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
			myStatus.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
			myStatus.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
			myStatus.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

			return(myStatus);
		}


	}
}
