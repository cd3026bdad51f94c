/*
 * Reads, searches, counts, saves and deletes exchange-rate rows through stored procedures, mapping
 * each result row to an ExchangeRate entity. Every method builds a fresh command from
 * AppConfiguration.CreateCommand, adds typed parameters through Helpers, opens the command's
 * connection, executes, and closes the connection in a finally block so that a call which throws
 * still releases it. GetItem and GetList share FillDataRecord for row mapping. GetList and
 * SelectCountForGetList call the same search procedure with the same optional date filters, and
 * the count call adds an in-out record count parameter. Save and Delete report their outcome
 * through affected row counts.
 */
using System;
using System.Text;

using CalvaLin.BusinessEntities;
using System.Data.Common;
using System.Data;

namespace CalvaLin.Dal
{
    public class ExchangeRateDB
    {
        /// <summary>
        /// Returns ExchangeRate Entity
        /// </summary>
        /// <param name="exchangerateId">ExchangeRate Id</param>
        public static ExchangeRate GetItem(int exchangerateId)
        {
            // Stays null when the procedure returns no row, so callers must check for null when
            // the id does not exist.
            ExchangeRate myExchangeRate = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spExchangeRateSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", exchangerateId);

                myCommand.Connection.Open();
                try
                {
                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    // Only the first row is mapped; any further rows the procedure returns are
                    // ignored.
                    if (myReader.Read())
                    {
                        myExchangeRate = FillDataRecord(myReader);
                    }
                    myReader.Close();
                }
                }
                finally
                {
                    myCommand.Connection.Close();
                }
            }
            return myExchangeRate;
        }

        public static ExchangeRateCollection GetList(ExchangeRateCriteria exchangerateCriteria)
        {
            // Starts as an empty collection, so a search with no matches returns an empty
            // collection and never null; the HasRows branch replaces it with another new instance
            // before filling it.
            ExchangeRateCollection myCollection = new ExchangeRateCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spExchangeRateSearchList";

                // A date left at DateTime.MinValue counts as unset, so its parameter is not added
                // and the procedure is called without it; for example, criteria with only mEndDate
                // set send just @end_date.
                if (exchangerateCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", exchangerateCriteria.mStartDate);

                if (exchangerateCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", exchangerateCriteria.mEndDate);

                myCommand.Connection.Open();
                try
                {
                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.HasRows)
                    {
                        myCollection = new ExchangeRateCollection();
                        while (myReader.Read())
                        {
                            myCollection.Add(FillDataRecord(myReader));
                        }
                        myReader.Close();
                    }
                }
                }
                finally
                {
                    myCommand.Connection.Close();
                }
            }
            return myCollection;
        }

        public static int SelectCountForGetList(ExchangeRateCriteria exchangerateCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spExchangeRateSearchList";

                // The count comes back through this in-out parameter rather than a result set. It
                // is seeded with 0 and added before the filters, whose conditions match GetList's
                // so that the count describes the same search.
                DbParameter myParam = myCommand.CreateParameter();
                myParam.DbType = DbType.Int32;
                myParam.Direction = System.Data.ParameterDirection.InputOutput;
                myParam.ParameterName = "@record_count";
                myParam.Value = 0;
                myCommand.Parameters.Add(myParam);

                if (exchangerateCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", exchangerateCriteria.mStartDate);

                if (exchangerateCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", exchangerateCriteria.mEndDate);

                myCommand.Connection.Open();
                
                try
                {
                    // ExecuteNonQuery discards any rows the procedure selects; only the output
                    // parameter is used.
                    myCommand.ExecuteNonQuery();
                }
                finally
                {
                
                    myCommand.Connection.Close();
                }
                // Output parameter values stay on the command after execution, so reading it after
                // the connection is closed works; the cast expects the procedure to leave an
                // integer in it.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Saves a ExchangeRate to the data source.
        /// </summary>
        public static int Save(ExchangeRate myExchangeRate)
        {
            int retValue = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spExchangeRateInsertUpdateSingleItem";

                // Each entity field is sent as a typed parameter first; the entity itself is then
                // passed to Helpers.SetSaveParameters, so the shared helper works on the same
                // command before it runs.
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@date", myExchangeRate.mDate);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@currency_from_id", myExchangeRate.mCurrencyFromId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@currency_to_id", myExchangeRate.mCurrencyToId);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@amount", myExchangeRate.mAmount);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@value_from", myExchangeRate.mValueFrom);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@value_to", myExchangeRate.mValueTo);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@converted_value", myExchangeRate.mConvertedValue);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_daily", myExchangeRate.mIsDaily);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myExchangeRate.mPost);
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myExchangeRate.mRemarks);

                Helpers.SetSaveParameters(myCommand, myExchangeRate);

                myCommand.Connection.Open();

                try
                {
                // Zero affected rows is treated as a lost update: the exception propagates after
                // the finally block closes the connection, and retValue is never assigned.
                int rowCount = myCommand.ExecuteNonQuery();
                if (rowCount == 0)
                {
                    throw new System.Data.DBConcurrencyException("Can't update exchangerate as it has been updated by someone else");
                }

                // Called after execution and before the connection closes; the id it obtains from
                // the command becomes Save's return value.
                retValue = Helpers.GetBusinessBaseId(myCommand);

                }
                finally
                {
                    myCommand.Connection.Close();
                }
            }
            return retValue;
        }

        /// <summary>
        /// Deletes a ExchangeRate in the data source, based on its key(id)
        /// </summary>
        /// <param name="id">ExchangeRate Id</param>
        public static bool Delete(int id)
        {
            int rowCount = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spExchangeRateDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();

                try
                {
                    rowCount = myCommand.ExecuteNonQuery();
                }
                finally
                {

                    myCommand.Connection.Close();
                }
            }
            // True when at least one row was removed; an id with no matching row yields false
            // rather than an exception.
            return (rowCount > 0);
        }

        /// <summary>
        /// Creats a object of type ExchangeRate, populates its attributes 
        /// using the IDataRecord object and returns it
        /// </summary>
        /// <param name="myDataRecord">IDataRecord object</param>
        /// <returns>ExchangeRate</returns>
        private static ExchangeRate FillDataRecord(IDataRecord myDataRecord)
        {
            ExchangeRate myExchangeRate = new ExchangeRate();

            // Columns are found by name through GetOrdinal, so their order in the result set
            // doesn't matter, but every named column must be present. The typed getters don't
            // convert database nulls, so each column read here, remarks included, must hold a
            // value.
            myExchangeRate.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myExchangeRate.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myExchangeRate.mCurrencyFromId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_from_id"));
            myExchangeRate.mCurrencyToId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_to_id"));
            myExchangeRate.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            myExchangeRate.mValueFrom = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("value_from"));
            myExchangeRate.mValueTo= myDataRecord.GetDecimal(myDataRecord.GetOrdinal("value_to"));
            myExchangeRate.mConvertedValue= myDataRecord.GetDecimal(myDataRecord.GetOrdinal("converted_value"));
            myExchangeRate.mIsDaily = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_daily"));
            myExchangeRate.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myExchangeRate.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            myExchangeRate.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));


            return myExchangeRate;
        }
    }
}
