/*
 * Reads and writes statement-of-accounts detail lines through stored procedures, following the
 * same command, parameter and open/close pattern as the header access class.
 * GetArOutstandingBalanceList is the one exception: it runs a text query against the table-valued
 * function syBa_fnGetArOutstandingBalance. FillArOutstandingBalanceDataRecord turns those rows
 * into detail objects whose mArOutstandingBalId holds the balance row's id. Save sends that id
 * back as @ar_outstanding_bal_id, which links a saved line to its balance row. The two mappers
 * read different column names for some of the same fields.
 */
using System;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	public class StatementOfAccountsDetailDB
	{
		/// <summary>
		/// Returns null when no detail row matches the id; otherwise it maps the first row only.
		/// </summary>
		public static StatementOfAccountsDetail GetItem(int statementofaccountsdetailId)
		{
			StatementOfAccountsDetail retStatementOfAccountsDetail = null;

			using(DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;

				myCommand.CommandText = "syBa_spStatementOfAccountsDetailSelectSingleItem";

				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", statementofaccountsdetailId);
				myCommand.Connection.Open();

				using(DbDataReader myReader = myCommand.ExecuteReader())
				{
					if (myReader.Read())
					{
						retStatementOfAccountsDetail = FillDataRecord(myReader);
					}

					myReader.Close();
				}

				myCommand.Connection.Close();
			}

			return(retStatementOfAccountsDetail);
		}

		public static StatementOfAccountsDetailCollection GetList(StatementOfAccountsDetailCriteria statementofaccountsdetailCriteria)
		{
			StatementOfAccountsDetailCollection retStatementOfAccountsDetailCollection = new StatementOfAccountsDetailCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				
				myCommand.CommandText = "syBa_spStatementOfAccountsDetailSearchList";
				
				Helpers.CreateParameter(myCommand, DbType.Int32, "@soa_id", statementofaccountsdetailCriteria.mSoaId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@product_id", statementofaccountsdetailCriteria.mProductId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", statementofaccountsdetailCriteria.mId);

				myCommand.Connection.Open();
				
				using (DbDataReader myReader = myCommand.ExecuteReader())
				{
					// When there are no rows, the empty collection created before the query is
					// returned, never null.
					if (myReader.HasRows)
					{
						retStatementOfAccountsDetailCollection = new StatementOfAccountsDetailCollection();
					
						while (myReader.Read())
						{
							retStatementOfAccountsDetailCollection.Add(FillDataRecord(myReader));
						}
					
						myReader.Close();
					}
				}

				myCommand.Connection.Close();
			}
			
			return(retStatementOfAccountsDetailCollection);
		}

        /// <summary>
        /// Lists outstanding balance rows for a customer as unsaved detail lines. Callers can pick
        /// from these and save them against a statement.
        /// </summary>
        public static StatementOfAccountsDetailCollection GetArOutstandingBalanceList(StatementOfAccountsDetailCriteria statementofaccountsdetailCriteria)
        {
            StatementOfAccountsDetailCollection retStatementOfAccountsDetailCollection = new StatementOfAccountsDetailCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // Text command with named placeholders; the customer id and flag are bound as
                // parameters rather than joined into the SQL string.
                myCommand.CommandType = CommandType.Text;

                // SELECT * ties the mapper's GetOrdinal lookups to the function's column names.
                // Extra columns are ignored, but a renamed or removed column makes the mapper
                // throw.
                myCommand.CommandText = "SELECT * FROM syBa_fnGetArOutstandingBalance(@customer_id, @is_filter)";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@customer_id", statementofaccountsdetailCriteria.mCustomerId);
                // is_filter is passed as a Boolean, straight through to the function's second
                // argument.
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_filter", statementofaccountsdetailCriteria.is_filter);

                myCommand.Connection.Open();

                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.HasRows)
                    {
                        retStatementOfAccountsDetailCollection = new StatementOfAccountsDetailCollection();

                        while (myReader.Read())
                        {
                            // Objects built here have mId, mSoaId, mRemarks and mDisable left as a
                            // new StatementOfAccountsDetail holds them. Only the balance-related
                            // fields are filled.
                            retStatementOfAccountsDetailCollection.Add(FillArOutstandingBalanceDataRecord(myReader));
                        }

                        myReader.Close();
                    }
                }

                myCommand.Connection.Close();
            }

            return (retStatementOfAccountsDetailCollection);
        }

		public static int SelectCountForGetList(StatementOfAccountsDetailCriteria statementofaccountsdetailCriteria)
		{
			int retRecordCount = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				
				myCommand.CommandText = "syBa_spStatementOfAccountsDetailSearchList";
				
				//--- extra parameters ---//
				DbParameter myParameterOutput = myCommand.CreateParameter();
				
				myParameterOutput.DbType = DbType.Int32;
				// InputOutput seeded with 0 so the parameter carries a value into the call for the
				// procedure to overwrite with the total.
				myParameterOutput.Direction = ParameterDirection.InputOutput;
				myParameterOutput.ParameterName = "@record_count";
				myParameterOutput.Value = 0;
				
				myCommand.Parameters.Add(myParameterOutput);
				//--- extra parameters ---//
				
				Helpers.CreateParameter(myCommand, DbType.Int32, "@soa_id", statementofaccountsdetailCriteria.mSoaId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@product_id", statementofaccountsdetailCriteria.mProductId);
				// These are the same three always-sent filters as GetList, so the count and the
				// list describe the same rows.
				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", statementofaccountsdetailCriteria.mId);
				
				myCommand.Connection.Open();
				myCommand.ExecuteNonQuery();
				myCommand.Connection.Close();
				
				// The cast throws if the procedure leaves @record_count as DBNull.
				retRecordCount = (int)myCommand.Parameters["@record_count"].Value;
			}
			
			return(retRecordCount);
		}

		/// <summary>
		/// Throws InvalidSaveOperationException for an entity that fails Validate, before any
		/// connection is opened. On success it returns the id obtained through
		/// Helpers.GetBusinessBaseId.
		/// </summary>
		public static int Save(StatementOfAccountsDetail myStatementOfAccountsDetail)
		{
			if (!myStatementOfAccountsDetail.Validate())
			{
				throw new InvalidSaveOperationException("Can't save a statementofaccountsdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}

			int retStatementOfAccountsDetailId = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;

				myCommand.CommandText = "syBa_spStatementOfAccountsDetailInsertUpdateSingleItem";
				Helpers.CreateParameter(myCommand, DbType.Int32, "@soa_id", myStatementOfAccountsDetail.mSoaId);
                // This carries the link to the outstanding balance row that
                // FillArOutstandingBalanceDataRecord put into mArOutstandingBalId.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@ar_outstanding_bal_id", myStatementOfAccountsDetail.mArOutstandingBalId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@product_id", myStatementOfAccountsDetail.mProductId);
				// Quantity, unit price, amount, VAT and net-of-VAT are sent exactly as held;
				// nothing here recomputes amount from quantity and unit price.
				Helpers.CreateParameter(myCommand, DbType.Decimal, "@quantity", myStatementOfAccountsDetail.mQuantity);
				Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myStatementOfAccountsDetail.mRemarks);
				Helpers.CreateParameter(myCommand, DbType.Decimal, "@unit_price", myStatementOfAccountsDetail.mUnitPrice);
				Helpers.CreateParameter(myCommand, DbType.Decimal, "@amount", myStatementOfAccountsDetail.mAmount);
				Helpers.CreateParameter(myCommand, DbType.Decimal, "@vat", myStatementOfAccountsDetail.mVat);
				Helpers.CreateParameter(myCommand, DbType.Decimal, "@net_of_vat", myStatementOfAccountsDetail.mNetOfVat);
				
				Helpers.SetSaveParameters(myCommand, myStatementOfAccountsDetail);

				myCommand.Connection.Open();
				
				int retRows = myCommand.ExecuteNonQuery();
				
				// Zero affected rows is reported as a concurrency conflict. The connection is
				// closed first because disposing the command does not close it.
				if (retRows == 0)
				{
					// if the record can't be updated due to concurrency problems,
					// throw exception
					myCommand.Connection.Close();
					throw new System.Data.DBConcurrencyException("Can't update statementofaccountsdetail as it has been updated by someone else");
				}

				retStatementOfAccountsDetailId = Helpers.GetBusinessBaseId(myCommand);
				myCommand.Connection.Close();
			}

			return(retStatementOfAccountsDetailId);
		}

		/// <summary>
		/// Returns true only when the procedure reports at least one affected row.
		/// </summary>
		public static bool Delete(int id)
		{
			int retRows = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;

				myCommand.CommandText = "syBa_spStatementOfAccountsDetailDeleteSingleItem";

				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
				myCommand.Connection.Open();

				retRows = myCommand.ExecuteNonQuery();

				myCommand.Connection.Close();
			}

			return(retRows>0);
		}

		/// <summary>
		/// Maps a stored detail row. The columns si_no and trx_no fill mRefNo and mDocNo, and
		/// date_created fills mDate.
		/// </summary>
		private static StatementOfAccountsDetail FillDataRecord(IDataRecord myDataRecord)
		{
			StatementOfAccountsDetail myStatementOfAccountsDetail = new StatementOfAccountsDetail();
			myStatementOfAccountsDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myStatementOfAccountsDetail.mSoaId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("soa_id"));
            myStatementOfAccountsDetail.mArOutstandingBalId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ar_outstanding_bal_id"));
            myStatementOfAccountsDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            myStatementOfAccountsDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            myStatementOfAccountsDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myStatementOfAccountsDetail.mUnitPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("unit_price"));
            myStatementOfAccountsDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            myStatementOfAccountsDetail.mVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("vat"));
            myStatementOfAccountsDetail.mNetOfVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("net_of_vat"));
            myStatementOfAccountsDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            myStatementOfAccountsDetail.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_created"));
            myStatementOfAccountsDetail.mBillingNo = myDataRecord.GetString(myDataRecord.GetOrdinal("billing_no"));
            // The column names differ from the field names here, so a rename on either side has to
            // be matched in FillArOutstandingBalanceDataRecord as well.
            myStatementOfAccountsDetail.mRefNo = myDataRecord.GetString(myDataRecord.GetOrdinal("si_no"));
            myStatementOfAccountsDetail.mDocNo = myDataRecord.GetString(myDataRecord.GetOrdinal("trx_no"));
            myStatementOfAccountsDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            myStatementOfAccountsDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));

			return(myStatementOfAccountsDetail);
        }

        /// <summary>
        /// Maps an outstanding balance row. Its "id" goes into mArOutstandingBalId rather than mId,
        /// and its "price" column fills mUnitPrice, where FillDataRecord reads "unit_price".
        /// </summary>
        private static StatementOfAccountsDetail FillArOutstandingBalanceDataRecord(IDataRecord myDataRecord)
        {
            StatementOfAccountsDetail myStatementOfAccountsDetail = new StatementOfAccountsDetail();
            myStatementOfAccountsDetail.mArOutstandingBalId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myStatementOfAccountsDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            myStatementOfAccountsDetail.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_created"));
            myStatementOfAccountsDetail.mBillingNo = myDataRecord.GetString(myDataRecord.GetOrdinal("billing_no"));
            myStatementOfAccountsDetail.mRefNo = myDataRecord.GetString(myDataRecord.GetOrdinal("si_no"));
            myStatementOfAccountsDetail.mDocNo = myDataRecord.GetString(myDataRecord.GetOrdinal("trx_no"));
            myStatementOfAccountsDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            myStatementOfAccountsDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            myStatementOfAccountsDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            myStatementOfAccountsDetail.mUnitPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("price"));
            myStatementOfAccountsDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            myStatementOfAccountsDetail.mVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("vat"));
            myStatementOfAccountsDetail.mNetOfVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("net_of_vat"));

            return (myStatementOfAccountsDetail);
        }

    }
}
