/*
 * Reads and writes statement-of-accounts header rows through stored procedures, with one static
 * method per operation. Each method gets a command from AppConfiguration.CreateCommand, sets the
 * procedure name, adds parameters through Helpers.CreateParameter, opens the command's connection,
 * runs the command and closes the connection inside a using block. Every read passes through
 * FillDataRecord, which maps one result row onto a new StatementOfAccounts by column name. GetList
 * and SelectCountForGetList call the same search procedure with the same optional date filters;
 * the count method adds an @record_count parameter and reads the total back from it instead of
 * reading rows.
 */
using System;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	public class StatementOfAccountsDB
	{
		/// <summary>
		/// Looks up one header by id and returns null when the procedure yields no row, so callers
		/// must check the result before using it.
		/// </summary>
		public static StatementOfAccounts GetItem(int statementofaccountsId)
		{
			StatementOfAccounts retStatementOfAccounts = null;

			using(DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;

				myCommand.CommandText = "syBa_spStatementOfAccountsSelectSingleItem";

				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", statementofaccountsId);
				myCommand.Connection.Open();

				using(DbDataReader myReader = myCommand.ExecuteReader())
				{
					// Only the first row is mapped; if the procedure returned more than one row,
					// the rest are ignored when the reader is closed.
					if (myReader.Read())
					{
						retStatementOfAccounts = FillDataRecord(myReader);
					}

					myReader.Close();
				}

				myCommand.Connection.Close();
			}

			return(retStatementOfAccounts);
		}

		/// <summary>
		/// Returns an empty collection rather than null when nothing matches, because the
		/// collection is created before the query runs.
		/// </summary>
		public static StatementOfAccountsCollection GetList(StatementOfAccountsCriteria statementofaccountsCriteria)
		{
			StatementOfAccountsCollection retStatementOfAccountsCollection = new StatementOfAccountsCollection();

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				
				myCommand.CommandText = "syBa_spStatementOfAccountsSearchList";

                // A date left at DateTime.MinValue counts as unset, so that parameter is not sent
                // at all. For example, a criteria with only mEndDate set sends @end_date alone.
                if (statementofaccountsCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", statementofaccountsCriteria.mStartDate);
                if (statementofaccountsCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", statementofaccountsCriteria.mEndDate);

				myCommand.Connection.Open();
				
				using (DbDataReader myReader = myCommand.ExecuteReader())
				{
					// HasRows lets the loop be skipped entirely for an empty result, which leaves
					// the empty collection created above to be returned.
					if (myReader.HasRows)
					{
						retStatementOfAccountsCollection = new StatementOfAccountsCollection();
					
						while (myReader.Read())
						{
							retStatementOfAccountsCollection.Add(FillDataRecord(myReader));
						}
					
						myReader.Close();
					}
				}

				myCommand.Connection.Close();
			}
			
			return(retStatementOfAccountsCollection);
		}

		public static int SelectCountForGetList(StatementOfAccountsCriteria statementofaccountsCriteria)
		{
			int retRecordCount = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				
				myCommand.CommandText = "syBa_spStatementOfAccountsSearchList";
				
				//--- extra parameters ---//
				DbParameter myParameterOutput = myCommand.CreateParameter();
				
				myParameterOutput.DbType = DbType.Int32;
				// InputOutput with a starting value of 0 means the parameter carries a value into
				// the call, and the procedure overwrites it with the total.
				myParameterOutput.Direction = ParameterDirection.InputOutput;
				myParameterOutput.ParameterName = "@record_count";
				myParameterOutput.Value = 0;
				
				myCommand.Parameters.Add(myParameterOutput);
				//--- extra parameters ---//

                if (statementofaccountsCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", statementofaccountsCriteria.mStartDate);
                // These must stay the same as GetList's filters, or the count will describe a
                // different set of rows than the list.
                if (statementofaccountsCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", statementofaccountsCriteria.mEndDate);
				
				myCommand.Connection.Open();
				myCommand.ExecuteNonQuery();
				myCommand.Connection.Close();
				
				// Output parameter values become readable once ExecuteNonQuery has finished, so
				// reading after Close works. The (int) cast throws if the procedure leaves the
				// value as DBNull.
				retRecordCount = (int)myCommand.Parameters["@record_count"].Value;
			}
			
			return(retRecordCount);
		}

		/// <summary>
		/// Validates first and throws InvalidSaveOperationException before any database work, so an
		/// invalid entity never reaches the procedure. The procedure then gets the editable fields
		/// below, plus whatever Helpers.SetSaveParameters takes from the entity as a whole. The
		/// method returns the id that Helpers.GetBusinessBaseId reads back.
		/// </summary>
		public static int Save(StatementOfAccounts myStatementOfAccounts)
		{
			if (!myStatementOfAccounts.Validate())
			{
				throw new InvalidSaveOperationException("Can't save a statementofaccounts in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}

			int retStatementOfAccountsId = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;

				myCommand.CommandText = "syBa_spStatementOfAccountsInsertUpdateSingleItem";
				// Only editable fields are sent. mDate, mNumber, mDisable and the three name
				// fields that FillDataRecord fills are not passed from here.
				Helpers.CreateParameter(myCommand, DbType.Int32, "@customer_id", myStatementOfAccounts.mCustomerId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@prepared_by_id", myStatementOfAccounts.mPreparedById);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@approved_by_id", myStatementOfAccounts.mApprovedById);
				Helpers.CreateParameter(myCommand, DbType.String, "@attention", myStatementOfAccounts.mAttention);
				Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myStatementOfAccounts.mRemarks);
				Helpers.CreateParameter(myCommand, DbType.Boolean, "@with_quote", myStatementOfAccounts.mWithQuote);
				Helpers.CreateParameter(myCommand, DbType.String, "@subject_for_email", myStatementOfAccounts.mSubjectForEmail);
				Helpers.CreateParameter(myCommand, DbType.String, "@notes", myStatementOfAccounts.mNotes);
				Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myStatementOfAccounts.mPost);
				Helpers.CreateParameter(myCommand, DbType.String, "@required_type", myStatementOfAccounts.mRequiredType);
				Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_vat", myStatementOfAccounts.mIsVat);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@downpayment_type_value", myStatementOfAccounts.mDownpaymentTypeValue);
				
				Helpers.SetSaveParameters(myCommand, myStatementOfAccounts);

				myCommand.Connection.Open();
				
				int retRows = myCommand.ExecuteNonQuery();
				
				// Zero affected rows is treated as a concurrency conflict. The connection is
				// closed before the throw because disposing the command at the end of the using
				// block does not close its connection.
				if (retRows == 0)
				{
					// if the record can't be updated due to concurrency problems,
					// throw exception
					myCommand.Connection.Close();
					throw new System.Data.DBConcurrencyException("Can't update statementofaccounts as it has been updated by someone else");
				}

				// The id is read only after the row-count check passes, so a failed save never
				// returns an id.
				retStatementOfAccountsId = Helpers.GetBusinessBaseId(myCommand);
				myCommand.Connection.Close();
			}

			return(retStatementOfAccountsId);
		}

		/// <summary>
		/// Returns true when the procedure reports at least one affected row. An id that matched
		/// nothing gives false rather than an exception.
		/// </summary>
		public static bool Delete(int id)
		{
			int retRows = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;

				myCommand.CommandText = "syBa_spStatementOfAccountsDeleteSingleItem";

				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
				myCommand.Connection.Open();

				retRows = myCommand.ExecuteNonQuery();

				myCommand.Connection.Close();
			}

			return(retRows>0);
		}

		/// <summary>
		/// Columns are located by name through GetOrdinal, so their order in the result does not
		/// matter. A missing column throws IndexOutOfRangeException, and the typed getters throw on
		/// a NULL value, so every listed column must come back non-null.
		/// </summary>
		private static StatementOfAccounts FillDataRecord(IDataRecord myDataRecord)
		{
			StatementOfAccounts myStatementOfAccounts = new StatementOfAccounts();
			myStatementOfAccounts.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myStatementOfAccounts.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myStatementOfAccounts.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myStatementOfAccounts.mCustomerId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("customer_id"));
            myStatementOfAccounts.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            myStatementOfAccounts.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            myStatementOfAccounts.mAttention = myDataRecord.GetString(myDataRecord.GetOrdinal("attention"));
            myStatementOfAccounts.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myStatementOfAccounts.mWithQuote = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("with_quote"));
            myStatementOfAccounts.mSubjectForEmail = myDataRecord.GetString(myDataRecord.GetOrdinal("subject_for_email"));
            myStatementOfAccounts.mNotes = myDataRecord.GetString(myDataRecord.GetOrdinal("notes"));
            myStatementOfAccounts.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myStatementOfAccounts.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            myStatementOfAccounts.mRequiredType = myDataRecord.GetString(myDataRecord.GetOrdinal("required_type"));
            myStatementOfAccounts.mIsVat = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_vat"));
            myStatementOfAccounts.mDownpaymentTypeValue = myDataRecord.GetInt32(myDataRecord.GetOrdinal("downpayment_type_value"));
            // customer_name, prepared_by_name and approved_by_name are filled for display only;
            // Save does not send them back.
            myStatementOfAccounts.mCustomerName = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_name"));
            myStatementOfAccounts.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            myStatementOfAccounts.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));

			return(myStatementOfAccounts);
		}


	}
}
